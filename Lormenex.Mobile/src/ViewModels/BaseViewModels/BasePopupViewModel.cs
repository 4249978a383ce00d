using System.Windows.Input;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;

namespace Lormenex.Mobile.ViewModels.BaseViewModels
{
    /// <summary>
    /// Base of the app's popup view models: localised texts and the cancel command their views bind.
    /// </summary>
    public abstract class BasePopupViewModel : PopupViewModel
    {
        // The same localised texts under each name the popup view models read them by.
        protected readonly Lormenex.Mobile.Localization.Localization _resources = new(), resourceContainer = new();

        public ICommand CancelCommand => MakeAsyncCommand(CancelCommandMethod);

        public virtual Task CancelCommandMethod() => Task.CompletedTask;

        /// <summary>
        /// The back button cancels the popup as its cancel command does, and is always handled here.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            CancelCommandMethod();
            return true;
        }
    }
}
