using Lormenex.Mobile.Additional.Extensions;
using Lormenex.Mobile.Models.BindableElements;
using Lormenex.Mobile.Models.Enums;

namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Сенсор на машине
    /// </summary>
    public class CarSensor : BaseEntity
    {
        /// <summary>
        /// Название сенсора
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Назначение сенсора
        /// </summary>
        public SensorDestination Destination { get; set; }

        /// <summary>
        /// Сырой код типа сенсора
        /// </summary>
        public int SensorType { get; set; }


        /// <summary>
        /// SensorType keeps the raw code alongside the mapped Destination.
        /// </summary>
        public CarSensor(int id, string name , SensorDestination sensorDestination , int sensorType) :base(id)
        {
            Name = name;
            Destination = sensorDestination;
            SensorType = sensorType;
        }

        public override string ToString()
        {
            // For example, id 5 named Fuel gives "5 - Fuel".
            return $"{Id} - {Name}";
        }



    }






}
