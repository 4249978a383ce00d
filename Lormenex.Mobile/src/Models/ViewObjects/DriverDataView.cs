/*
 * Sensor card holding a driver's name; the action is passed unchanged to BaseSensorDataView.
 */
using Lormenex.Mobile.Localization;
using System;

namespace Lormenex.Mobile.Models.ViewObjects
{
    public class DriverDataView : BaseSensorDataView
    {
        public string DriverName { get; set; }

        public DriverDataView(string driverName, Action<object> action) : base(action)
        {
            DriverName = driverName;
        }
    }
}
