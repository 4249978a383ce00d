/*
 * Bindable summary of one car's work over a date range: a timeline collection, numeric statistics
 * and their formatted strings. The eight statistic properties store into private fields. Every
 * setter calls OnValueChanged, which rebuilds all eight display strings from the current values
 * through localized templates. The constructor starts with an empty timeline, an infinite range
 * and no data, then runs OnValueChanged once so the strings exist before any statistic is set.
 * Equality uses Car.Id and Range.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.WorkChart;
using System;
using System.Collections.ObjectModel;

namespace Lormenex.Mobile.Models.ViewObjects
{
    public class WorkChartViewObject: Bindable
    {
        /// <summary>
        /// Plates longer than 12 characters show their first 12 characters followed by "...".
        /// </summary>
        private const int MAX_REGNUMBER_LENGTH = 12;

        /// <summary>
        /// Null in any of these five means no data and formats as the localized no-data text. The
        /// three durations start at zero instead.
        /// </summary>
        private double? _race;
        private double? _maxSpeed;
        private double? _averageSpeed;
        private double? _maxEngineSpeed;
        private double? _fuelConsumption;
        private TimeSpan _movingTime;
        private TimeSpan _stopTime;
        private TimeSpan _parkingTime;

        public Car Car { get; private set; }

        public DateTimeRange Range
        {
            get => Get<DateTimeRange>();
            set => Set(value);
        }

        /// <summary>
        /// Reads Range.DateFrom on each access and has no change notification of its own.
        /// </summary>
        public DateTime From => Range.DateFrom;

        public ObservableCollection<TimelineElement<object>> TimeLine
        {
            get => Get<ObservableCollection<TimelineElement<object>>>();
            set => Set(value);
        } 

        /// <summary>
        /// Requires a non-null Car and plate, and the constructor does not check for them.
        /// </summary>
        public string LicensePlate
        {
            get
            {
                if (Car.LicensePlate.Length > MAX_REGNUMBER_LENGTH) { return Car.LicensePlate.Substring(0, MAX_REGNUMBER_LENGTH) + "..."; }
                else return Car.LicensePlate;
            }
        }

        public double? Race
        {
            get
            {
                return _race;
            }
            set
            {
                // Each statistic setter works the same way: it stores the field, then rebuilds
                // every string, even when the value is unchanged. Setting all eight in a row
                // rebuilds the strings eight times, and the result depends only on the final
                // values.
                _race = value;
                OnValueChanged();
            }
        }

        public double? MaxSpeed
        {
            get
            {
                return _maxSpeed;
            }
            set
            {
                _maxSpeed = value;
                OnValueChanged();
            }
        }

        public double? AverageSpeed
        {
            get
            {
                return _averageSpeed;
            }
            set
            {
                _averageSpeed = value;
                OnValueChanged();
            }
        }

        public double? MaxEngineSpeed
        {
            get
            {
                return _maxEngineSpeed;
            }
            set
            {
                _maxEngineSpeed = value;
                OnValueChanged();
            }
        }

        public double? FuelConsumption
        {
            get
            {
                return _fuelConsumption;
            }
            set
            {
                _fuelConsumption = value;
                OnValueChanged();
            }
        }

        public TimeSpan MovingTime
        {
            get
            {
                return _movingTime;
            }
            set
            {
                _movingTime = value;
                OnValueChanged();
            }
        }

        public TimeSpan StopTime
        {
            get
            {
                return _stopTime;
            }
            set
            {
                _stopTime = value;
                OnValueChanged();
            }
        }

        public TimeSpan ParkingTime
        {
            get
            {
                return _parkingTime;
            }
            set
            {
                _parkingTime = value;
                OnValueChanged();
            }
        }

        public string RaceString
        {
            get => Get<string>();
            set => Set(value);
        }

        public string MaxSpeedString
        {
            get => Get<string>();
            set => Set(value);
        }

        public string MaxEngineSpeedString
        {
            get => Get<string>();
            set => Set(value);
        }

        public string MovingTimeString
        {
            get => Get<string>();
            set => Set(value);
        }

        public string StopTimeString
        {
            get => Get<string>();
            set => Set(value);
        }

        public string ParkingTimeString
        {
            get => Get<string>();
            set => Set(value);
        }

        public string FuelConsumptionString
        {
            get => Get<string>();
            set => Set(value);
        }

        public string AverageSpeedString
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// OnValueChanged runs last, after the fields are reset, so every string starts as no-data
        /// text or a zero duration.
        /// </summary>
        public WorkChartViewObject(Car car)
        {
            Car = car;
            TimeLine = new();
            Range = DateTimeRange.Infinity;
            _movingTime = default;
            _stopTime = default;
            _parkingTime = default;
            OnValueChanged();
        }

        /// <summary>
        /// Reads the statistics through the public getters and the durations through the fields
        /// directly; both return the same stored values.
        /// </summary>
        private void OnValueChanged()
        {
            // Race, MaxSpeed and AverageSpeed are rounded to whole numbers with Math.Round's
            // to-even rule, so 80.5 becomes 80. Each result is then inserted into its localized
            // template by replacing the placeholder token.
            string raceString = Race == null ? AppResources.no_data : AppResources.ResourceManager.GetString("mileage_template").Replace("{mileage}", $"{Math.Round(Race.Value, 0)}");
            string maxSpeedString = MaxSpeed == null ? AppResources.no_data : AppResources.ResourceManager.GetString("velocity_sensor_template").Replace("{velocity}", $"{Math.Round(MaxSpeed.Value, 0)}");
            // Engine speed has no template and shows the bare rounded number.
            string maxEngineSpeed = MaxEngineSpeed == null ? AppResources.no_data : $"{Math.Round(MaxEngineSpeed.Value, 0)}";
            // Fuel keeps two decimals: 12.3456 becomes 12.35 before it fills the {volume} token.
            string fuelConsumptionString = FuelConsumption == null ? AppResources.no_data : AppResources.ResourceManager.GetString("fuel_template").Replace("{volume}", $"{Math.Round(FuelConsumption.Value, 2)}");
            string averageSpeed = AverageSpeed == null ? AppResources.no_data : AppResources.ResourceManager.GetString("velocity_sensor_template").Replace("{velocity}", $"{Math.Round(AverageSpeed.Value, 0)}");

            RaceString = raceString;
            MaxSpeedString = maxSpeedString;
            MaxEngineSpeedString = maxEngineSpeed;
            FuelConsumptionString = fuelConsumptionString;
            AverageSpeedString = averageSpeed;

            // Durations have no no-data case: a zero TimeSpan is formatted like any other span.
            MovingTimeString = _movingTime.ToSmallDurationString();
            StopTimeString = _stopTime.ToSmallDurationString();
            ParkingTimeString = _parkingTime.ToSmallDurationString();
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is WorkChartViewObject))
            {
                return false;
            }

            WorkChartViewObject w = (WorkChartViewObject)obj;

            // Two objects are equal when they share the car id and have an equal Range, regardless
            // of their statistics or timeline.
            return Car.Id == w.Car.Id && Range.Equals(w.Range);
        }

        public override int GetHashCode()
        {
            // Hashes only the Car, so objects for the same car with different ranges land in the
            // same bucket.
            return Car.GetHashCode();
        }
    }
}
