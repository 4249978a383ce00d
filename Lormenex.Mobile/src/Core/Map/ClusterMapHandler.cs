/*
 * Map handler subclass with no behaviour of its own beyond calling the base constructor.
 */
using Maui.GoogleMaps.Handlers;


namespace Lormenex.Mobile.Core.Map;

public class ClusterMapHandler : MapHandler
{
    public ClusterMapHandler() : base()
    {

    }
}
