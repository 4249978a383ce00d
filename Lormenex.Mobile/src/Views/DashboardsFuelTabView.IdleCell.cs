/*
 * Builds a right-aligned table cell label that shows each row's idle consumption as a whole
 * number.
 */
using Lormenex.Mobile.Views.BaseViews;
using DevExpress.Maui.Controls;
using DevExpress.Maui.Editors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;


namespace Lormenex.Mobile.Views;

public partial class DashboardsFuelTab : BaseContentPageView
{

    private object LoadDataTemplate()
    {
        // The page's Resources must already contain "tableDataStyle" when this runs.
        var label = new Label
        {
            HorizontalOptions = LayoutOptions.End,
            Margin = new Thickness(0, 0, 5, 0),
            Style = (Style)this.Resources["tableDataStyle"]
        };
        // The "F0" format rounds to no decimals, so 12.6 shows as "13".
        label.SetBinding(Label.TextProperty, new Binding(path: "IdleConsumption", stringFormat: "{0:F0}"));
        return label;
    }

}
