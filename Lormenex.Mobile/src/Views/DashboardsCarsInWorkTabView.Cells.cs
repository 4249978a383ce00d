using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Views;

public partial class DashboardsCarsInWorkTabView : BaseContentPageView
{
    // Cells of the detail table's columns, built from the page's cell templates.
    private object CreateRegNumberCell() => CreateLicencePlateTemplate().CreateContent();
    private object CreateMovementCell() => CreateMovementWorkingHourTemplate().CreateContent();
    private object CreateIdleCell() => new IdleWorkingHourCellLoader { parentValues = [this] }.LoadDataTemplate();

    private sealed partial class IdleWorkingHourCellLoader
    {
        /// <summary>
        /// Elements whose resources are searched for the cell style, innermost first.
        /// </summary>
        internal object[] parentValues;
    }
}
