using Lormenex.Mobile.Models.Enums;
using System;

namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// The data that goes with one action on a notification; each field is nullable and is used
    /// according to the action type.
    /// </summary>
    public class NotificationAction
    {
        /// <summary>
        /// Тип действия
        /// </summary>
        public NotificationActionType ActionType { get; set; }
        
        /// <summary>
        /// Id машины
        /// </summary>
        public int? CarId { get; set; }

        /// <summary>
        /// Id водителя 
        /// </summary>
        public int? DriverId { get; set; }

        /// <summary>
        /// Координаты
        /// </summary>
        public GpsCoordinates? Coordinates { get; set; }

        /// <summary>
        /// Содержимое события
        /// </summary>
        public string? TextContent { get; set; }

        /// <summary>
        /// От
        /// </summary>
        public DateTime? From { get;  set; }

        /// <summary>
        /// До
        /// </summary>
        public DateTime? To { get;  set; }

    }
}
