/*
 * Sensor card for a location: address text, GPS coordinates, a state color and three click
 * callbacks.
 */
using Lormenex.Mobile.Models.Entitys;
using Microsoft.Maui.Graphics;
using System;

namespace Lormenex.Mobile.Models.ViewObjects
{
    public class LocationDataView: BaseSensorDataView
    {
        /// <summary>
        /// Location, Coordinates and CurrentStateColor are plain auto-properties, so reassigning
        /// them makes no Set call.
        /// </summary>
        public string Location { get; set; }

        public GpsCoordinates Coordinates { get; set; }

        public Color CurrentStateColor { get; set; }

        /// <summary>
        /// Only action goes to the base. The direction, openLocation and goToLocation callbacks are
        /// kept in this class's own properties, and null is accepted for each.
        /// </summary>
        public LocationDataView(string location, GpsCoordinates coordinates, Color currStateColor, Action direction, Action<string, GpsCoordinates> openLocation, Action<string, GpsCoordinates> goToLocation , Action<object> action)
            : base(action)
        {
            Location = location;
            Coordinates = coordinates;
            CurrentStateColor = currStateColor;
            DirectionClick = direction;
            OpenLocationClick = openLocation;
            GoToLocationClick = goToLocation;
        }

        public Action DirectionClick { get; set; }

        public Action<string, GpsCoordinates> OpenLocationClick { get; set; }

        public Action<string, GpsCoordinates> GoToLocationClick { get; set; }
    }
}
