// Stand-in for the clustering part of Maui.GoogleMaps: it keeps the cluster options and groups nothing.
namespace Maui.GoogleMaps.Clustering;

public class ClusteredMap : Map
{
    /// <summary>Typed object, so the app's own cluster options can be bound to it.</summary>
    public static readonly BindableProperty ClusterOptionsProperty = BindableProperty.Create(nameof(ClusterOptions), typeof(object), typeof(ClusteredMap), null);

    public object ClusterOptions { get => GetValue(ClusterOptionsProperty); set => SetValue(ClusterOptionsProperty, value); }
}
