namespace Lormenex.Mobile.Core.Map;

/// <summary>
/// A point of a drawn track with the heading, in degrees, of its direction arrow.
/// </summary>
public class LormenexTrackPoint
{
    public double Lat { get; }
    public double Lon { get; }
    public double Direction { get; }

    public LormenexTrackPoint(double lat, double lon, double direction)
    {
        Lat = lat;
        Lon = lon;
        Direction = direction;
    }
}
