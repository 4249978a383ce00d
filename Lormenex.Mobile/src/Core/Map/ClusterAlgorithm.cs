/*
 * Lists three clustering strategies for map markers, two distance-based and one grid-based, with
 * implicit values 0 to 2.
 */
namespace Lormenex.Mobile.Core.Map
{
    public enum ClusterAlgorithm
    {
        NonHierarchicalDistanceBased,
        GridBased,
        VisibleNonHierarchicalDistanceBased
    }
}
