namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// The Status and Level read here drive Notification.Status and Notification.Type.
    /// </summary>
    public class NotificationEventType
    {
        /// <summary>
        /// Идентификатор сонфигураци
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Текущий статус
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Уровень
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Тип события из (EventStatus)
        /// </summary>
        public string EventType { get; set; }
    }
}
