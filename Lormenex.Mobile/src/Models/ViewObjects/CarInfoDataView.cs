/*
 * Sensor view object that carries a car's model text and icon along with the callback passed to
 * the base.
 */
using System;

namespace Lormenex.Mobile.Models.ViewObjects;

public class CarInfoDataView : BaseSensorDataView
{
    public string CarModel { get; set; }
    public String Icon { get; set; }

    public CarInfoDataView(string carModel, string icon, Action<dynamic> action) : base(action)
    {
        CarModel = carModel;
        Icon = icon;
    }


}
