/*
 * Backs a question popup that takes its title, description and button captions from navigation
 * parameters and returns a string result. OK returns the description or an empty string, while
 * cancel returns null, so the caller can tell a confirm from a cancel by null alone.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.ViewModels.BaseViewModels;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class QuestionPopupViewModel : BasePopupViewModel
{
    #region bindable properties

    public string? TitleField { get => Get<string?>(null); set => Set(value); }
    public string? DescriptionField { get => Get<string?>(null); set => Set(value); }

    public string? OkField { get => Get<string?>(null); set => Set(value); }
    public string? CancelField { get => Get<string?>(null); set => Set(value); }

    #endregion

    #region commands

    public ICommand OkCommand => MakeAsyncCommand(OkCommandMethod);

    #endregion

    public override void OnSetNavigationParams()
    {
        TitleField = GetParameter<string>("Title");
        DescriptionField = GetParameter<string?>("Description");
        OkField = GetParameter<string?>("OkField");
        CancelField = GetParameter<string?>("CancelField");

        base.OnSetNavigationParams();
    }

    private Task OkCommandMethod()
    {
        // Blank text is normalised: a description of "   " or null becomes string.Empty, which
        // keeps the confirm result non-null.
        var resutlString = string.IsNullOrWhiteSpace(DescriptionField) ? string.Empty : DescriptionField;
        base.OnDismiss(new DialogResult<string?>(resutlString));
        return Task.CompletedTask;
    }

    public override Task CancelCommandMethod()
    {
        base.OnDismiss(new DialogResult<string?>(null));
        return Task.CompletedTask;
    }
}
