using Lormenex.Mobile.Models.Enums;

namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Текущее состояние машины
    /// </summary>
    public class CarCurrentState
    {
        /// <summary>
        /// Сенсоры
        /// </summary>
        private Dictionary<int , CarSensor> _carSensors;

        /// <summary>
        /// Zero is reserved for the empty state; IsEmpty tests only this value.
        /// </summary>
        public int CarId { get; set; }

        /// <summary>
        /// Координаты (долгота/широта)
        /// </summary>
        public double? Lon { get; set; }

        /// <summary>
        /// Координаты (долгота/широта)
        /// </summary>
        public double? Lat { get; set; }

        /// <summary>
        /// Координаты в виде класса "Coordinates"
        /// </summary>
        public GpsCoordinates? Coordinates { get; set; }


        /// <summary>
        /// Скорость
        /// </summary>
        public double Velocity { get; set; }

        /// <summary>
        /// Угол движения
        /// </summary>
        public double? Direction { get; set; }

        /// <summary>
        /// Время последнего подключения
        /// </summary>
        public DateTime ? LattestConnectionTime { get; set; }

        /// <summary>
        /// Время с последнего подключения
        /// </summary>
        public TimeSpan? TimeFromLastConnection  {  get { return (DateTime.UtcNow - LattestConnectionTime); } }

        /// <summary>
        /// Время последнего трека
        /// </summary>
        public DateTime? LattestGpsDate { get; set; }

        /// <summary>
        /// Значения сенсоров
        /// </summary>
        public Dictionary<int , double> SensorValues { get ; private set ; }

        /// <summary>
        /// Информация пустая
        /// </summary>
        public bool IsEmpty { get { return CarId == 0; } }

        /// <summary>
        /// Данны о текущем состоянии
        /// </summary>
        /// <param name="carId"></param>
        /// <param name="lon"></param>
        /// <param name="lat"></param>
        public CarCurrentState(int carId , 
                               double? lon , 
                               double? lat , 
                               double velocity , 
                               DateTime ? lattestConnectionTime = null , 
                               DateTime? lattestGpsDate = null , 
                               double? direction = null , 
                               Dictionary<int, CarSensor>? carSensors = null)
        {
            // Starts empty even when sensors are passed in; values arrive later through
            // SetSensorValue.
            SensorValues = new(); 
            CarId = carId;
            Lon = lon;
            Lat = lat; 
            // Only lon is checked, so a non-null lon with a null lat throws on Lat.Value.
            if(lon != null)
                Coordinates = new GpsCoordinates(Lon.Value, Lat.Value);
            Velocity = velocity;
            LattestConnectionTime = lattestConnectionTime;
            LattestGpsDate = lattestGpsDate;
            Direction = direction;
            // A null sensor map becomes an empty one, so Mileage can query it without a null
            // check.
            _carSensors = carSensors == null ? new Dictionary<int, CarSensor> () : carSensors;
        }


        /// <summary>
        /// Включить названия сенсоров
        /// </summary>
        /// <param name="carSensors"></param>
        public void IncludeSensors(Dictionary<int,CarSensor> carSensors)
        {
            // Replaces the whole map; the argument is stored by reference, not copied.
            _carSensors = carSensors;
        }

        /// <summary>
        /// Получить текущ значения сенсора
        /// </summary>
        /// <param name="sensorId"></param>
        /// <returns></returns>
        public double? GetSensorValue(int? sensorId)
        {
            // A null id and an unknown id both give null, so callers cannot tell them apart.
            if(sensorId == null)
            {
                return null;
            }
            if (SensorValues.ContainsKey((int)sensorId))
            {
                return SensorValues[(int)sensorId];
            }
            return null;
        }


        /// <summary>
        /// Задать значения сенсора
        /// </summary>
        /// <param name="sensorId"></param>
        /// <param name="value"></param>
        public void SetSensorValue(int sensorId , double value)
        {
            // Adds or overwrites, so setting the same id twice keeps only the last value.
            if(!SensorValues.ContainsKey(sensorId))
            {
                SensorValues.Add(sensorId, value);
            }
            else
            {
                SensorValues[sensorId] = value;
            }
        }

        /// <summary>
        /// Определить на связи, ли машина
        /// </summary>
        /// <param name="offlineThresshold">Порог считающийся оффлайном</param>
        /// <returns></returns>
        public bool Online(TimeSpan offlineThresshold)
        {
            // This local hides the TimeFromLastConnection property inside this method.
            TimeSpan TimeFromLastConnection;

            // A car that never connected counts as offline whatever the threshold.
            if(LattestConnectionTime == null)
            {
                return false;
            }
            else
            {
                // Subtracted from UtcNow, so LattestConnectionTime is expected to be UTC.
                TimeFromLastConnection = DateTime.UtcNow - (DateTime)LattestConnectionTime;
                // Strictly less: a gap equal to the threshold counts as offline. With a 300 s
                // threshold, 299 s is online and 300 s is not.
                if (TimeFromLastConnection.TotalSeconds < offlineThresshold.TotalSeconds)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Получить пустую модель
        /// </summary>
        /// <returns></returns>
        public static CarCurrentState GetEmpty()
        {
            // Id 0 makes IsEmpty true; coordinates are 0,0 rather than null, so Coordinates is
            // set.
            return new CarCurrentState(0, 0 , 0 , 0);
        }

        /// <summary>
        /// Достез ли состояния зажигания машины
        /// </summary>
        public bool IsIgnitionOn => GetSensorValue(1) == 1;

        /// <summary>
        /// Достез ли состояния скорости машины
        /// </summary>
        public bool IsVelocity => Velocity > 0;

        /// <summary>
        /// Достать пробег из сенсоров
        /// </summary>
        public double? Mileage => SensorValues.Where(val => _carSensors.Where(val => val.Value.Destination == SensorDestination.Odometer).Select(val => val.Value.Id)
                               .Contains(val.Key)).Select(val => (double?)val.Value).FirstOrDefault();
        /// <summary>
        /// Derived from sensor 1 and Velocity: ignition on and moving gives Moving, on and still
        /// gives Idle, off gives Parking whatever the speed.
        /// </summary>
        public EventType EventType
        {
            get
            {
                if (IsIgnitionOn && IsVelocity)
                {
                    return EventType.Moving;
                }
                else if (IsIgnitionOn && !IsVelocity)
                {
                    return EventType.Idle;
                }
                else if (!IsIgnitionOn)
                {
                    return EventType.Parking;
                }
                else
                {
                    // Unreachable, since the branches above cover every combination of the two
                    // flags.
                    return EventType.UnIndefined;
                }
            }
        }

    }
}
