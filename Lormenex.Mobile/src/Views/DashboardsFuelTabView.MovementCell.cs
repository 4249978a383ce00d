/*
 * Builds cells for a fuel dashboard consumption column: right-aligned labels showing
 * MovementConsumption as whole numbers, styled from page resources or, failing that, application
 * resources.
 */
using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lormenex.Mobile.Views
{
    public partial class DashboardsFuelTab : BaseContentPageView
    {
        // Fogyasztas oszlop cellasablonja
        internal DataTemplate CreateMovementConsumptionTemplate()
        {
            // The factory runs per cell, so each cell gets its own Label.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 0, 5, 0),
                    Style = FindStyle("tableDataStyle")
                };
                // F0 rounds away decimals, e.g. 12.6 shows as "13".
                label.SetBinding(Label.TextProperty, new Binding("MovementConsumption", stringFormat: "{0:F0}"));
                return label;
            });
        }

        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;

            // Reached when neither resource set has the key, leaving the label unstyled.
            return null;
        }
    }
}
