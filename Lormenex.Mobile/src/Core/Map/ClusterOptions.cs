using Maui.GoogleMaps;

namespace Lormenex.Mobile.Core.Map;

public class ClusterOptions
{
    public Dictionary<int, BitmapDescriptor> ClusterBuckets;
    public ClusterAlgorithm Algorithm { get; set; }
    public bool EnableBuckets { get; set; }
    /// <summary>
    /// Cluster size threshold → colour of clusters of at least that size.
    /// </summary>
    public Dictionary<int, Color> BucketColors { get; } = new();

    public ClusterOptions() : this(new Dictionary<int, BitmapDescriptor>()) { }

    /// <summary>
    /// Pairs each threshold with the colour at the same index.
    /// </summary>
    public void SetBuckets(int[] thresholds, Color[] colors)
    {
        for (int i = 0; i < thresholds.Length; i++)
            BucketColors[thresholds[i]] = colors[i];
    }

    /// <summary>
    /// Keeps the passed dictionary itself, not a copy.
    /// </summary>
    public ClusterOptions(Dictionary<int, BitmapDescriptor> dictionary)
    {
        ClusterBuckets = dictionary;
    }
}
