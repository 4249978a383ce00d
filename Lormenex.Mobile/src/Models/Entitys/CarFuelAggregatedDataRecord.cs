using Lormenex.Mobile.MAUIVM.Core.BaseObjects;

namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Агрегированная статистика для машин по топливу
    /// </summary>
    public class CarFuelAggregatedDataRecord : BaseEntity
    {
        /// <summary>
        /// Общий расход
        /// </summary>
        public double TotalConsuption { get; set; }

        /// <summary>
        /// Общие сливы
        /// </summary>
        public double TotalDrains { get; set; }

        /// <summary>
        /// Общие заправки
        /// </summary>
        public double TotalFueling { get; set; }



        /// <summary>
        /// The base id holds the car id, so one record stands for one car.
        /// </summary>
        public CarFuelAggregatedDataRecord(int carId ,  double totalConsuption , double totalDrains , double totalFueling) : base(carId)
        {
            TotalConsuption = totalConsuption;
            TotalDrains = totalDrains;
            TotalFueling = totalFueling;
        }

        /// <summary>
        /// All totals start at zero for a car with no fuel data.
        /// </summary>
        public CarFuelAggregatedDataRecord(int carId) : base(carId)
        {
            TotalConsuption = 0;
            TotalDrains = 0;
            TotalFueling = 0;

        }
    }
}
