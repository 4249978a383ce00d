using System;

namespace Lormenex.Mobile.Models.Common
{
    /// <summary>
    /// Информация о событиях
    /// </summary>
    public class AdvancedEventModel 
    {
        /// <summary>
        /// Название
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Дата начала
        /// </summary>
        public DateTime Starting { get; set; }
    }
}
