/*
 * Shows one car's last known position as a single map pin and keeps it up to date. Navigation
 * supplies the car, its initial state and a sensor repository. LoadDataAsync then centres the
 * camera, builds the pin, and registers UpdateCarStateCommandMethod as a background task that
 * re-reads the state through CarCurrentStateRepository and rebuilds the pin. Tapping the pin opens
 * a popup fed with the same car and state. Map-type choices are stored in
 * RuntimeParametersManager, so later visits restore them.
 */
using CommunityToolkit.Mvvm.Input;
using Lormenex.Mobile.Core.Map;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Additional;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Views.PopupViews;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Maui.GoogleMaps;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Lormenex.Mobile.ViewModels
{
    public class CarMapCurrentPositionViewModel : BasePageViewModel
    {
        /// <summary>
        /// Zoom level given to CameraUpdateFactory when the camera is first centred on the car.
        /// </summary>
        const int ZOOM = 10;
        public ObservableCollection<CurrentLocation> Locations
        {
            get => Get<ObservableCollection<CurrentLocation>>();
            set => Set(value);
        }

        public string CarLicencePlate
        {
            get => Get<string>();
            set => Set(value);
        }

        public Pin SelectedPinField
        {
            get => Get<Pin>();
            set => Set(value);
        }
        public CameraUpdate RegionField
        {
            get => Get<CameraUpdate>();
            set => Set(value);
        }
        public MapType MapTypeField
        {
            // Street is returned until another map type has been set.
            get => Get(MapType.Street);
            set => Set(value);
        }

        private CarCurrentState? _currentState;
        private Car? _car;
        private CarSensorRepository? _sensorRepository;
        private CarCurrentStateRepository? _carCurrentStateRepository;

        /// <summary>
        /// Each read of these properties calls MakeAsyncCommand again.
        /// </summary>
        public ICommand PinClickCommand => MakeAsyncCommand<object>(PinClickCommandMethod);
        public ICommand MapTypeChangedCommand => MakeAsyncCommand<MapType>(MapTypeChangedCommandMethod<MapType>);
        public ICommand UpdateCarStateCommand => MakeAsyncCommand(UpdateCarStateCommandMethod);


        public CarMapCurrentPositionViewModel() : base()
        {
            Locations = new();
            _carCurrentStateRepository = new CarCurrentStateRepository(false);
        }
        public override void OnSetNavigationParams()
        {
            // The keys must match those used by the navigating page; _car is dereferenced right
            // below, so a "Car" parameter is required.
            _currentState = GetParameter<CarCurrentState>("CarCurrentState");
            _car = GetParameter<Car>("Car");
            _sensorRepository = GetParameter<CarSensorRepository>("CarSensorRepository");

            CarLicencePlate = _car.LicensePlate;

            base.OnSetNavigationParams();
        }

        public override Task OnPageAppearing()
        {
            // Restores the value saved by MapTypeChangedCommandMethod under the same
            // nameof(MapType) key.
            var mapType = RuntimeParametersManager.GetValue<MapType>(nameof(MapType));
            MapTypeField = mapType;
            return base.OnPageAppearing();
        }

        protected override async Task LoadDataAsync()
        {
            await base.LoadDataAsync();
            // The background task replaces _currentState and then redraws the pin.
            RegisterBackgroundTask(30, UpdateCarStateCommandMethod);
            CreateStartRegion();
            CreateObjectsPositionMarkers();
        }

        private void CreateStartRegion()
        {
            // The camera moves only when both coordinates exist; otherwise RegionField keeps its
            // previous value.
            if (_currentState.Lat.HasValue && _currentState.Lon.HasValue)
            {
                RegionField = CameraUpdateFactory.NewPositionZoom(new Position(_currentState.Lat.Value, _currentState.Lon.Value), ZOOM);
            }
        }

        public async Task PinClickCommandMethod(object? selectedPin)
        {
            if (selectedPin != null)
            {
                SelectedPinField = null;

                // The popup receives the car, an overlay built from the current state's
                // coordinates, velocity, ignition flag and last connection time together with the
                // state itself, and the sensor repository; the info button is turned off.
                await DialogTraits.OpenPopup<StandartMapPinCarInfoView>(this, new Dictionary<string, object>
                {
                    { "Car", _car },
                    { "CarCurrentInfoMapOverlay", new CarCurrentInfoMapOverlay(_car.Id, _currentState.Coordinates, _currentState.Velocity, _currentState.IsIgnitionOn, _currentState.LattestConnectionTime, _currentState) },
                    { "CarSensorRepository", _sensorRepository },
                    { "InfoButtonVisible", false },
                });
            }
        }

        private void CreateObjectsPositionMarkers()
        {
            if (_currentState == null)
                return;

            CurrentLocation carPin = null;
            if (_currentState.Lat != null && _currentState.Lon != null)
            {
                // The link counts as lost when the seconds since the last connection exceed
                // ConfigurationManager.CarLostConnetionTime: 400 seconds against a limit of 300
                // leaves 100, so isLostLink is true. A missing time gives false.
                var isLostLink = _currentState.TimeFromLastConnection.HasValue ? _currentState.TimeFromLastConnection.Value.TotalSeconds - ConfigurationManager.CarLostConnetionTime > 0 : false;
                carPin = new CurrentLocation()
                {
                    Position = new Position(_currentState.Lat.Value, _currentState.Lon.Value),
                    Icon = PintypeHelper.GetPinImageType(isLostLink, _car.LicensePlate, _currentState.IsVelocity, _currentState.Direction.HasValue ? _currentState.Direction.Value : 0),
                    Name = _car.LicensePlate
                };
            }

            // Runs on the main thread because this method is also reached from the background
            // refresh, and Locations is bound to the map.
            InvokeInMainThread(() =>
            {
                Locations.Clear();
                Locations.Add(carPin);
                // Raises a change for the Locations property on top of the collection's own add
                // and clear notifications.
                OnPropertyChanged(nameof(Locations));
            });
        }

        private Task MapTypeChangedCommandMethod<T>(MapType value)
        {
            // The choice is saved only while the page is appeared; changes arriving before that
            // are not stored.
            if (IsAppeared)
                RuntimeParametersManager.SetValue(nameof(MapType), value);

            return Task.FromResult(0);
        }

        private async Task UpdateCarStateCommandMethod() 
        { 
            // The lambda parameter named CancellationToken is the token that DownloadData
            // supplies.
            await DownloadData(async (CancellationToken) => 
            {
                _currentState = await _carCurrentStateRepository.GetCarCurrentState(_car.Id, CancellationToken);
            }, false, true);

            // Runs after DownloadData returns and redraws from _currentState, which still holds
            // the earlier state if the lambda did not assign it.
            CreateObjectsPositionMarkers();
        }


        protected override void StateChanged(Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums.StateOfView state) { }
    }
}
