using Lormenex.Mobile.Models.Enums;
using System;

namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Модель статистики по оповещениям
    /// </summary>
    public class NotificationStatisticsEntity
    {
        /// <summary>
        /// Идентификатор события
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Дата
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Тип события
        /// </summary>
        public NotificatonType Type { get; set; }

        /// <summary>
        /// Новые
        /// </summary>
        public int New { get; set; }

        /// <summary>
        /// Прочитанные
        /// </summary>
        public int Read { get; set; }

        /// <summary>
        /// В архиве
        /// </summary>
        public int Archived { get; set; }
    }
}
