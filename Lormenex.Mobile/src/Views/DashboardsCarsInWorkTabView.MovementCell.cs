/*
 * Builds the dashboard page from a view model and defines, in code, the cell template that shows a
 * movement's working hours.
 */
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lormenex.Mobile.Views;

public partial class DashboardsCarsInWorkTabView : BaseContentPageView
{
    /// <summary>
    /// Chains to the parameterless constructor first, so the view model is assigned after it runs.
    /// </summary>
    public DashboardsCarsInWorkTabView(DashboardsCarsInWorkTabViewModel vm) : this()
    {
        BindingContext = vm;
    }

    private DataTemplate CreateMovementWorkingHourTemplate()
    {
        return new DataTemplate(() =>
        {
            var label = new Label();

            object style = null;
            // Prefers the page's own style, falling back to application resources; if neither has
            // it, Style ends up null.
            if (!Resources.TryGetValue("tableDataStyle", out style) && Application.Current != null)
                Application.Current.Resources.TryGetValue("tableDataStyle", out style);
            label.Style = style as Style;

            label.SetBinding(Label.TextProperty, new Binding("MovementWorkingHourString"));
            return label;
        });
    }
}
