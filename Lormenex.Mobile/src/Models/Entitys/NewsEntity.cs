using Lormenex.Mobile.Models.Enums;
using System;

namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Новость
    /// </summary>
    public class NewsEntity : BaseEntity
    {
        /// <summary>
        /// Only the id is set; the other properties are filled in afterwards.
        /// </summary>
        public NewsEntity(int id) : base(id)
        {
        }

        /// <summary>
        /// Заголовок
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Сообщение 
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Статус
        /// </summary>
        public NewsStatus Status { get; set; }

        /// <summary>
        /// До какой даты отображается
        /// </summary>
        public DateTime TillDate { get; set; }

        /// <summary>
        /// Уровень оповещения
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Нельзя ли закрыть
        /// </summary>
        public bool Unclosable { get; set; }
    }
}
