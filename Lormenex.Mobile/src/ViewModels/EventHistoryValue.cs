/*
 * Holds one history row as settable properties: a number, date, value text, name, duration and two
 * colors, with a read-only formatted duration.
 */
using System;
using Microsoft.Maui.Graphics;
using Lormenex.Mobile.Additional.Extentions;

namespace Lormenex.Mobile.ViewModels
{
    public class EventHistoryValue
    {
        public int Number { get; set; }
        public DateTime EventDate { get; set; }
        public string Value { get; set; }
        public string Name { get; set; }
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Computed on every read from Duration through the ToReportDurationString extension, so it
        /// follows later changes to Duration and has no setter.
        /// </summary>
        public string DurationString
        {
            get =>  Duration.ToReportDurationString();
        }

        public Color Color { get; set; }
        public Color TextColor { get; set; }
    }
}
