/*
 * Bindable wrapper that turns a Car and its latest live state into display strings, colors and
 * icons. The constructor fills placeholder values. Each SetCurrentState call then rewrites the
 * connection text and color, mileage, address, movement icon and speed. Colors come from
 * application resources, and the last-connection span is compared with
 * ConfigurationManager.CarLostConnetionTime. Equality goes through the hash code.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Maui.GoogleMaps.Clustering;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Text;

namespace Lormenex.Mobile.Models.ViewObjects
{
    public class CarViewObject: Bindable
    {
        private const int MAX_REGNUMBER_LENGTH = 12;

        /// <summary>
        /// Plain backing field. IsFavourite raises no notification of its own, so bindings see the
        /// change only through FavouriteIcon.
        /// </summary>
        private bool _isFavourite;

        public int CarId => Car.Id;

        public Car Car { get; private set; }

        /// <summary>
        /// Requires a non-null Car and plate. A 15-character plate shows its first 12 characters
        /// plus "..."; plates of 12 or fewer characters pass unchanged.
        /// </summary>
        public string LicensePlate
        {
            get
            {
                if (Car.LicensePlate.Length > MAX_REGNUMBER_LENGTH) { return Car.LicensePlate.Substring(0, MAX_REGNUMBER_LENGTH) + "..."; }
                else return Car.LicensePlate;
            }
        }

        public string Model
        {
            get { return Car.Model; }
        }

        public string CarHeader { get; private set; }

        public string ImageSource { get; private set; }

        public List<int> CarGroups { get; set; }

        public string MileageViewString
        {
            get => Get<string>(); 
            set => Set(value);
        }

        public bool IsFavourite
        {
            get { return _isFavourite; }
            set
            {
                _isFavourite = value;

                if (_isFavourite) { FavouriteIcon = ImageConstants.FAVOURITE_ON; }
                else
                {
                    FavouriteIcon = ImageConstants.FAVOURITE_OFF;
                }
            }
        }

        public string FavouriteIcon
        {
            get => Get<string>();
            set => Set(value);
        }


        public string LastConnectionTimeViewString
        { 
            get => Get<string>();
            set => Set(value);
        }

        public Color LastConnectionTimeViewColor
        {
            get => Get<Color>();
            set => Set(value);
        }


        public string CurrentAddressString
        {
            get => Get<string>();
            set => Set(value);
        }

        public string MovingStatusImageViewString
        {
            get => Get<string>();
            set => Set(value);
        }


        public string AddressViewString
        {
            get => Get<string>();
            set => Set(value);
        }

        public bool IsSpeedText
        {
            get => Get<bool>();
            private set => Set(value);
        }

        public Color SpeedColor
        {
            get => Get<Color>();
            private set => Set(value);
        }

        public string SpeedText
        {
            get => $"{Speed}{Environment.NewLine}км\\ч";
        }

        public double Speed
        {
            get => Get<double>();
            // SpeedText is computed from Speed and has no backing value, so its change is raised
            // here, and only when Set returns true.
            set { if (Set(value)) OnPropertyChanged(nameof(SpeedText)); }
        }

        public int TranslateX { get; set; }

        /// <summary>
        /// Reads application resources for the initial connection color, so Application.Current
        /// must exist. The connection text and address start as "-", and SpeedColor stays
        /// transparent until SetCurrentState sees a moving event.
        /// </summary>
        public CarViewObject(Car car, string imageSource, int xTranslate = 0, bool isFavourite = false) 
        {
            Car = car;
            ImageSource = imageSource;

            LastConnectionTimeViewString = CreateLastConnectionTimeString(null);
            LastConnectionTimeViewColor = CreateLastConnectionTimeViewColor(null);
            AddressViewString = "-";

            TranslateX = xTranslate;

            IsFavourite = isFavourite;

            CarHeader = string.Empty;

            CarGroups = new List<int>();

            SpeedColor = Colors.Transparent;
        }

        /// <summary>
        /// Builds an instance with a null Car. Members that read Car, including CarId,
        /// LicensePlate, Model and GetHashCode, need a non-null Car.
        /// </summary>
        public CarViewObject() : this(null, null, 0, false) { }

        private string CreateMileageString(double? mileage) 
        {
            // Math.Round defaults to the to-even rule, so 1234.5 shows as 1234 and 1235.5 as 1236.
            // The result fills the {mileage} token of mileage_template, and a null mileage gives
            // the localized no-data text.
            string mileageString = mileage.HasValue ? $"{Math.Round(mileage.Value, 0)}" : AppResources.no_data;
            return AppResources.ResourceManager.GetString("mileage_template").Replace("{mileage}", mileageString);

        }

        private string CreateLastConnectionTimeString(TimeSpan? span)
        {
            if (!span.HasValue)
            {
                return "-";
            }

            return span.Value.ToReportDurationString();
        }

        /// <summary>
        /// Overwrites every display value on each call. Only the moving branch touches IsSpeedText
        /// and SpeedColor, so other event types keep whatever an earlier call set for them.
        /// </summary>
        public void SetCurrentState(TimeSpan? lastConnectionTime, double? mileage, double velocoty, string address, EventType eventType) 
        {
            LastConnectionTimeViewString = CreateLastConnectionTimeString(lastConnectionTime);
            MileageViewString = CreateMileageString(mileage);
            AddressViewString = address;
            MovingStatusImageViewString = GetEventTypeImage(eventType);
            LastConnectionTimeViewColor = CreateLastConnectionTimeViewColor(lastConnectionTime);
            Speed = velocoty;

            if (eventType == EventType.Moving)
            {
                IsSpeedText = true;
                Application.Current.Resources.TryGetValue("SpeedGreenColor", out var greenColorResource);
                // A missing resource key leaves the out value null, and the cast then gives a null
                // color.
                SpeedColor = (Color)greenColorResource;

                // Uses a strict greater-than, while the connection color counts a span equal to
                // the limit as offline. At exactly the limit, the speed therefore stays green
                // beside an offline connection color.
                if (lastConnectionTime.HasValue && lastConnectionTime.Value.TotalSeconds > ConfigurationManager.CarLostConnetionTime)
                {
                    Application.Current.Resources.TryGetValue("SpeedRedColor", out var redColorResource);
                    SpeedColor = (Color)redColorResource;
                }
            }
        }

        /// <summary>
        /// No span gives the no-data color, a span under CarLostConnetionTime seconds gives the
        /// online color, and a span at or above it gives the offline color.
        /// </summary>
        private Color CreateLastConnectionTimeViewColor(TimeSpan? lastConnectionTime) 
        {
            if (!lastConnectionTime.HasValue)
            {
                Application.Current.Resources.TryGetValue("CarCurrentStateNoDataColor", out var color);
                return (Color)color;
            }
            else if (lastConnectionTime.Value.TotalSeconds < ConfigurationManager.CarLostConnetionTime)
            {
                Application.Current.Resources.TryGetValue("CarCurrentStateOnlineColor", out var color);
                return (Color)color;
            }
            else
            {
                Application.Current.Resources.TryGetValue("CarCurrentStateOfflineColor", out var color);
                return (Color)color;
            }
        }

        /// <summary>
        /// Moving and any unlisted type yield an empty string; in the moving case SetCurrentState
        /// sets IsSpeedText instead.
        /// </summary>
        private string GetEventTypeImage(EventType eventType)
        {
            switch (eventType)
            {
                case EventType.Parking:
                    return ImageConstants.PARKING;
                case EventType.Idle:
                    return ImageConstants.STOP;
                default:
                    return string.Empty;
            }
        }

        public override bool Equals(object obj)
        {
            if ((obj as CarViewObject) == null)
            {
                return false;
            }

            CarViewObject car = obj as CarViewObject;

            // Compares hash codes only, so any two instances whose plate hash XOR CarId match
            // count as equal.
            return this.GetHashCode() == car.GetHashCode();
        }

        public override int GetHashCode()
        {
            // Uses the displayed, possibly truncated plate, so plates with the same CarId that
            // share their first 12 characters hash alike.
            return LicensePlate.GetHashCode() ^ CarId;
        }
    }
}
