/*
 * Holds how one event type is presented: its description text and background color string.
 */
using Lormenex.Mobile.Models.Entitys;
using System;

namespace Lormenex.Mobile.Models
{
    public class EventTypeDescryption
    {
        public EventType Type { get; set; }
        public string Description { get; set; }
        public string BackgroundColor { get; set; }
    }
}
