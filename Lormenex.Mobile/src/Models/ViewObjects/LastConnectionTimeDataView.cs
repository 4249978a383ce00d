/*
 * Sensor card for the last connection time and its color. Both are stored through the inherited
 * Get/Set rather than as plain auto-properties, and a null time is allowed.
 */
using Microsoft.Maui.Graphics;
using System;

namespace Lormenex.Mobile.Models.ViewObjects
{
    public class LastConnectionTimeDataView : BaseSensorDataView
    {
        public DateTime? LastConnectionTime 
        {
            get => Get<DateTime?>();
            set => Set(value);
        }

        public Color Color
        {
            get => Get<Color>();
            set => Set(value);
        }

        public LastConnectionTimeDataView(DateTime? lastConnectionTime, Color color, Action<object> action) : base(action)
        {
            LastConnectionTime = lastConnectionTime;
            Color = color;
        }
    }
}
