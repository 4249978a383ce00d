// Stand-in for SyroNex.VirtualizeListView's VirtualizeListViewCell: the row container of a VirtualizeListView template.
namespace SyroNex.VirtualizeListView;

public class VirtualizeListViewCell : ContentView
{
}
