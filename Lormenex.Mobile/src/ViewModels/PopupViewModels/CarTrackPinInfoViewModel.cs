/*
 * Fills a popup about one track point of a car: plate, ignition state, record time, speed, battery
 * charge and a street location. LoadDataAsync first sets every field it can compute locally, then
 * awaits reverse geocoding, so the location shows a loading placeholder until the lookup ends. The
 * car, track record and offset come from navigation parameters and must be set before
 * LoadDataAsync runs.
 */
using System;
using System.Net.WebSockets;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Microsoft.Maui.Graphics;
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Localization;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http.Json;
using Newtonsoft.Json;
using Lormenex.Mobile.Additional;
namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class CarTrackPinInfoViewModel : BasePopupViewModel
{
    private Car _car;
    private CarTrackRecord _trackRecord;
    private GeocodingRepository _geocodingRepository;
    private TimeSpan _offset;
    public string CarRegNumberField { get => Get<string>(); set => Set(value); }
    public string IgnitionStatusField { get => Get<string>(); set => Set(value); }
    public string LastConnactionDateField { get => Get<string>(); set => Set(value); }
    public string LocationField { get => Get<string>(); set => Set(value); }
    public string SpeedField { get => Get<string>(); set => Set(value); }
    public string BateryField { get => Get<string>(); set => Set(value); }

    public CarTrackPinInfoViewModel()
    {
        // The geocoding repository is limited by the configured thread count and by the configured
        // number of points per call.
        _geocodingRepository = new GeocodingRepository(ConfigurationManager.MaxThreadCount, ConfigurationManager.MaxGeocodingPointPerTime);
    }
    public override void OnSetNavigationParams()
    {
        base.OnSetNavigationParams();
        _car = GetParameter<Car>("Car");
        _trackRecord = GetParameter<CarTrackRecord>("CarTrackRecord");
        _offset = ConfigurationManager.Offset;
    }
    protected async override Task LoadDataAsync()
    {
        await base.LoadDataAsync();
        CarRegNumberField = _car.LicensePlate;
        PrintIgnition();
        PrintLastConnectionDate();
        // Speed is rounded to one decimal and put in place of the {velocity} token, so 57.46
        // becomes 57.5, with the decimal separator following the current culture. A missing
        // reading gives the no-data text.
        var velocityTemplate = _trackRecord.Velocity != null ? AppResources.velocity_sensor_template.Replace("{velocity}", Math.Round(_trackRecord.Velocity.Value, 1).ToString()) : AppResources.no_data;
        SpeedField = velocityTemplate;
        // Battery charge is read from the record's sensor values by its information type and
        // handled like speed, with null meaning no data.
        var batery = _trackRecord.GetSensorValue((int)InformationType.ОстаточныйЗарядАккумулятора);
        var bateryString = batery != null ? AppResources.batery_sensor_template.Replace("{batString}", Math.Round(batery.Value, 1).ToString()) : AppResources.no_data;
        BateryField = bateryString;

        await PrintLocation();
    }

    private void PrintLastConnectionDate()
    {
        LastConnactionDateField = _trackRecord.RecordDate.ToUserTimeZone(_offset).ToReportString();
    }

    private async Task PrintLocation()
    {
        LocationField = "Загрузка";
        // GpsCoordinates takes longitude before latitude here.
        await Geocoding(new Models.Entitys.GpsCoordinates(_trackRecord.Lon, _trackRecord.Lat, null));
    }


    private void PrintIgnition()
    {
        IgnitionStatusField = _trackRecord.IsIgnitionOn ? "Включено" : "Выключено";
    }

    private async Task Geocoding(GpsCoordinates gpsCoordinates)
    {
        // An empty result and any exception both set a dash, so once the lookup returns or fails
        // the field no longer shows the loading text.
        try
        {
            var result = await _geocodingRepository.GetLocation(gpsCoordinates, CancellationToken);
            if (!string.IsNullOrEmpty(result))
            {
                LocationField = result;
            }
            else
            {
                LocationField = "-";
            }
        }
        catch (Exception ex)
        {
            LocationField = "-";
        }
    }

    public override Task CancelCommandMethod()
    {

        OnDismiss();
        return Task.CompletedTask;
    }
}
