using Lormenex.Mobile.Models.Entitys;

namespace Lormenex.Mobile.Models.Additional
{
    /// <summary>
    /// Сущность для кеширования информации об оверлейки машины
    /// </summary>
    public class CarCurrentInfoMapOverlay
    {

        /// <summary>
        /// Id машины
        /// </summary>
        public int CarId { get; set; }

        /// <summary>
        /// Координаты (долгота/широта) 
        /// </summary>
        public GpsCoordinates? Coordinates { get; set; }

        /// <summary>
        /// Скорость
        /// </summary>
        public double Velocity { get; set; }

        /// <summary>
        /// Время отправки записи
        /// </summary>
        public DateTime? InfoTime { get; set; }

        /// <summary>
        /// Является ли состояние зажигания включеным
        /// </summary>
        public bool IsIgnitionOn { get; set; }

        /// <summary>
        /// Дополнительные данные
        /// </summary>
        public CarCurrentState CarCurrentState { get; set; }

        /// <summary>
        /// Each value is stored as given; nothing checks the flags against carCurrentState.
        /// </summary>
        public CarCurrentInfoMapOverlay(int carId ,
                                        GpsCoordinates? coordinates , 
                                        double velocity , 
                                        bool isIgnitionOn ,
                                        DateTime ? infoTime , 
                                        CarCurrentState carCurrentState)
        {
           CarId = carId;
           Coordinates = coordinates;
           Velocity = velocity;
           InfoTime = infoTime;
           IsIgnitionOn = isIgnitionOn;
           CarCurrentState = carCurrentState;
        }
    }


    
}
