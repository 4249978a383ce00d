/*
 * Hosts the cars-in-work tab. After the markup loads, it hard-casts the binding context to the
 * view model, which throws for any other type.
 */
using Lormenex.Mobile.ViewModels;

namespace Lormenex.Mobile.Views.TabViews;

public partial class DashboardsCarsInWorkTabView : ContentView
{
    DashboardsCarsInWorkTabViewModel _viewModel;
    public DashboardsCarsInWorkTabView()
	{
		InitializeComponent();
        _viewModel = (DashboardsCarsInWorkTabViewModel)BindingContext;
    }
    
    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
    }
}
