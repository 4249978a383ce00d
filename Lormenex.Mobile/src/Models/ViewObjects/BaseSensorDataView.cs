/*
 * Bindable base for sensor view objects that holds a callback and lets the owner notify
 * subscribers through DataChanged.
 */
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using System;

namespace Lormenex.Mobile.Models.ViewObjects
{
    public class BaseSensorDataView : Bindable
    {
        public event EventHandler DataChanged;

        public Action<Object> Action { get; set; }

        public BaseSensorDataView(Action<dynamic> action)
        {
            Action = action;
        }

        public void RaiseDataChanged()
        {
            this.DataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Drops every handler at once, so subscribers need not unsubscribe one by one.
        /// </summary>
        public void ResetSubscription() => this.DataChanged = null;
    }
}
