// Stand-in for Maui.GoogleMaps' map handler: the base of the app's ClusterMapHandler, with only the constructor it calls; it maps nothing.
namespace Maui.GoogleMaps.Handlers;

public class MapHandler
{
}
