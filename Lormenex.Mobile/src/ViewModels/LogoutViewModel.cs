/*
 * On page appearance, shows an alert asking the user to sign in again, then replaces all
 * navigation with the login view.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.Views;

namespace Lormenex.Mobile.ViewModels;

public class LogoutViewModel : BasePageViewModel
{
    public override Task OnPageAppearing()
    {
        
        // The alert and navigation run in a main-thread callback, so this method returns before
        // the user dismisses the alert.
        base.InvokeInMainThread(async () =>
        {
            await this.ShowAllert(new DialogAlertParams(){Title = LocalizeDictionary["btn_exit"], Message = LocalizeDictionary["qst_reautorize"], Cancel = LocalizeDictionary["btn_ok"]});
            // Runs only after the awaited alert completes, with no navigation parameters.
            await NavigationTraits.NavigateTo<LoginView>(this, VMNavigationMode.ReplaceAll, new Dictionary<string,object>(), false, false);
        });

        
        return Task.CompletedTask;
    }

    protected override void StateChanged(StateOfView state)
    {
        
    }
}
