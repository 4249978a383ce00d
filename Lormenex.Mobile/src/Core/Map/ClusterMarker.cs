/*
 * Plain data holder for one marker: id, title, coordinates, anchor, icon and an internal native
 * handle.
 */
using Maui.GoogleMaps;
using Position = Maui.GoogleMaps.Position;

namespace Lormenex.Mobile.Core.Map;

public class ClusterMarker
{
    public int Id;
    public string Title;
    public double Latitude;
    public double Longitude;
    public Microsoft.Maui.Graphics.Point Anchor;
    public BitmapDescriptor IconImageName;
    /// <summary>
    /// Held only as IDisposable; the marker itself never sets or disposes it.
    /// </summary>
    internal IDisposable NativeObject;

    public ClusterMarker(int id, string title, double latitude, double longitude, Microsoft.Maui.Graphics.Point anchor, BitmapDescriptor iconImage)
    {
        Id = id;
        Title = title;
        Latitude = latitude;
        Longitude = longitude;
        IconImageName = iconImage;
        Anchor = anchor;
        // Position is derived once here, so later writes to Latitude or Longitude do not update
        // it.
        Position = new Position(latitude, longitude);
    }

    public Position Position { get; set; }
}
