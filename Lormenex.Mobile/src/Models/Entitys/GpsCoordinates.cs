/*
 * Holds an immutable longitude, latitude and optional altitude, with value equality based on
 * latitude and longitude only.
 */
using System;

namespace Lormenex.Mobile.Models.Entitys
{
    public struct GpsCoordinates
    {
        public readonly double Lon;
        public readonly double Lat;
        /// <summary>
        /// Null when no altitude was given; it plays no part in equality, hashing or ToString.
        /// </summary>
        public readonly double? Alt;
        public GpsCoordinates(double lon, double lat, double? alt = null)
        {
            Lon = lon;
            Lat = lat;
            Alt = alt;
        }

        public static bool operator !=(GpsCoordinates coord1, GpsCoordinates coord2)
        {
            return !(coord1 == coord2);
        }

        public static bool operator == (GpsCoordinates coord1, GpsCoordinates coord2)
        {
            // For finite values, a difference below double.Epsilon can only be zero, so this is
            // exact matching; NaN coordinates never compare equal.
            return Math.Abs(coord1.Lat - coord2.Lat) < double.Epsilon && Math.Abs(coord1.Lon - coord2.Lon) < double.Epsilon;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is GpsCoordinates))
                return false;
            GpsCoordinates objCoord = (GpsCoordinates)obj;
            return Math.Abs(Lat - objCoord.Lat) < double.Epsilon && Math.Abs(Lon - objCoord.Lon) < double.Epsilon;
        }

        public override int GetHashCode()
        {
            // With XOR, swapped longitude and latitude values give the same hash.
            return Lon.GetHashCode() ^ Lat.GetHashCode();
        }

        public override string ToString()
        {
            return $"Lat:{Lat};Lon:{Lon}";
        }
    }
}
