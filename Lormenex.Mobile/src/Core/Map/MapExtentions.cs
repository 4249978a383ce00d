/*
 * Measures the distance between two map positions with the haversine formula, treating the Earth
 * as a sphere of radius 6371 km.
 */
using Maui.GoogleMaps;

namespace Lormenex.Mobile.Core.Map;

public static class MapExtentions
{
    private const double EarthRadiusKm = 6371.0;
    private const double KmPerMile = 1.609344;

    /// <summary>
    /// Great-circle distance in kilometres, or in miles when inMiles is true.
    /// </summary>
    public static double GetDistance(Position from, Position to, bool inMiles)
    {
        double dLat = (to.Latitude - from.Latitude) * Math.PI / 180;
        double dLon = (to.Longitude - from.Longitude) * Math.PI / 180;
        // The degree differences are converted to radians, and a is the haversine of the central
        // angle; 2·atan2(√a, √(1−a)) then gives that angle.
        double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                   Math.Cos(from.Latitude * Math.PI / 180) * Math.Cos(to.Latitude * Math.PI / 180) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
        double km = EarthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        // Miles are kilometres divided by 1.609344, so 16.09344 km returns 10.
        return inMiles ? km / KmPerMile : km;
    }
}
