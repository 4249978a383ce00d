namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Данные OLAP
    /// </summary>
    public class OlapDataValue
    {
        /// <summary>
        /// Идентификатор объекта
        /// </summary>
        public int ObjectId { get; set; }

        /// <summary>
        /// Тип объекта
        /// </summary>
        public ObjectType ObjectType { get; set; }

        /// <summary>
        /// Период
        /// </summary>
        public OlapPeriod  OlapPeriod { get; set; }

        /// <summary>
        /// Показатель
        /// </summary>
        public OlapIndicators Indicator { get; set; }

        /// <summary>
        /// Значение
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Each value is keyed by object, object type, period and indicator.
        /// </summary>
        public OlapDataValue(int objectId, ObjectType objectType, OlapPeriod period, OlapIndicators indicator , double value)
        {
            ObjectId = objectId;
            ObjectType = objectType;
            OlapPeriod = period;
            Indicator = indicator;
            Value = value;
        }
    }
}
