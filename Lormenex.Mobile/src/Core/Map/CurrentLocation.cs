/*
 * One selectable location on the map: its position, optional icon and name, anchor and an id.
 */
using Maui.GoogleMaps;

namespace Lormenex.Mobile.Core.Map;

public class CurrentLocation
{
    public Position Position { get; set; }
    public BitmapDescriptor? Icon { get; set; }
    public string? Name { get; set; }
    public Microsoft.Maui.Graphics.Point Anchor { get; set; }
    public object? Tag => this;
    public int ObjectLocationId { get; set; }
    public override int GetHashCode()
    {
        // The id is XORed in, so two locations at one position can still hash differently.
        return Position.GetHashCode() ^ ObjectLocationId.GetHashCode();
    }
}
