/*
 * Sensor card holding a phone number string; the action is handed to BaseSensorDataView.
 */
using Lormenex.Mobile.Localization;
using System;

namespace Lormenex.Mobile.Models.ViewObjects
{
    public class PhoneDataView : BaseSensorDataView
    {
        public string Phone { get; set; }

        public PhoneDataView(string phone, Action<object> action) : base(action)
        {
            Phone = phone;
        }
    }
}
