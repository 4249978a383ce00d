/*
 * Code-behind for a mileage dashboard page: each navigation to it sets a fresh view model as
 * binding context, and taps on chart points are passed to that view model's command.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.ViewModels;

using Microsoft.Maui.Controls.Shapes;
using Lormenex.Mobile.Views.VisualComponents;
using Binding = Microsoft.Maui.Controls.Binding;
using Lormenex.Mobile.Core;
using SyroNex.Popups;

namespace Lormenex.Mobile.Views;

public partial class DashboardsMileageTab : BaseViews.BaseContentPageView
{
    public DashboardsMileageTab()
    {
        InitializeComponent();
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        // Replaced on every navigation, so state from an earlier visit is not kept.
        BindingContext = new DashboardsMileageTabViewModel();
    }

    private void CartesianChart_ChartPointPointerDown(LiveChartsCore.Kernel.Sketches.IChartView chart, LiveChartsCore.Kernel.ChartPoint? chartPoint)
    {
        // Presses that hit no point are ignored.
        if (chartPoint != null)
        {
            (BindingContext as DashboardsMileageTabViewModel)?.DashboardClickCommand?.Execute(chartPoint);
        }
    }
}
