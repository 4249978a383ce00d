/*
 * Shows a header and text passed in as Header and Data, and closes with a true result when
 * CompleteCommand runs.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.ViewModels.BaseViewModels;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class TaskCompletePopupViewModel : BasePopupViewModel
{
    public string HeaderField { get => Get<string>(null); set => Set(value); }
    public string DataField { get => Get<string>(null); set => Set(value); }

    /// <summary>
    /// This does not call OnDismiss, so CompleteCommand is the only path in this class that
    /// dismisses the popup.
    /// </summary>
    public override Task CancelCommandMethod()
    {
        return Task.CompletedTask;
    }

    public override void OnSetNavigationParams()
    {
        HeaderField = GetParameter<string>("Header");
        DataField = GetParameter<string>("Data");

        base.OnSetNavigationParams();
    }

    private Task CompleteCommandMethod()
    {
        OnDismiss(new DialogResult<bool>(true));
        return Task.CompletedTask;
    }

    public ICommand CompleteCommand => MakeAsyncCommand(CompleteCommandMethod);
}
