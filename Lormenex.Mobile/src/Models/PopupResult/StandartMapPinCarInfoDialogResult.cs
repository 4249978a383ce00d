/*
 * Returns the Car picked in the map pin info dialog, storing the reference as passed.
 */
using Lormenex.Mobile.Models.Entitys;

namespace Lormenex.Mobile.Models.PopupResult
{
    public class StandartMapPinCarInfoDialogResult
    {
        public Car SelectedCar { get; private set; }

        public StandartMapPinCarInfoDialogResult(Car selectedCar)
        {
            SelectedCar = selectedCar;
        }
    }
}
