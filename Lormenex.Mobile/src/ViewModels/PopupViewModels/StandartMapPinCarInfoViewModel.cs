/*
 * Shows a car's current state in a popup as a list of icon-and-text rows, with the address filled
 * in after the rows appear. OnSetNavigationParams stores the car, its state overlay and the sensor
 * repository, and LoadDataAsync reads them, so those parameters must be set first. The Print
 * methods append rows to _list, which is then copied into ObjectCollection. The location row is
 * shared with the collection by reference and is updated afterwards from the geocoding result.
 * CarInfoCommand dismisses with the car, and cancel dismisses with an empty result.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Models.Additional;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.PopupResult;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.ViewModels.BaseViewModels;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class StandartMapPinCarInfoViewModel : BasePopupViewModel
{
    public ObservableCollection<object> ObjectCollection
    {
        get => Get<ObservableCollection<object>>(null);
        set => Set(value);
    }

    public string CarRegNumberField
    {
        get => Get<string>(null);
        set => Set(value);
    }

    public bool InfoButtonVisibleField
    {
        get => Get<bool>(false);
        set => Set(value);
    }

    private Car _car;
    private CarCurrentInfoMapOverlay _currentState;
    private GeocodingRepository _geocodingRepository;
    private CarSensorRepository _carSensorRepository;
    private TimeSpan _offset;
    /// <summary>
    /// This is the same InnerValues instance that sits in ObjectCollection, so changing its Value
    /// after the collection is built changes the row on screen.
    /// </summary>
    private InnerValues _location;

    /// <summary>
    /// Rows collect here first; ObjectCollection is made from this list once, after every Print
    /// call.
    /// </summary>
    private List<object> _list;

    public StandartMapPinCarInfoViewModel()
    {
        _list = [];
        _geocodingRepository = new(ConfigurationManager.MaxThreadCount, ConfigurationManager.MaxGeocodingPointPerTime);
        ObjectCollection = [];
        // The info button shows by default; only an InfoButtonVisible parameter can change that.
        InfoButtonVisibleField = true;
    }

    private Task CarInfoCommandMethod()
    {
        OnDismiss(new DialogResult<StandartMapPinCarInfoDialogResult>(new StandartMapPinCarInfoDialogResult(_car)));
        return Task.CompletedTask;
    }

    public override void OnSetNavigationParams()
    {
        _car = GetParameter<Car>(nameof(Car));
        _currentState = GetParameter<CarCurrentInfoMapOverlay>(nameof(CarCurrentInfoMapOverlay));
        _carSensorRepository = GetParameter<CarSensorRepository>(nameof(CarSensorRepository));
        _offset = ConfigurationManager.Offset;

        if (NavigationParams.ContainsKey("InfoButtonVisible"))
        {
            InfoButtonVisibleField = GetParameter<bool>("InfoButtonVisible");
        }

        base.OnSetNavigationParams();
    }

    protected override async Task LoadDataAsync()
    {
        await base.LoadDataAsync();

        CarRegNumberField = _car.LicensePlate;

        // Rows appear in this order: ignition, last connection (only when a time is known), speed,
        // location, battery.
        PrintIgnition();
        PrintLastConnectionDate();
        PrintVelocity();
        PrintLocation();
        PrintBattery();

        ObjectCollection = new ObservableCollection<object>(_list);

        // Geocoding runs after the collection is published, so the location row first shows the
        // loading text.
        if (_currentState.Coordinates.HasValue)
        {
            await Geocoding(_currentState.Coordinates.Value);
        }
    }

    private void PrintVelocity()
    {
        // Speed is rounded to two places and put into the {velocity} placeholder; for example,
        // 54.567 shows as 54.57.
        string velocityString = AppResources.velocity_sensor_template.Replace("{velocity}", Math.Round(_currentState.Velocity, 2).ToString());
        _list.Add
        (new InnerValues()
        {
            Icon = ImageConstants.INFO_SPEED,
            Value = velocityString
        }
        );
    }

    private void PrintBattery()
    {
        CarSensor batterySensor = _carSensorRepository.FirstOrDefault(val => val.Id == (int)InformationType.ОстаточныйЗарядАккумулятора);
        double? sensorValue = _currentState.CarCurrentState.GetSensorValue(batterySensor.Id);
        // A missing reading gives the no-data text. Otherwise the value is rounded to one decimal
        // place into {batString}; for example, 12.46 becomes 12.5.
        string batString = sensorValue is null ? AppResources.no_data : AppResources.batery_sensor_template.Replace("{batString}", Math.Round(sensorValue.Value, 1).ToString());

        _list.Add
        (new InnerValues()
        {
            Icon = ImageConstants.INFO_BATERY,
            Value = batString
        }
        );
    }

    private void PrintLastConnectionDate()
    {
        // The row is skipped when InfoTime is null. Otherwise the time is shifted by the
        // configured offset into the user's time zone and formatted with ToReportString.
        if (_currentState.InfoTime is not null)
        {
            _list.Add
            (new InnerValues()
            {
                Icon = ImageConstants.INFO_LAST_CONNECTION,
                Value = _currentState.InfoTime.Value.ToUserTimeZone(_offset).ToReportString()
            }
            );
        }
    }

    private void PrintLocation()
    {
        _location =
        new InnerValues()
        {
            Icon = ImageConstants.INFO_LOCATION,
            Value = AppResources.loading
        };

        _list.Add(_location);
    }

    private void PrintIgnition()
    {
        string ignitionStatus = _currentState.IsIgnitionOn ? AppResources.on : AppResources.off;
        _list.Add
        (new InnerValues()
        {
            Icon = ImageConstants.INFO_KEY,
            Value = ignitionStatus
        }
        );
    }

    private async Task Geocoding(GpsCoordinates gpsCoordinates)
    {
        try
        {
            // An empty result and any exception both replace the loading text with the no-data
            // text, so the row never stays on loading once this returns.
            string result = await _geocodingRepository.GetLocation(gpsCoordinates, CancellationToken);

            if (!string.IsNullOrEmpty(result))
            {
                _location.Value = result;
            }
            else
            {
                _location.Value = AppResources.no_data;
            }
        }
        catch (Exception)
        {
            _location.Value = AppResources.no_data;
        }
    }

    public override Task CancelCommandMethod()
    {
        base.OnDismiss(new DialogResult<StandartMapPinCarInfoDialogResult>());
        return Task.CompletedTask;
    }

    public ICommand CarInfoCommand => MakeAsyncCommand(CarInfoCommandMethod);

    private class InnerValues : Bindable
    {
        public string Icon
        {
            get => Get<string>(null);
            set => Set(value);
        }

        public string Value
        {
            get => Get<string>(null);
            set => Set(value);
        }
    }
}
