// Stand-in for DevExpress.Maui.Core's Placement: where a popup opens against its target.
namespace DevExpress.Maui.Core;

public enum Placement
{
    Bottom
}
