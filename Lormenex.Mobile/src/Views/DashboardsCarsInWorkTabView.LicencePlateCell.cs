/*
 * Builds the table cell template that shows each row's licence plate in a label, styled with
 * "tableDataStyle" looked up in page resources before application resources.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using SkiaSharp;

namespace Lormenex.Mobile.Views;

public partial class DashboardsCarsInWorkTabView : BaseContentPageView
{
    private DataTemplate CreateLicencePlateTemplate()
    {
        // The factory runs for each created cell, so every row gets its own label.
        return new DataTemplate(() =>
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = FindStyle("tableDataStyle"),
                Margin = new Thickness(5, 0, 0, 0)
            };
            label.SetBinding(Label.TextProperty, "LicencePlate");
            return label;
        });
    }

    /// <summary>
    /// A page resource with the key wins over an application one, and a value that isn't a Style
    /// yields null.
    /// </summary>
    private Style FindStyle(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var local))
            return local as Style;

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var global))
            return global as Style;

        return null;
    }
}
