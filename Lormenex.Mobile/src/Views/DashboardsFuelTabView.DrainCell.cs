/*
 * Builds a table cell label that shows each row's Drain value as a right-aligned whole number in
 * red over the shared table style.
 */
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Lormenex.Mobile.Views
{
    public partial class DashboardsFuelTab : BaseContentPageView
    {
        private sealed class DrainCellTemplate
        {
            internal object LoadDataTemplate()
            {
                var label = new Label();

                label.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                label.SetValue(View.MarginProperty, new Thickness(0, 0, 5, 0));
                label.SetDynamicResource(VisualElement.StyleProperty, "tableDataStyle");

                // Binds to the row's BindingContext; F0 rounds to no decimals, so 12.6 shows as
                // "13".
                label.SetBinding(Label.TextProperty, new Binding("Drain", stringFormat: "{0:F0}"));

                // A locally set colour overrides any colour the dynamic style sets.
                label.SetValue(Label.TextColorProperty, Color.FromArgb("#E34234"));

                return label;
            }
        }
    }
}
