// Stand-in for Maui.GoogleMaps: positions, bounds, spans, camera updates and pin images.
using System.ComponentModel;
using System.Globalization;

namespace Maui.GoogleMaps;

/// <summary>Equal coordinates give equal positions and equal hashes.</summary>
public readonly record struct Position(double Latitude, double Longitude);

public class Bounds
{
    public Bounds(Position southWest, Position northEast)
    {
        SouthWest = southWest;
        NorthEast = northEast;
    }

    public Position SouthWest { get; }
    public Position NorthEast { get; }
    public Position Center => new((SouthWest.Latitude + NorthEast.Latitude) / 2, (SouthWest.Longitude + NorthEast.Longitude) / 2);

    public static Bounds FromPositions(IEnumerable<Position> positions)
    {
        var list = positions.ToList();
        return new Bounds(new Position(list.Min(p => p.Latitude), list.Min(p => p.Longitude)),
                          new Position(list.Max(p => p.Latitude), list.Max(p => p.Longitude)));
    }
}

public class MapSpan
{
    public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
    {
        Center = center;
        LatitudeDegrees = latitudeDegrees;
        LongitudeDegrees = longitudeDegrees;
    }

    public Position Center { get; }
    public double LatitudeDegrees { get; }
    public double LongitudeDegrees { get; }
}

public class CameraPosition
{
    public CameraPosition(Position target, double zoom)
    {
        Target = target;
        Zoom = zoom;
    }

    public Position Target { get; }
    public double Zoom { get; }
}

/// <summary>In XAML it is written "lat, lon, zoom".</summary>
[TypeConverter(typeof(CameraUpdateConverter))]
public class CameraUpdate
{
    internal CameraUpdate(Position target, double zoom)
    {
        Target = target;
        Zoom = zoom;
    }

    public Position Target { get; }
    public double Zoom { get; }
}

public static class CameraUpdateFactory
{
    public static CameraUpdate NewPositionZoom(Position position, double zoom) => new(position, zoom);

    /// <summary>The zoom at which the larger side of the bounds fills a 256 pixel tile; padding is not drawn.</summary>
    public static CameraUpdate NewBounds(Bounds bounds, int padding)
    {
        // Unlike Google Maps, which fits the bounds to the map view's real size, the zoom here is
        // log2(360 / the larger span), clamped to 1 through 18. For example, a span of 45 degrees
        // gives log2(8) = 3, and a span of 0 or less gives 18.
        var degrees = Math.Max(bounds.NorthEast.Latitude - bounds.SouthWest.Latitude, bounds.NorthEast.Longitude - bounds.SouthWest.Longitude);
        var zoom = degrees <= 0 ? 18 : Math.Clamp(Math.Log2(360 / degrees), 1, 18);
        return new CameraUpdate(bounds.Center, zoom);
    }
}

public class CameraUpdateConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        var parts = ((string)value).Split(',').Select(p => double.Parse(p.Trim(), CultureInfo.InvariantCulture)).ToArray();
        return CameraUpdateFactory.NewPositionZoom(new Position(parts[0], parts[1]), parts[2]);
    }
}

/// <summary>Keeps what the pin image is made from.</summary>
public class BitmapDescriptor
{
    public string BundleName { get; internal set; }
    public Func<View> ViewFactory { get; internal set; }
}

public static class BitmapDescriptorFactory
{
    public static BitmapDescriptor FromBundle(string bundleName) => new() { BundleName = bundleName };

    public static BitmapDescriptor FromView(Func<View> viewFactory) => new() { ViewFactory = viewFactory };
}
