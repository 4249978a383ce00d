/*
 * Sensor card with a title and an icon, both plain properties; the action goes to
 * BaseSensorDataView.
 */
using Lormenex.Mobile.Localization;
using System;

namespace Lormenex.Mobile.Models.ViewObjects
{
    public class UtilityDataView : BaseSensorDataView
    {
        public string Title { get; set; }

        public string Icon { get; set; }

        public UtilityDataView(string title, string icon, Action<object> action) : base(action)
        {
            Title = title;
            Icon = icon;
        }
    }
}
