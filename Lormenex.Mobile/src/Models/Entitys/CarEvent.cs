using Lormenex.Mobile.Additional;
using Lormenex.Mobile.Additional.Extensions;
using Lormenex.Mobile.Additional.Helpers;

namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// События
    /// </summary>
    public class CarEvent : BaseEntity
    {

        /// <summary>
        /// Диапазон события
        /// </summary>
        public DateTimeRange Range { get; set; }

        /// <summary>
        /// Тип события
        /// </summary>
        public EventType EventType { get; set; }

        /// <summary>
        /// Координаты начала 
        /// </summary>
        public GpsCoordinates? StartCoordinates { get; set; }

        /// <summary>
        /// Координаты конца
        /// </summary>
        public GpsCoordinates? EndCoordinates { get; set; }

        /// <summary>
        /// Дистанция
        /// </summary>
        public double? Race { get; set; }

        /// <summary>
        /// Максимальная скорость
        /// </summary>
        public double? MaxSpeed { get; set; }

        /// <summary>
        /// Максимальная скорость двигателя
        /// </summary>
        public double? MaxEngineSpeed { get; set; }

        /// <summary>
        /// Средняя скорость
        /// </summary>
        public double? AverageSpeed { get; set; }
        

        /// <summary>
        /// Лимит скорости
        /// </summary>
        public double? SpeedLimit { get; set; }

        /// <summary>
        /// Заполнение
        /// </summary>
        public double? Fill { get; set; }

        /// <summary>
        /// Слив
        /// </summary>
        public double? Drain { get; set; }

        /// <summary>
        /// Показания одометра на начало
        /// </summary>
        public double? StartOdometerValue { get; set; }

        /// <summary>
        /// Показания одометра на конец
        /// </summary>
        public double? EndOdometerValue { get; set; }

        /// <summary>
        /// Only the end reading minus the start reading; Race is not used. Start 1000 and end 1250
        /// give 250, and either one missing gives null.
        /// </summary>
        public double? OdometerAdjustment
        {
            get
            {
                double? adjustment = null;
                if(StartOdometerValue != null && EndOdometerValue != null)
                {
                    adjustment = (double)(EndOdometerValue - StartOdometerValue);
                }
                return adjustment;
            }
        }

        /// <summary>
        /// AverageSpeed has no parameter here and stays null unless set afterwards.
        /// </summary>
        public CarEvent(int id, DateTimeRange range, EventType eventType, GpsCoordinates? startCoordinates, GpsCoordinates? endCoordinates, double? race, double? maxSpeed, double? maxEngineSpeed, double? speedLimit, double? fill, double? drain, double? startOdometerValue, double? endOdometerValue) : base(id)
        {
            Range = range;
            EventType = eventType;
            StartCoordinates = startCoordinates;
            EndCoordinates = endCoordinates;
            Race = race;
            MaxSpeed = maxSpeed;
            MaxEngineSpeed = maxEngineSpeed;
            SpeedLimit = speedLimit;
            Fill = fill;
            Drain = drain;
            StartOdometerValue=startOdometerValue;
            EndOdometerValue=endOdometerValue;
        }
    }
}
