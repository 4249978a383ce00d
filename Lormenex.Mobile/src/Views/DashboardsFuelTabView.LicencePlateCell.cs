/*
 * Builds a data template for a table cell that shows each bound item's LicencePlate text, styled
 * with "tableDataStyle" taken from the page's resources or, failing that, the application's.
 */
namespace Lormenex.Mobile.Views;

using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.Views.BaseViews;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DashboardsFuelTab : BaseContentPageView
{
    public DashboardsFuelTab()
    {
        InitializeComponent();
    }

    private DataTemplate CreateLicencePlateCellTemplate()
    {
        // The factory lambda runs once per cell, so each row gets its own Label bound to its own
        // item.
        return new DataTemplate(() =>
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 0, 0, 0),
                Style = GetTableDataStyle()
            };
            label.SetBinding(Label.TextProperty, "LicencePlate");
            return label;
        });
    }

    private Style GetTableDataStyle()
    {
        if (Resources.TryGetValue("tableDataStyle", out var style))
        {
            return style as Style;
        }

        object appStyle = null;
        // If there is no current application or neither dictionary has the key, this returns null
        // and the label gets no style.
        Application.Current?.Resources.TryGetValue("tableDataStyle", out appStyle);
        return appStyle as Style;
    }
}
