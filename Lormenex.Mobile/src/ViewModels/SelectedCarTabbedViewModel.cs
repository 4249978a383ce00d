/*
 * Drives the header of a selected car's tabbed page: the plate text and a favourite toggle.
 * Navigation parameters supply the initial favourite flag and the car. LoadDataAsync then sets the
 * icon and the plate. A click flips IsFavorite, updates the icon, saves the new value through
 * FavouriteCarManager and shows a toast only when the save reports success. Dispose removes the
 * stored parameters of the tab view models and of this one from ParametersService.
 */
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Dialogs;

namespace Lormenex.Mobile.ViewModels
{
    /// <summary>
    /// Модель представления для информации об автомобиле
    /// </summary>
    public class SelectedCarTabbedViewModel : BasePageViewModel
    {
        /// <summary>
        /// Выбранный автомобиль
        /// </summary>
        private Car? _car = null;

        // Content
        /// <summary>
        /// Автомобиль в избранном
        /// </summary>
        public bool IsFavorite
        {
            // Changing this value does not change the icon by itself; FavoriteIconField follows it
            // only when SetFavouriteIcon runs.
            get => Get<bool>(false, nameof(IsFavorite));
            set => Set(value, nameof(IsFavorite));
        }
        /// <summary>
        /// Показываемый значёк
        /// зависит от состояния IsFavorite
        /// </summary>
        public string FavoriteIconField
        {
            get => Get<string>(null, nameof(FavoriteIconField));
            set => Set(value, nameof(FavoriteIconField));
        }
        /// <summary>
        /// Гос. номер автомобиля
        /// </summary>
        public string CarLicencePlate
        {
            get => Get<string>(null, nameof(CarLicencePlate));
            set => Set(value, nameof(CarLicencePlate));
        }

        /// <summary>
        /// Нажат значок "в избранном"
        /// </summary>
        public ICommand FavouriteIconClickCommand => MakeAsyncCommand(FavouriteIconClickCommandMethod);


        /// <summary>
        /// The icon stays unset here and is first assigned in LoadDataAsync.
        /// </summary>
        public SelectedCarTabbedViewModel()
        {
            IsFavorite = false;// Закрасить серым цветом
        }

        /// <summary>
        /// Значёк в избранном изменён
        /// </summary>
        /// <returns></returns>
        private async Task FavouriteIconClickCommandMethod()
        { 
            // Order matters: the flag flips first so that the icon and the saved value both use
            // the new state; if saving returns false, the flipped flag and icon stay as they are
            // and no toast is shown.
            IsFavorite = !IsFavorite;
            SetFavouriteIcon();
            await OnFavouriteChanged();
         }

        /// <summary>
        /// Показ значка зависит от состояния избранножти
        /// </summary>
        private void SetFavouriteIcon()
        {
            if (IsFavorite)
            {
                FavoriteIconField = ImageConstants.FAVOURITE_ON;
            }
            else
            {
                FavoriteIconField = ImageConstants.FAVOURITE_OFF;
            }
        }

        /// <summary>
        /// Приём параметов для модели представления
        /// </summary>
        public override void OnSetNavigationParams()
        {
            // Reads the "favourite" and "Car" keys before calling the base handler.
            IsFavorite = GetParameter<bool>("favourite");
            _car = GetParameter<Car>("Car");

            base.OnSetNavigationParams();
        }

        /// <summary>
        /// Обработка при переключении значка
        /// </summary>
        /// <returns></returns>
        private async Task OnFavouriteChanged()
        {
            // Without a car nothing is saved, though the flag and icon have already been toggled
            // by the caller.
            if (_car!=null)
            {
                if (await FavouriteCarManager.SetValue(_car.Id,IsFavorite))
                {
                    if (IsFavorite)
                    {
                        DialogTraits.ShowToast(this, Dictionary["favourite_cars_on"], true);
                    }
                    else
                    {
                        DialogTraits.ShowToast(this, Dictionary["favourite_cars_off"], true);
                    }
                }
            }
        }

        /// <summary>
        /// Сброс автомобиля при выходе со страницы
        /// </summary>
        public override void Dispose()
        {
            // Clears the parameters stored under each tab view model's type and this view model's
            // own type before the base disposal.
            ParametersService.Remove(typeof(SelectedCarInfoTabViewModel));
            ParametersService.Remove(typeof(SelectedCarTrackTabViewModel));
            ParametersService.Remove(typeof(SelectedCarDashboardsTabViewModel));
            ParametersService.Remove(typeof(SelectedCarTimelineViewModel));
            ParametersService.Remove(typeof(SelectedCarEventHistoryViewModel));
            ParametersService.Remove(typeof(SelectedCarTabbedViewModel));
            base.Dispose();
        }

        /// <summary>
        /// Runs after the base load, so the icon reflects the IsFavorite value received from
        /// navigation; a missing car shows the fixed "Unknown object" text.
        /// </summary>
        protected override async Task LoadDataAsync()
        {
            await base.LoadDataAsync();

            SetFavouriteIcon();
            if (_car!=null)
            {
                CarLicencePlate = _car.LicensePlate;
            }
            else
            {
                CarLicencePlate = "Unknown object";
            }
        }

        /// <summary>
        /// Only forwards to the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void StateChanged(StateOfView state)
        {
        }
    }
}
