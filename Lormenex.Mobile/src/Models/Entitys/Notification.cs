/*
 * Notification shown on the phone. Status, Type and Color are not stored; they are computed on
 * each read from the EventType object. Status maps the status text to an enum, Type maps the
 * numeric level to a severity band, and Color looks up a resource for that band. Reading these
 * three needs EventType to be set first, and Color also needs a running MAUI application whose
 * resources hold the three colour keys. Actions starts as an empty list.
 */
using Lormenex.Mobile.Models.Enums;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;

namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Оповещение
    /// </summary>
    public class Notification
    {
        /// <summary>
        /// Id
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Заголовок
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Сообщение
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Комментарий
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Дата оповещения
        /// </summary>
        public DateTime RecordDate { get; set; }

        /// <summary>
        /// Статус на основе этого рассчитывается отображение в смартфоне
        /// </summary>
        public NotificationStatus Status { get { return GetStatus(EventType.Status); } }

        /// <summary>
        /// Тип оповещения
        /// </summary>
        public NotificatonType Type { get { return GetNotifType(EventType.Level); } }

        /// <summary>
        /// Цвет на основе типа отображаемого оповещения
        /// </summary>
        public Color Color { get => GetColorByType(Type); }

        /// <summary>
        /// Координаты
        /// </summary>
        public GpsCoordinates? Coordinates { get; set; } 

        /// <summary>
        /// Тип события
        /// </summary>
        public NotificationEventType EventType { get; set; }



        /// <summary>
        /// Получить тип оповещения 
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        private NotificatonType GetNotifType(int level)
        {
            // Three bands: below 4 is Info, 4 to 6 inclusive is Warning, and everything above is
            // Emergency, e.g. level 5 gives Warning and 7 gives Emergency.
            if(level < 4 )
            {
                return NotificatonType.Info;
            }
            else if(level >= 4 && level <= 6)
            {
                return NotificatonType.Warning;
            }
            else
            {
                return NotificatonType.Emergency;
            }
        }


        /// <summary>
        /// Получить статус
        /// </summary>
        /// <param name="statusName"></param>
        /// <returns></returns>
        private NotificationStatus GetStatus(string statusName)
        {
            // Ordinal, case-sensitive match on exact text, so "New" or "read " falls through to
            // None.
            if(statusName.Equals("new"))
            {
                return NotificationStatus.New;
            }
            else if (statusName.Equals("read")) 
            {
                return NotificationStatus.Read;
            }
            else if(statusName.Equals("archived")) 
            {
                return NotificationStatus.Archive;
            }
            return NotificationStatus.None;
        }

        /// <summary>
        /// Every value other than Info and Warning takes the high-severity resource, which matches
        /// the three bands of GetNotifType.
        /// </summary>
        private Color GetColorByType(NotificatonType type)
        {
            if (type == NotificatonType.Info)
            {
                // The resource value is cast straight to Color, so the key must exist and must
                // hold a Color.
                Application.Current.Resources.TryGetValue("NotificationStatusLow" , out var value);
                return (Color)value;
            }
            else if(type == NotificatonType.Warning)
            {
                Application.Current.Resources.TryGetValue("NotificationStatusMedium", out var value);
                return (Color)value;
            }
            else
            {
                Application.Current.Resources.TryGetValue("NotificationStatusHigh", out var value);
                return (Color)value;
            }
        }

        /// <summary>
        /// Возможные действия при оповещения
        /// </summary>
        public List<NotificationAction> Actions { get; set; }

        /// <summary>
        /// Creates an empty list so callers can add actions without a null check.
        /// </summary>
        public Notification()
        {
            Actions = new List<NotificationAction>();
        }

        public override string ToString()
        {
            return Title;
        }
    }
}
