/*
 * Backs a popup for creating a shared link to a car: it shows the car's licence plate, takes a
 * description and lets the user pick a duration. It dismisses with a SharedLinkDialogResult
 * carrying the chosen lifetime and description. It dismisses with a null value when the command
 * parameter is null or the popup is cancelled.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.PopupResult;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.MAUIVM.Dialogs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class SharedLinkNewPopupViewModel : BasePopupViewModel
{
    #region private fields

    /// <summary>
    /// Maps the duration labels sent as command parameters to hours: 1, 3 and 24.
    /// </summary>
    Dictionary<string, int> _sharedLinks;
    Car _car;

    #endregion

    #region bindable properties

    public string? LicencePlateField { get => Get<string?>(null); set => Set(value); }

    public string? DescriptionField { get => Get<string?>(null); set => Set(value); }

    #endregion

    public SharedLinkNewPopupViewModel()
    {
        try
        {
            _sharedLinks = new() {
            { "1 ч.", 1 },
            { "3 ч.", 3 },
            { "1 д.", 24 }
        };
        }
        catch(Exception ex)
        {
            this.ShowAllert(new DialogAlertParams
            {
                Cancel = "sgr",
                Message = ex.Message,
                Title = "dhhd",
            });
        }
       
    }

    #region commands

    public ICommand GetLinkCommand => MakeCommand<string>(GetLinkCommandMethod<string>);

    #endregion

    public override void OnSetNavigationParams()
    {
        base.OnSetNavigationParams();
        _car = GetParameter<Car>("Car");
    }

    protected override async Task LoadDataAsync()
    {
        await base.LoadDataAsync();
        LicencePlateField = _car.LicensePlate;
    }

    private void GetLinkCommandMethod<T>(string value)
    {

        // A null parameter is handled like cancel and returns a null result.
        if (value is null)
        {
            base.OnDismiss(new DialogResult<SharedLinkDialogResult>(null));
            return;
        }

        // The parameter must be one of the dictionary keys, or the indexer throws
        // KeyNotFoundException. The label mapped to 24, for example, yields a TimeSpan of one day.
        DialogResult<SharedLinkDialogResult> result = new DialogResult<SharedLinkDialogResult>(new SharedLinkDialogResult(TimeSpan.FromHours(_sharedLinks[value]), DescriptionField ));

        base.OnDismiss(result);
    }

    public override Task CancelCommandMethod()
    {
        base.OnDismiss(new DialogResult<SharedLinkDialogResult>(null));
        return Task.CompletedTask;
    }
}
