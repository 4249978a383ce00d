/*
 * Sensor card that carries only a title; the action goes to BaseSensorDataView.
 */
using System;

namespace Lormenex.Mobile.Models.ViewObjects
{
    public class NoDataDataView : BaseSensorDataView
    {
        public string Title { get; set; }
        
        public NoDataDataView(string title, Action<object> action) : base(action)
        {
            Title = title;
        }
    }
}
