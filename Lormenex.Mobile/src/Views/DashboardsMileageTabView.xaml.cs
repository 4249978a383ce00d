/*
 * Builds the tab's XAML-defined controls, then gives each instance its own new view model.
 */
using Lormenex.Mobile.ViewModels;

namespace Lormenex.Mobile.Views;

public partial class DashboardsMileageTab
{
    public DashboardsMileageTab()
    {
        InitializeComponent();
        BindingContext = new DashboardsMileageTabViewModel();
    }
}
