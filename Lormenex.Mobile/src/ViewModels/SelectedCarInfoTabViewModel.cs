/*
 * Builds and refreshes the details tab for one car received as the "Car" navigation parameter. On
 * first load CreateObjectInfos initialises the repositories, fetches the car's current state and
 * driver history, and fills three groups (object data, drivers, utilities) with row views stored
 * per group key in _contentViews, then expands the first group. Rows that must change later are
 * also cached in _contentValues, so a refresh (pull-to-refresh, or the app resuming while the page
 * is shown) updates those existing views in place and raises DataChanged instead of adding rows.
 * Header taps keep at most one group expanded, and expanding copies that group's stored rows into
 * it.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.Enums;
using Lormenex.Mobile.Models.PopupResult;
using Lormenex.Mobile.Models.ViewObjects;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.ViewModels.GroupViewModels;
using Lormenex.Mobile.Views;
using Lormenex.Mobile.Views.PopupViews;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices.Sensors;
using SyroNex.VirtualizeListView;
using System.Collections.Concurrent;
using System.Windows.Input;
using Map = Microsoft.Maui.ApplicationModel.Map;

namespace Lormenex.Mobile.ViewModels
{
    public class SelectedCarInfoTabViewModel : BasePageViewModel
    {
        /// <summary>
        /// Set from navigation parameters in OnSetNavigationParams, which must run before loading
        /// because almost every method here reads _car.Id.
        /// </summary>
        private Car? _car;

        private CarCurrentStateRepository _carCurrentStateRepository;
        private DriverRepository _driverRepository;
        private CarDriverHistoryRepository _carDriverHistoryRepository;
        private CarSensorRepository _carSensorRepository;
        private PhoneNumberRepository _phoneRepository;
        private GeocodingRepository _geocodingRepository;


        /// <summary>
        /// Cache of rows that are updated in place rather than re-added, keyed either by a view
        /// type name (location, last connection time) or by "sensor_{id}" from
        /// CreateSensorDataValue. It is written from the loading task and from main-thread
        /// callbacks such as the ones in SetAllSensorsValue.
        /// </summary>
        private ConcurrentDictionary<string, BaseSensorDataView> _contentValues;
        /// <summary>
        /// Ordered row list for each group, keyed by the GroupKey values 1, 2 and 3 set in the
        /// constructor. The order in which the Print methods append rows is the order they appear
        /// in when the group expands.
        /// </summary>
        private Dictionary<int, List<BaseSensorDataView>> _contentViews;

        public ObservableRangeCollection<CarInfoGroupViewModel> ValuesListField
        {
            get => Get<ObservableRangeCollection<CarInfoGroupViewModel>>(null);
            set => Set(value);
        }

        public bool IsRefreshingField
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Pull-to-refresh entry point. It re-fetches the current state and updates the cached
        /// rows, leaving the group structure unchanged.
        /// </summary>
        public ICommand RefreshCommand => MakeAsyncCommand(RefreshCommandMethod);
        /// <summary>
        /// Receives the tapped group header. See CarInfoGroupHeaderTapCommandMethod for how a
        /// single open group is kept.
        /// </summary>
        public ICommand CarInfoGroupHeaderTapCommand => MakeCommand<CarInfoGroupViewModel>(CarInfoGroupHeaderTapCommandMethod);

        private CarInfoGroupViewModel _objectInfo;
        private CarInfoGroupViewModel _driverInfo;
        private CarInfoGroupViewModel _utilitisInfo;

        /// <summary>
        /// The group whose rows are currently shown. Null when every group is collapsed, which
        /// CollapseGroup treats as a no-op.
        /// </summary>
        private CarInfoGroupViewModel? _currentExpandedGroup;

        public SelectedCarInfoTabViewModel()
        {
            _car = null;
            _currentExpandedGroup = null;

            // The current-state repository uses caching, which is why UdateObjectsData resets the
            // cache before each refresh.
            _carCurrentStateRepository = new(useCache: true);
            _driverRepository = new();
            _carDriverHistoryRepository = new();
            _carSensorRepository = new();
            _phoneRepository = new();


            ValuesListField = new();


            _geocodingRepository = new(ConfigurationManager.MaxThreadCount, ConfigurationManager.MaxGeocodingPointPerTime);

            _objectInfo = new(1, LocalizedStrings["info_by_object"], 0, new List<BaseSensorDataView>());
            _driverInfo = new(2, LocalizedStrings["info_by_drivers"], 0, new List<BaseSensorDataView>());
            _utilitisInfo = new(3, LocalizedStrings["info_by_utilitis"], 0, new List<BaseSensorDataView>());

            // Every GroupKey needs an entry here up front, because the Print methods and
            // ExpandGroup index this dictionary directly and would throw KeyNotFoundException on a
            // missing key.
            _contentViews = new()
            {
                { _objectInfo.GroupKey, new() },
                { _driverInfo.GroupKey, new() },
                { _utilitisInfo.GroupKey, new() },
            };

            _contentValues = new();
        }

        public override void OnSetNavigationParams()
        {
            _car = GetParameter<Car>("Car");
            base.OnSetNavigationParams();
        }

        protected override async Task LoadDataAsync()
        {
            await base.LoadDataAsync();
            // CreateObjectInfos runs through DownloadData, which passes it the cancellation token
            // it receives.
            await DownloadData(CreateObjectInfos, true, true);
        }

        public override Task OnPageAppearing()
        {
            // Subscribes only while the page is visible, so a resume refreshes this tab only when
            // it is on screen. The matching unsubscribe in OnPageDisappearing stops the static
            // event from calling a hidden page.
            CoreEventManager.ResumeEvent += CoreEventManagerResumeEvent;
            return base.OnPageAppearing();
        }

        public override Task OnPageDisappearing()
        {
            CoreEventManager.ResumeEvent -= CoreEventManagerResumeEvent;
            return base.OnPageDisappearing();
        }

        /// <summary>
        /// This is async void because it is an event handler, so the caller cannot observe an
        /// exception from the refresh.
        /// </summary>
        private async void CoreEventManagerResumeEvent(object? sender, EventArgs e)
        {
            await UdateObjectsData();
        }

        private async Task UdateObjectsData()
        {
            // The cache is reset before the fetch so that the refresh does not reuse the state
            // that was cached at load.
            _carCurrentStateRepository.ResetCache();
            var currentState = await _carCurrentStateRepository.GetCarCurrentState(_car.Id, CancellationToken);
            await UpdateData(currentState);
        }

        /// <summary>
        /// Steps run in this order because the later ones depend on the earlier ones. Sensors are
        /// registered with the state repository before the state is fetched. Phone numbers are
        /// downloaded before the phone repository is initialised. Every row list is filled before
        /// the groups are published to the UI.
        /// </summary>
        private async Task CreateObjectInfos(CancellationToken cts)
        {
            _driverRepository.Init();
            _carDriverHistoryRepository.Init();

            _carSensorRepository.Init();
            // ToDictionary throws on duplicate sensor Ids. The map lets the state repository
            // resolve sensors by Id.
            _carCurrentStateRepository.IncludeCarSensors(_carSensorRepository.ToDictionary(key => key.Id, val => val));

            var currentState = await _carCurrentStateRepository.GetCarCurrentState(_car.Id, cts);
            var carDriverHistoryRecords = _carDriverHistoryRepository.Where(val => val.CarId == _car.Id).ToList();

            var driverIds = carDriverHistoryRecords.Where(val => val.CarId == _car.Id)
                .Select(val => val.DriverId);

            // driverIds is a lazy query over the history list. It is enumerated when Download
            // consumes it, and again in PrintDriverData.
            await PhoneNumberRepository.Download(driverIds, cts);
            _phoneRepository.Init();

            // If the car has no current state, the object group stays empty and shows the no-data
            // placeholder on expand. The driver and utility groups are still built.
            await PrintCarSensorIndormation(currentState);
            PrintDriverData(carDriverHistoryRecords);
            PrintUtilites();

            // The groups are added to the bound collection only on the main thread, and only after
            // all their rows exist, so the first group expands with its full content.
            InvokeInMainThread(() =>
            {
                ValuesListField.AddRange(new[] { _objectInfo, _driverInfo, _utilitisInfo });
                ExpandGroup(ValuesListField[0]);
            });
        }

        private void PrintDriverData(List<CarDriverHistoryRecord> carDriverHistoryRecords)
        {
            var driverIds = carDriverHistoryRecords.Where(val => val.CarId == _car.Id)
                .Select(val => val.DriverId);
            // Selects the drivers that appear in this car's history. Drivers not in the driver
            // repository are silently skipped.
            var drivers = _driverRepository.Where(val => driverIds.Contains(val.Id)).ToList();
            PrintDrivers(drivers);
        }

        private async Task PrintCarSensorIndormation(CarCurrentState currentState)
        {
            if (currentState == null)
                return;

            // These calls fix the row order of the object group: car, location, last connection,
            // ignition, mileage, VIN, fuel, velocity, battery, then all remaining sensors. Rows
            // whose data is missing are left out.
            PrintCarInfo(_car);
            await PrintLocationInfo(currentState);
            PrintLastConnectionTimeInfo(currentState);
            PrintIgnitionInfo(currentState);
            PrintMileageInfo(currentState);
            PrintVINInfo();
            PrintFuelInfo(currentState);
            PrintVelocityInfo(currentState);
            PrintBateryInfo(currentState);

            SetAllSensorsValue(currentState);
        }

        /// <summary>
        /// Adds or updates a generic row for every sensor left after GetFiltratedSensors, so rows
        /// that have their own Print method are not shown twice.
        /// </summary>
        private void SetAllSensorsValue(CarCurrentState currentState)
        {
            var filtrated = GetFiltratedSensors(currentState);

            var sensors = _carSensorRepository.Where(val => filtrated.Contains(val.Id)).ToList();
            foreach (var sens in sensors)
            {
                // Each sensor's row is created or updated inside its own main-thread callback. The
                // row is therefore appended to the object group when that callback runs, not
                // during this loop.
                InvokeInMainThread(() =>
                {
                    var icon = string.Empty;
                    // Temperature and fuel-temperature sensors take their icon by destination. All
                    // others take it by sensor type.
                    if (sens.Destination == SensorDestination.TEMPERATURE || sens.Destination == SensorDestination.FUEL_TEMPERATURE)
                        icon = ImageConstants.GetSensorIconByDestination((int)sens.Destination);
                    else
                        icon = ImageConstants.GetSensorIconByType(sens.SensorType);
                    // On the first call the value is passed to the constructor. On later calls the
                    // cached view ignores these arguments, which is why Value is assigned again
                    // below.
                    var value = CreateSensorDataValue<GenericSensorDataView>(sens.Id, sens.Name, currentState.SensorValues[sens.Id].ToString(), icon, Colors.Transparent, CopyToClipboardClick);
                    value.Value = currentState.SensorValues[sens.Id].ToString();
                    value.RaiseDataChanged();
                });
            }
        }

        /// <summary>
        /// Returns the keys of currentState.SensorValues, minus the sensors that are rendered
        /// elsewhere. Example: values for sensors 1, 5 and 7, where 1 is the Id-1 sensor and 7 has
        /// the Fuel destination, yield just [5].
        /// </summary>
        private List<int> GetFiltratedSensors(CarCurrentState currentState)
        {
            List<int> excludedSensors = new();

            var ignitionSensor = _carSensorRepository.FirstOrDefault(val => val.Id == 1);
            var mileageSensors = _carSensorRepository.Where(val => val.Destination == SensorDestination.Odometer).ToList();
            var fuelSensors = _carSensorRepository.Where(val => val.Destination == SensorDestination.Fuel).ToList();
            var batterySensors = _carSensorRepository.FirstOrDefault(val => val.Id == (int)InformationType.ОстаточныйЗарядАккумулятора);

            List<int> exclution = new();
            if (ignitionSensor != null)
                exclution.Add(ignitionSensor.Id);
            if (batterySensors != null)
                exclution.Add(batterySensors.Id);

            if (mileageSensors.Count > 0)
            {
                exclution.AddRange(mileageSensors.Select(val => val.Id));
            }

            if (fuelSensors.Count > 0)
            {
                exclution.AddRange(fuelSensors.Select(val => val.Id));
            }


            // Distinct keeps one entry per key. An empty SensorValues gives an empty list and no
            // generic rows.
            return currentState.SensorValues.Where(val => !exclution.Contains(val.Key)).Select(val => val.Key).Distinct().ToList();
        }

        /// <summary>
        /// Mirrors PrintCarSensorIndormation but leaves out PrintCarInfo and PrintVINInfo. Those
        /// two append rows unconditionally, so calling them again would duplicate rows.
        /// </summary>
        private async Task UpdateData(CarCurrentState currentState)
        {
            if (currentState == null)
                return;

            await PrintLocationInfo(currentState);
            PrintLastConnectionTimeInfo(currentState);
            PrintIgnitionInfo(currentState);
            PrintMileageInfo(currentState);
            PrintFuelInfo(currentState);
            PrintVelocityInfo(currentState);
            PrintBateryInfo(currentState);

            SetAllSensorsValue(currentState);
        }

        private void PrintCarInfo(Car car)
        {
            var carInfoView = CreateDataValue<CarInfoDataView>(car.Model, CarIconRepository.GetCarIcon(car.TypeId), CopyToClipboardClick);
            _contentViews[_objectInfo.GroupKey].Add(carInfoView);
        }

        private async Task PrintLocationInfo(CarCurrentState currentState)
        {
            // Without coordinates there is no location row on first load, and an existing row
            // keeps its last value on refresh.
            if (!currentState.Coordinates.HasValue)
                return;

            // The first call geocodes the coordinates and creates the row. Later calls geocode
            // again and update the cached view's text and coordinates. The colour is set only at
            // creation.
            if (!_contentValues.ContainsKey(nameof(LocationDataView)))
            {
                var location = await _geocodingRepository.GetLocation(currentState.Coordinates!.Value, CancellationToken);

                var locationView = CreateDataValue<LocationDataView>(location, currentState.Coordinates!.Value, CarCurrentStateRepository.GetLocationCurrentStateColor(currentState), LocationViewDirectonClick, LocationViewOpenLocationClick, LocationViewGoToLocationClick, CopyToClipboardClick);

                _contentViews[_objectInfo.GroupKey].Add(locationView);
                _contentValues.TryAdd(nameof(LocationDataView), locationView);
            }
            else
            {
                var locationView = (LocationDataView)_contentValues[nameof(LocationDataView)];
                locationView.Location = await _geocodingRepository.GetLocation(currentState.Coordinates!.Value, CancellationToken);
                locationView.Coordinates = currentState.Coordinates!.Value;
                locationView.RaiseDataChanged();
            }
        }

        /// <summary>
        /// Opens the platform map app at the coordinates, labelled with the geocoded text.
        /// </summary>
        private async void LocationViewOpenLocationClick(string locationStr, GpsCoordinates coordinates)
        {
            var location = new Location(coordinates.Lat, coordinates.Lon);
            var options = new MapLaunchOptions
            {
                Name = locationStr,
            };
            try
            {
                await Map.Default.OpenAsync(location, options);
            }
            catch (Exception ex)
            {
                DialogTraits.ShowToast(this, LocalizedStrings["title_error"]);
            }
        }

        private void LocationViewGoToLocationClick(string location, GpsCoordinates coordinates)
        {
            // Copies the coordinates' string form. The copy is queued on the main thread, and the
            // toast below is shown without waiting for it to finish.
            InvokeInMainThread(async () =>
            {
                await CopyToClipBoard(coordinates.ToString());
            });
            DialogTraits.ShowToast(this, "Скопировано в буфер обмена");
        }

        /// <summary>
        /// Shared copy handler for most rows. A non-string argument becomes null through the as
        /// cast.
        /// </summary>
        private void CopyToClipboardClick(object? data)
        {
            InvokeInMainThread(async () =>
            {
                await CopyToClipBoard(data as string);
            });
            DialogTraits.ShowToast(this, "Скопировано в буфер обмена");
        }

        private void LocationViewDirectonClick()
        {
            InvokeInMainThread(async () =>
            {
                // Gets the current state from the caching repository and pushes the map page with
                // the car, the sensor repository and that state.
                var currentState = await _carCurrentStateRepository.GetCarCurrentState(_car.Id, CancellationToken);
                var vMResult = await this.NavigateTo<CarMapCurrentPositionView>(VMNavigationMode.PushPage, new()
                {
                    { "Car", _car },
                    { "CarSensorRepository", _carSensorRepository },
                    { "CarCurrentState", currentState }
                });
            });
        }

        private void PrintVelocityInfo(CarCurrentState currentState)
        {
            // Example: a velocity of 63.456 is shown as 63.46.
            var value = Math.Round(currentState.Velocity, 2);
            var isIgn = currentState.IsIgnitionOn;

            // Cached under the fixed key 120. When ignition is off, the row shows the localized
            // no-data text instead of the number.
            var vel = CreateSensorDataValue<GenericSensorDataView>(120, AppResources.ResourceManager.GetString("velocity"), value.ToString(), ImageConstants.GetSensorIconByDestination(120), Colors.Transparent, CopyToClipboardClick);
            if (isIgn)
                vel.Value = value.ToString();
            else
                vel.Value = AppResources.ResourceManager.GetString("no_data");
            vel.RaiseDataChanged();
        }

        private void PrintLastConnectionTimeInfo(CarCurrentState currentState)
        {
            if (!_contentValues.ContainsKey(nameof(LastConnectionTimeDataView)))
            {
                // Created once, with the connection time and the state colour. Later calls update
                // both on the cached view.
                var lastConnectionView = CreateDataValue<LastConnectionTimeDataView>(currentState.LattestConnectionTime, CarCurrentStateRepository.GetCarCurrentStateColor(currentState), CopyToClipboardClick);
                _contentValues.TryAdd(nameof(LastConnectionTimeDataView), lastConnectionView);
                _contentViews[_objectInfo.GroupKey].Add(lastConnectionView);
            }
            else
            {
                var lastConnectionView = (LastConnectionTimeDataView)_contentValues[nameof(LastConnectionTimeDataView)];
                lastConnectionView.LastConnectionTime = currentState.LattestConnectionTime;
                lastConnectionView.Color = CarCurrentStateRepository.GetCarCurrentStateColor(currentState);
                lastConnectionView.RaiseDataChanged();
            }
        }

        private void PrintIgnitionInfo(CarCurrentState currentState)
        {
            // Only the sensor with Id 1 is treated as ignition. If it is missing, no ignition row
            // is shown, and GetFiltratedSensors excludes nothing for it.
            var sensor = _carSensorRepository.FirstOrDefault(val => val.Id == 1);
            if (sensor == null)
                return;
            var color = CarCurrentStateRepository.GetCarCurrentStateColor(currentState);
            // The text comes from IsIgnitionOn on the state, not from a sensor value. The row
            // colour follows the overall state colour.
            var text = currentState.IsIgnitionOn ? AppResources.ResourceManager.GetString("on") : AppResources.ResourceManager.GetString("off");
            var ignitionView = CreateSensorDataValue<GenericSensorDataView>(sensor.Id, sensor.Name, text, ImageConstants.GetSensorIconById(1), color, CopyToClipboardClick);
            ignitionView.Value = text;
            ignitionView.SensorColor = color;
            ignitionView.RaiseDataChanged();
        }

        /// <summary>
        /// Cached under 1900, so first load adds the row and UpdateData updates its value.
        /// </summary>
        private void PrintMileageInfo(CarCurrentState currentState)
        {
            // The value comes from currentState.Mileage, not from a sensor, and the row is cached
            // under the Mileage destination value. Odometer sensors are excluded from the generic
            // rows.
            var mileageView = CreateSensorDataValue<GenericSensorDataView>((int)SensorDestination.Mileage, AppResources.ResourceManager.GetString("mileage"), currentState.Mileage.ToString(), ImageConstants.GetSensorIconByDestination((int)SensorDestination.Mileage), Colors.Transparent, CopyToClipboardClick);
            mileageView.Value = currentState.Mileage.ToString();
            mileageView.RaiseDataChanged();
        } 

        private void PrintVINInfo()
        {
            // The VIN row is never cached, so only the first load may call this.
            var vinView = CreateDataValue<GenericSensorDataView>(AppResources.ResourceManager.GetString("vin"), _car.VIN, ImageConstants.GetSensorIconByDestination((int)SensorDestination.VIN), Colors.Transparent, CopyToClipboardClick);
            _contentViews[_objectInfo.GroupKey].Add(vinView);
        }

        private void PrintFuelInfo(CarCurrentState currentState)
        {
            // One row per Fuel-destination sensor, cached by sensor Id. A sensor with no value
            // adds no row on first load and leaves an existing row unchanged on refresh.
            var fuelSensors = _carSensorRepository.Where(val => val.Destination == SensorDestination.Fuel);
            foreach (var sens in fuelSensors)
            {
                var fuelValue = currentState.GetSensorValue(sens.Id);
                if (fuelValue != null)
                {
                    var value = CreateSensorDataValue<GenericSensorDataView>(sens.Id, sens.Name, fuelValue.ToString(), ImageConstants.GetSensorIconByDestination((int)SensorDestination.Fuel), Colors.Transparent, CopyToClipboardClick);
                    value.Value = fuelValue.ToString();
                    value.RaiseDataChanged();
                }
            }
        }

        private void PrintBateryInfo(CarCurrentState currentState)
        {
            // The row appears only when the sensor exists and the state holds a value for it. It
            // is cached under the Batery destination value, not the sensor Id.
            var batterySensors = _carSensorRepository.FirstOrDefault(val => val.Id == (int)InformationType.ОстаточныйЗарядАккумулятора);
            if (batterySensors != null)
            {
                if (currentState.SensorValues.ContainsKey(batterySensors.Id))
                {
                    var sensorValue = currentState.GetSensorValue(batterySensors.Id);
                    var value = CreateSensorDataValue<GenericSensorDataView>((int)SensorDestination.Batery, AppResources.ResourceManager.GetString("batery_sensor"), sensorValue.ToString(), ImageConstants.GetSensorIconByDestination((int)SensorDestination.Batery), Colors.Transparent, CopyToClipboardClick);
                    value.Value = sensorValue.ToString();
                    value.RaiseDataChanged();
                }
            }
        }

        /// <summary>
        /// Each driver's name row is followed by that driver's phone rows in the driver group.
        /// Primary numbers come first, because OrderByDescending on a bool puts true before false.
        /// </summary>
        private void PrintDrivers(IEnumerable<Driver> drivers)
        {
            foreach (var driver in drivers)
            {
                var driverView = CreateDataValue<DriverDataView>(driver.FullName, null);
                _contentViews[_driverInfo.GroupKey].Add(driverView);

                foreach (var phone in _phoneRepository[driver.Id].OrderByDescending(val => val.IsPrimary))
                {
                    PrintPhones(phone);
                }
            }
        }

        private void PrintPhones(PhoneNumber phone)
        {
            // Tapping the row dials the number through PnoneNumberDial.
            var phoneView = CreateDataValue<PhoneDataView>(phone.Phone, PnoneNumberDial);
            _contentViews[_driverInfo.GroupKey].Add(phoneView);
        }

        private void PnoneNumberDial(object? phoneNumber)
        {
            PhoneCall(phoneNumber as string);
        }

        /// <summary>
        /// Both utility rows are static actions whose content does not depend on the car state.
        /// </summary>
        private void PrintUtilites()
        {
            PrintSharedToMap();
            OpenCarReportPage();
        }

        private void PrintSharedToMap()
        {
            var utilityView = CreateDataValue<UtilityDataView>(LocalizedStrings["shared_link"], ImageConstants.SHARED_LINK, SharedMapClick);
            _contentViews[_utilitisInfo.GroupKey].Add(utilityView);
        }

        private void OpenCarReportPage()
        {
            var utilityView = CreateDataValue<UtilityDataView>(LocalizedStrings["car_report_info"], ImageConstants.CAR_REPORT_INFO, CarReportPageClick);
            _contentViews[_utilitisInfo.GroupKey].Add(utilityView);
        }

        private async void CarReportPageClick(object? sender)
        {
            await this.NavigateTo<SelectedCarReportTabView>(VMNavigationMode.PushPage, new()
            {
                { nameof(Car), _car }
            });
        }

        /// <summary>
        /// Opens the share popup for this car. Nothing happens unless the popup returns a valid
        /// result.
        /// </summary>
        private async void SharedMapClick(object? sender)
        {
            var sharedLink = await DialogTraits.OpenPopup<SharedLinkNewPopupView, DialogResult<SharedLinkDialogResult>>(this, new()
            {
                { nameof(Car), _car }
            });

            if (sharedLink.IsValid)
            {
                // The expiry is counted from now in UTC. For example, a SharedTime of two hours
                // gives a link that expires two hours after the tap.
                var link = await SharedLinkManager.CreateSharedMapLinkByCars(new List<int>
                {
                    _car.Id
                }, DateTime.UtcNow + sharedLink.Value.SharedTime, sharedLink.Value.Description, CancellationToken);

                // A null or empty link is treated as failure. Otherwise the link is copied and a
                // confirmation toast is shown.
                if (string.IsNullOrEmpty(link))
                {
                    DialogTraits.ShowToast(this, LocalizedStrings["link_not_creeated"], true);
                }
                else
                {
                    await CopyToClipBoard(link);
                    DialogTraits.ShowToast(this, LocalizedStrings["link_buffered"], true);
                }
            }
        }

        /// <summary>
        /// Looks up or creates the view for one sensor, keyed as "sensor_{id}" in _contentValues.
        /// Only the first call for an id constructs a view (args go to its constructor) and appends
        /// it to the object group. Later calls return the cached view and ignore args, so callers
        /// that need fresh data must set properties on the returned view and raise its DataChanged.
        /// </summary>
        private T CreateSensorDataValue<T>(int sensorId, params object?[] args) where T : BaseSensorDataView
        {
            // The same key format must be used in both branches, or a sensor would be appended to
            // the group a second time.
            T sensorView = default;

            if (!_contentValues.ContainsKey($"sensor_{sensorId}"))
            {
                // Activator picks the constructor that matches the given arguments and throws
                // MissingMethodException if there is none. The cast throws if a cached view of
                // another type already uses the key.
                sensorView = (T)Activator.CreateInstance(typeof(T), args);
                var val = _contentValues.TryAdd($"sensor_{sensorId}", sensorView);
                _contentViews[_objectInfo.GroupKey].Add(sensorView);
            }
            else
            {
                sensorView = (T)_contentValues[$"sensor_{sensorId}"];
            }

            return sensorView;
        }

        /// <summary>
        /// Always builds a new view and neither caches it nor adds it to any group. Callers add it
        /// themselves, and repeat calls create duplicates.
        /// </summary>
        private T CreateDataValue<T>(params object?[] args) where T : BaseSensorDataView
        {
            T dataView = (T)Activator.CreateInstance(typeof(T), args);
            return dataView;
        }

        private async Task RefreshCommandMethod()
        {
            // The flag drives the refresh indicator for the duration of the update.
            IsRefreshingField = true;
            await UdateObjectsData(CancellationToken);
            IsRefreshingField = false;
        }

        private async Task UdateObjectsData(CancellationToken arg)
        {
            await UdateObjectsData();
        }

        /// <summary>
        /// Tapping the open group closes it. Tapping a closed group first closes the currently open
        /// one (a no-op when none is open), so at most one group shows rows.
        /// </summary>
        private void CarInfoGroupHeaderTapCommandMethod(CarInfoGroupViewModel group)
        {
            if (group.IsExpanded)
                CollapseGroup(group);
            else
            {
                CollapseGroup(_currentExpandedGroup);
                ExpandGroup(group);
            }
        }

        /// <summary>
        /// Marks the group open and copies the current items of its stored row list into it. An
        /// empty list shows a freshly created no-data row instead. Rows appended to the list after
        /// this, such as the ones queued by SetAllSensorsValue, appear only after collapsing and
        /// expanding again.
        /// </summary>
        private void ExpandGroup(CarInfoGroupViewModel group)
        {
            if (group != null)
            {
                InvokeInMainThread(() =>
                {
                    group.IsExpanded = true;
                    var sensors = _contentViews[group.GroupKey];
                    _currentExpandedGroup = group;

                    if (sensors.Count == 0)
                        group.Add(CreateDataValue<NoDataDataView>(LocalizedStrings["no_data"], null));
                    else
                        group.AddRange(sensors);
                });
            }
        }

        /// <summary>
        /// Removes the group's displayed rows but keeps them in _contentViews, so expanding again
        /// shows the same, possibly updated, views.
        /// </summary>
        private void CollapseGroup(CarInfoGroupViewModel group)
        {
            if (group != null)
            {
                InvokeInMainThread(() =>
                {
                    group.Clear();
                    group.IsExpanded = false;
                    _currentExpandedGroup = null;
                });
            }
        }

        /// <summary>
        /// The body is empty, so view state changes trigger no action here.
        /// </summary>
        protected override void StateChanged(MAUIVM.Core.BaseObjects.Enums.StateOfView state)
        {
        }
    }
}
