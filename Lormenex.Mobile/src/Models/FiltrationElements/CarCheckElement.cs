/*
 * Wraps a Car with a bindable check flag for filter lists and forwards every check change to
 * OnChecked subscribers.
 */
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;

namespace Lormenex.Mobile.Models.FiltrationElements
{
    public class CarCheckElement : Bindable
    {
        public Car Car { get; private set; }

        public bool IsChecked
        {
            get => Get<bool>();
            set
            {
                Set(value);
                // Fires on every assignment, even when the value is unchanged.
                OnChecked?.Invoke(Car, value);
            }
        }

        public event System.Action<Car, bool> OnChecked;

        public string LicensePlate => Car.LicensePlate;

        public CarCheckElement(Car car, bool isChecked)
        {
            Car = car;
            // Runs before anyone can subscribe, so the initial value never raises OnChecked.
            IsChecked = isChecked;
        }
    }
}
