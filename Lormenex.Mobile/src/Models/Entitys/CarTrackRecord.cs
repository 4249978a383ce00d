using Lormenex.Mobile.Additional.Extensions;
using Lormenex.Mobile.Additional.Helpers;
using System;
using System.Collections.Generic;

namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Запись трека
    /// </summary>
    public class CarTrackRecord
    {
        /// <summary>
        /// Широта
        /// </summary>
        public double Lat { get; set; }

        /// <summary>
        /// Долгота
        /// </summary>
        public double Lon { get; set; }

        /// <summary>
        /// Дата записи трека
        /// </summary>
        public DateTime RecordDate { get; set; }

        /// <summary>
        /// Значения сенсоров
        /// </summary>
        public Dictionary<int,double> SensorValues { get; set; }

        /// <summary>
        /// Угол направления
        /// </summary>
        public double? Degrees { get; set; }

        /// <summary>
        /// Скорость
        /// </summary>
        public double? Velocity { get; set; }

        /// <summary>
        /// Тип записи в треке
        /// </summary>
        public CarTrackRecordType RecordType { get; set; }


        /// <summary>
        /// Дата начала события
        /// </summary>
        public DateTime? BeginEventDate { get; set; }


        /// <summary>
        /// Дата окончания события
        /// </summary>
        public DateTime ? EndEventDate { get; set; }


        /// <summary>
        /// Starts with an empty sensor map so lookups never meet null.
        /// </summary>
        public CarTrackRecord()
        {
            SensorValues = new();
        }


        /// <summary>
        /// Получить данны о сенсоре в записи трека
        /// </summary>
        /// <param name="sensorId"></param>
        /// <returns></returns>
        public double? GetSensorValue(int? sensorId)
        {
            // Same lookup rule as CarCurrentState: a null or absent id gives null.
            if (sensorId == null)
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
        /// Достез ли состояния зажигания машины
        /// </summary>
        public bool IsIgnitionOn => GetSensorValue(1) == 1;


    }
}
