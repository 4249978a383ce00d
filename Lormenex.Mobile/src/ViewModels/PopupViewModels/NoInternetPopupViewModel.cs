/*
 * Backs a no-internet popup whose two commands close it with a Repeat or Exit status, which the
 * caller reads from the returned NoInternetDialogResult.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Lormenex.Mobile.Models.PopupResult;
using Lormenex.Mobile.ViewModels.BaseViewModels;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class NoInternetPopupViewModel : BasePopupViewModel
{
    #region commands

    public ICommand RepeatCommand => MakeAsyncCommand(RepeatCommandMethod);

    public ICommand ExitCommandCommand => MakeAsyncCommand(ExitCommandCommandMethod);

    #endregion

    private Task RepeatCommandMethod()
    {
        OnDismiss(new NoInternetDialogResult(NoInternetDialogResultStatus.Repeat));
        return Task.CompletedTask;
    }

    private Task ExitCommandCommandMethod()
    {
        OnDismiss(new NoInternetDialogResult(NoInternetDialogResultStatus.Exit));
        return Task.CompletedTask;
    }
    /// <summary>
    /// Cancel does not call OnDismiss, unlike Repeat and Exit, so it produces no result.
    /// </summary>
    public override Task CancelCommandMethod()
    {
        return Task.CompletedTask;
    }
}
