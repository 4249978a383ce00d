// Stand-in for SyroNex.VirtualizeListView's LinearLayout: a vertical list layout with spacing between rows.
namespace SyroNex.VirtualizeListView;

public class LinearLayout : LinearItemsLayout
{
    public LinearLayout() : base(ItemsLayoutOrientation.Vertical) { }
}
