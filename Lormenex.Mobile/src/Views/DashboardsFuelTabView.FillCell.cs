/*
 * Builds the cell template for the fill column: each cell is a right-aligned green label showing
 * the bound Fill value with no decimals, styled from a resource found on the page or, failing
 * that, the application.
 */
namespace Lormenex.Mobile.Views;

using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.Views.BaseViews;

public partial class DashboardsFuelTab : BaseContentPageView
{
    private DataTemplate CreateFillCellTemplate()
    {
        return new DataTemplate(() =>
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 5, 0)
            };

            if (TryFindStyle("tableDataStyle", out var style))
                label.Style = style;

            // F0 rounds to a whole number, so 42.6 shows as 43.
            label.SetBinding(Label.TextProperty, new Binding("Fill", stringFormat: "{0:F0}"));
            // Set after the style, so it overrides any text color the style defines.
            label.TextColor = Color.FromRgb(3, 192, 60);

            return label;
        });
    }

    private bool TryFindStyle(string key, out Style style)
    {
        style = null;

        // Page resources win over application resources with the same key.
        if (Resources != null && Resources.TryGetValue(key, out var pageValue) && pageValue is Style pageStyle)
        {
            style = pageStyle;
            return true;
        }

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue) && appValue is Style appStyle)
        {
            style = appStyle;
            return true;
        }

        // The style stays null when neither dictionary has a Style under the key.
        return false;
    }
}
