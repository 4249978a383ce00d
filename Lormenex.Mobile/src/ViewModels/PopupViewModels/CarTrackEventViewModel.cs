/*
 * Shows the details of one car track event in a popup. OnSetNavigationParams takes the car, the
 * track record and the configured time offset from the navigation parameters, and LoadDataAsync
 * turns them into display strings for the plate, the start and end times and the duration.
 * LoadDataAsync reads the fields set in OnSetNavigationParams, so the parameters must be taken
 * first.
 */
using System;
using System.Threading.Tasks;
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.ViewModels.BaseViewModels;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class CarTrackEventViewModel : BasePopupViewModel
{
    private Car _car;
    private CarTrackRecord _trackRecord;
    private TimeSpan _offset;
    public string CarRegNumberField { get => Get<string>(); set => Set(value); }
    public string StartEventDate { get => Get<string>(); set => Set(value); }
    public string EndEventDate { get => Get<string>(); set => Set(value); }
    public string EventDuration { get => Get<string>(); set => Set(value); }
    public CarTrackEventViewModel()
    {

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
        // Each end time is shifted by the stored offset and formatted only when it is present; a
        // missing end shows the localized no-data text.
        StartEventDate = _trackRecord.BeginEventDate.HasValue ? _trackRecord.BeginEventDate.Value.ToUserTimeZone(_offset).ToReportString() : AppResources.no_data;
        EndEventDate = _trackRecord.EndEventDate.HasValue ? _trackRecord.EndEventDate.Value.ToUserTimeZone(_offset).ToReportString() : AppResources.no_data;
        // The duration needs both ends and uses the unshifted dates, since one shared offset
        // cancels out. A Duration of 1 day 2:30:05 fills the format's arguments as 1, 2, 30, 5.
        if (_trackRecord.EndEventDate.HasValue && _trackRecord.BeginEventDate.HasValue)
        {
            var range = new DateTimeRange(_trackRecord.BeginEventDate.Value, _trackRecord.EndEventDate.Value);
            EventDuration = string.Format(AppResources.duration_long_format, range.Duration.Days, range.Duration.Hours, range.Duration.Minutes, range.Duration.Seconds);
        }
        else
            EventDuration = AppResources.no_data;
    }

    public override Task CancelCommandMethod()
    {
        
        OnDismiss();
        return Task.CompletedTask;
    }
}
