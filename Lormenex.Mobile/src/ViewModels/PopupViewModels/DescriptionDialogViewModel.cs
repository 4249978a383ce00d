/*
 * Shows a titled dialog with an editable description and caller-supplied OK and Cancel captions.
 * OK closes with the text, turning null or whitespace-only text into an empty string, while Cancel
 * closes with null, so a caller can tell a cancel from an empty entry.
 */
using System.Windows;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.MAUIVM.Dialogs;
using System.Windows.Input;
using Lormenex.Mobile.MAUIVM.Commands;
using System.Threading.Tasks;
namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class DescriptionDialogViewModel : BasePopupViewModel
{
    public string TitleField { get => Get<string>(); set => Set(value); }
    public string DescriptionField { get => Get<string>(); set => Set(value); }
    public string OkField { get => Get<string>(); set => Set(value); }
    public string CancelField { get => Get<string>(); set => Set(value); }
    public ICommand OkCommand => MakeAsyncCommand(OkCommandMethod);

    public override void OnSetNavigationParams()
    {

        // All four texts come from navigation parameters and are assigned before the base handler
        // runs.
        TitleField = GetParameter<string>("Title");
        DescriptionField = GetParameter<string>("Description");
        OkField = GetParameter<string>("OkField");
        CancelField = GetParameter<string>("CancelField");
        base.OnSetNavigationParams();

    }

    private Task OkCommandMethod()
    {
        var result = string.IsNullOrWhiteSpace(DescriptionField) ? string.Empty : DescriptionField;
        OnDismiss(new DialogResult<string>(result));
        return Task.CompletedTask;
    }

    public override Task CancelCommandMethod()
    {
        OnDismiss(new DialogResult<string>(null));
        return Task.CompletedTask;
    }
}
