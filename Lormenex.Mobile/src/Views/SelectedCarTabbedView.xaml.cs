/*
 * Loads each tab's content when that tab is selected: the constructor subscribes to property
 * changes on the tab view and, when the selected index changes, calls the load method of that
 * tab's view object.
 */
using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Views;

public partial class SelectedCarTabbedView : BaseContentPageView
{
    public SelectedCarTabbedView()
    {
        InitializeComponent();
        tView.PropertyChanged += (s, e) =>
        {
            // Other property changes are ignored, and an index outside 0 to 4 loads nothing.
            if (e.PropertyName.Equals(nameof(tView.SelectedTabIndex)))
            {
                switch (tView.SelectedTabIndex)
                {
                    case 0:
                        SelectedCarInfoTabViewAction.LoadViewAsync();
                        break;
                    case 1:
                        SelectedCarTimelineViewAction.LoadViewAsync();
                        break;
                    case 2:
                        SelectedCarDashboardsTabViewAction.LoadViewAsync();
                        break;
                    case 3:
                        SelectedCarTrackTabViewViewAction.LoadViewAsync();
                        break;
                    case 4:
                        SelectedCarEventHistoryViewAction.LoadViewAsync();
                        break;
                }
            }
        };

        // The handler reacts only to later index changes, so the first tab is loaded here once at
        // construction.
        SelectedCarInfoTabViewAction.LoadViewAsync();
    }
}
