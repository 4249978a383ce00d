/*
 * General sensor card with a title, value text, icon and color. All four are plain properties set
 * once in the constructor, and the action goes to BaseSensorDataView.
 */
using Microsoft.Maui.Graphics;

namespace Lormenex.Mobile.Models.ViewObjects
{
    public class GenericSensorDataView : BaseSensorDataView
    {
        public string Title { get; set; }

        public string Value { get; set; }

        public string Icon { get; set; }

        public Color SensorColor { get; set; }

        public GenericSensorDataView(string title, string value, string icon, Color sensorColor, System.Action<object> action) : base(action)
        {
            Title = title;
            Value = value;
            Icon = icon;
            SensorColor = sensorColor;
        }
    }
}
