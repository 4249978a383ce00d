namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Describes a notification event with a text id and a severity level.
    /// </summary>
    public class NotificationEvent
    {
        /// <summary>
        /// Идентификатор события
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Название
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Название переведенное 
        /// </summary>
        public string? Localization { get; set; }
        /// <summary>
        /// Сообщение
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// Уровень 
        /// </summary>
        public int Level { get; set; }
    }
}
