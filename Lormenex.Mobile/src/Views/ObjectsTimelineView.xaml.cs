/*
 * A page built from its XAML, loaded and driven by BaseContentPageView.
 */
namespace Lormenex.Mobile.Views;

public partial class ObjectsTimelineView : BaseViews.BaseContentPageView
{
    public ObjectsTimelineView()
    {
        InitializeComponent();
    }
}
