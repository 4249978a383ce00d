// Stand-in for SyroNex.VirtualizeListView's FixedRefreshView: a pull-to-refresh container.
namespace SyroNex.VirtualizeListView;

public class FixedRefreshView : RefreshView
{
}
