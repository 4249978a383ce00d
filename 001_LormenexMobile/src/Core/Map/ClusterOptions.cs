using Maui.GoogleMaps;

namespace Lormenex.Mobile.Core.Map;

public class ClusterOptions
{
    public Dictionary<int, BitmapDescriptor> ClusterBuckets;

    /// <summary>
    /// Keeps the passed dictionary itself, not a copy.
    /// </summary>
    public ClusterOptions(Dictionary<int, BitmapDescriptor> dictionary)
    {
        ClusterBuckets = dictionary;
    }
}
