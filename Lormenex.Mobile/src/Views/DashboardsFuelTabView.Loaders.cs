using Lormenex.Mobile.Views.BaseViews;
using Lormenex.Mobile.Views.VisualComponents;
using LiveChartsCore.Kernel;
using LiveChartsCore.Kernel.Sketches;
using Maui.DataGrid;

namespace Lormenex.Mobile.Views;

public partial class DashboardsFuelTab : BaseContentPageView
{
    private PeriodChangerVisualComponent periodTypeComponent;
    private PeriodNextPreviewVisualComponent periodSercher;
    private DataGrid grid;

    /// <summary>
    /// A press on a bar fills the detail rows; a press that hits no bar gives a null point, which is ignored.
    /// </summary>
    private void CartesianChart_ChartPointPointerDown(IChartView chart, ChartPoint? point)
    {
        if (point != null)
            (BindingContext as ViewModels.DashboardsFuelTabViewModel)?.DashboardClickCommand?.Execute(point);
    }

    /// <summary>
    /// Cell loaders of the detail table's columns; each builds one cell from the page's cell
    /// templates (licence plate, movement, idle, fill, drain).
    /// </summary>
    private abstract class CellLoader
    {
        internal DashboardsFuelTab root;
        internal object[] parentValues;
    }

    private sealed class LicencePlateCellLoader : CellLoader { internal object LoadDataTemplate() => root.CreateLicencePlateCellTemplate().CreateContent(); }
    private sealed class MovementConsumptionCellLoader : CellLoader { internal object LoadDataTemplate() => root.CreateMovementConsumptionTemplate().CreateContent(); }
    private sealed class IdleConsumptionCellLoader : CellLoader { internal object LoadDataTemplate() => root.LoadDataTemplate(); }
    private sealed class FillCellLoader : CellLoader { internal object LoadDataTemplate() => root.CreateFillCellTemplate().CreateContent(); }
    private sealed class DrainCellLoader : CellLoader { internal object LoadDataTemplate() => new DrainCellTemplate().LoadDataTemplate(); }
}
