namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Статистика не прочитанных оповещений
    /// </summary>
    public class NotificationUnreadStatistics
    {
        /// <summary>
        /// Информационные оповещения
        /// </summary>
        public int Info { get; set; }

        /// <summary>
        /// Предупреждения
        /// </summary>
        public int Warning { get; set; }

        /// <summary>
        /// Критические
        /// </summary>
        public int Emergency { get; set; }

        /// <summary>
        /// Валидны ли данные (для источника ответов)
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// IsValid marks whether the counts came from a real response; the counts themselves are
        /// not checked.
        /// </summary>
        public NotificationUnreadStatistics(int info , int warn , int emergency , bool isValid)
        {
            Info = info;
            Warning = warn;
            Emergency = emergency;
            IsValid = isValid;
        }
    }
}
