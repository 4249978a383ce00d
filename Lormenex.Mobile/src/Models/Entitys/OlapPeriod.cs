using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Models.Enums;
using System;

namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Период OLAP (день/неделя/месяц/произвольный)
    /// </summary>
    public class OlapPeriod : BaseEntity
    {
       
        /// <summary>
        /// Тип периода 
        /// </summary>
        public OlapPeriodType PeriodType { get; private set; }

        /// <summary>
        /// Период
        /// </summary>
        public DateTimeRange RangeUTC { get; private set; }

        /// <summary>
        /// Дата создания периода
        /// </summary>
        public DateTime DateOfCreationUTC { get; private set; }

        /// <summary>
        /// The range is taken as UTC, and the creation date is stored as DateOfCreationUTC
        /// unconverted.
        /// </summary>
        public OlapPeriod(int id, DateTimeRange rangeUTC, OlapPeriodType type , DateTime dateOfCreation) : base(id)
        {
            PeriodType = type;
            RangeUTC = rangeUTC;
            DateOfCreationUTC = dateOfCreation;

        }
    }
}
