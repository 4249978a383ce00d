namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// История водителя 
    /// </summary>
    public class CarDriverHistoryRecord : BaseEntity
    {
        /// <summary>
        /// Id машины 
        /// </summary>
        public int CarId { get; set; }

        /// <summary>
        /// Id водителя
        /// </summary>
        public int DriverId { get; set; }

        /// <summary>
        /// Индикатор привязана ли по ключу записи водителя
        /// </summary>
        public bool BindByKey { get; set; }

        /// <summary>
        /// Дата привязки
        /// </summary>
        public DateTime BindDate { get; set; }

        /// <summary>
        /// Дата открепления
        /// </summary>
        public DateTime? UnbindDate { get; set; }

        /// <summary>
        /// Stores the values as given; nothing checks that UnbindDate comes after BindDate.
        /// </summary>
        public CarDriverHistoryRecord(int id,
                                      int carId, 
                                      int driverId,
                                      bool bindByKey,
                                      DateTime  bindDate,
                                      DateTime?  unbindDate) : base(id)
        {
            CarId = carId;
            DriverId = driverId;
            BindByKey = bindByKey;
            BindDate = bindDate;
            UnbindDate = unbindDate;
        }




    }
}
