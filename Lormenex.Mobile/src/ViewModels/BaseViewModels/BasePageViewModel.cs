using System.Windows.Input;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.Views.PopupViews;

namespace Lormenex.Mobile.ViewModels.BaseViewModels
{
    /// <summary>
    /// Base of the app's page view models: localised texts, guarded downloads and the page-level
    /// navigation and dialog calls.
    /// </summary>
    public abstract class BasePageViewModel : PageViewModel
    {
        private static readonly Lormenex.Mobile.Localization.Localization _localization = new();
        private int _downloading;

        // The same localised texts under each name the page view models read them by.
        protected Lormenex.Mobile.Localization.Localization LocalizeDictionary => _localization;
        protected Lormenex.Mobile.Localization.Localization Captions => _localization;
        protected Lormenex.Mobile.Localization.Localization LocalizedStrings => _localization;
        protected Lormenex.Mobile.Localization.Localization Dictionary => _localization;

        /// <summary>
        /// Closes a page opened modally.
        /// </summary>
        public ICommand ModalGoBackCommand => MakeAsyncCommand(() => this.NavigateBack(VMNavigationMode.Modal));

        /// <summary>
        /// Runs a download and never throws: offline it only sets State to NoInternet, a failure sets
        /// Error and, with showError, shows a toast. useLoading shows the loading overlay (getText
        /// gives it the loading text), refresh moves State through Loading to Normal, and
        /// withChecedBlock skips the call while another guarded download of this page runs.
        /// </summary>
        protected async Task DownloadData(Func<CancellationToken, Task> method, bool useLoading = true, bool refresh = false,
            bool getText = false, bool withChecedBlock = false, bool showError = true)
        {
            if (!IsConnected)
            {
                State = StateOfView.NoInternet;
                if (showError) this.ShowToast(_localization["no_internet"]);
                return;
            }
            if (withChecedBlock && Interlocked.Exchange(ref _downloading, 1) == 1)
                return;
            try
            {
                if (refresh) State = StateOfView.Loading;
                if (useLoading) this.ShowLoading(getText ? _localization["data_loading"] : string.Empty);
                await method(CancellationToken);
                if (refresh) State = StateOfView.Normal;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                State = StateOfView.Error;
                if (showError) this.ShowToast($"{_localization["title_error"]}: {ex.Message}");
            }
            finally
            {
                if (useLoading) this.HideLoading();
                if (withChecedBlock) _downloading = 0;
            }
        }

        protected Task<NavigationResult> NavigateTo<T>(VMNavigationMode mode = VMNavigationMode.Normal, Dictionary<string, object> parameters = null,
            bool animation = false, bool navigtionStack = false, bool closeOpen = false) where T : Page
        {
            if (closeOpen) this.CloseAllDialogs();
            return NavigationTraits.NavigateTo<T>(this, mode, parameters, animation, navigtionStack);
        }

        protected Task<DialogResult<bool>> ShowQuestion(DialogQuestionParams questionParams) => DialogTraits.ShowQuestion(this, questionParams);

        protected Task ShowTaskCompletePopup(string header, string data) =>
            DialogTraits.OpenPopup<TaskCompletePopupView>(this, new() { { "Header", header }, { "Data", data } });

        protected Task CopyToClipBoard(string text) => Clipboard.Default.SetTextAsync(text);

        protected void PhoneCall(string number) => PhoneDialer.Default.Open(number);
    }
}
