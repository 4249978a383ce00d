/*
 * Edits a server's name and address in a popup, validating them before handing them back to the
 * caller. Field and error properties are kept through the inherited Get/Set store.
 * OnSetNavigationParams fills the two fields from the navigation parameters and resets the error
 * state. The save command checks the name first and then the address, and dismisses with a result
 * only when both pass. Cancel dismisses with no payload, and the two clear commands only reset the
 * address error flag.
 */
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Extensions.BaseExtensions;
using Lormenex.Mobile.MAUIVM.Extensions.Navigation;
using Lormenex.Mobile.Models.PopupResult;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lormenex.Mobile.ViewModels.PopupViewModels
{
    /// <summary>
    /// Popup that collects a server name and address and returns them as an https URL.
    /// </summary>
    public class AddEditServerPopupViewModel:BasePopupViewModel
    {
        /// <summary>
        /// Both input fields are seeded from the "ServerName" and "ServerAddress" navigation
        /// parameters, so an edit opens with the existing values.
        /// </summary>
        public string ServerNameField
        {
            get => Get<string>();
            set => Set(value);
        }

        public string ServerAddressField
        {
            get => Get<string>();
            set => Set(value);
        }

        public string ServerNameErrorString
        {
            get => Get<string>();
            set => Set(value);
        }

        public string ErrorString
        {
            get => Get<string>();
            set => Set(value);
        }
        /// <summary>
        /// Set by the save command together with ServerNameErrorString, and reset to false once the
        /// name passes.
        /// </summary>
        public bool ServerNameHasError
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Reflects only the address check, and it is reset on open and by either clear command,
        /// while ServerNameHasError stays until the next save.
        /// </summary>
        public bool HasError
        {
            get => Get<bool>();
            set => Set(value);
        }
        public ICommand SetServerDataCommand => MakeAsyncCommand(SetServerDataCommandMethod);
        public ICommand ClearServerAddressCommand => MakeAsyncCommand(ClearServerAddressCommandMethod);
        public ICommand ClearServerNameCommand => MakeAsyncCommand(ClearServerNameCommandMethod);
        private async Task ClearServerNameCommandMethod()
        {
            HasError = false;
        }

        private Task ClearServerAddressCommandMethod()
        {
            HasError= false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fields and error flags are set before the base call, so it runs with fresh state.
        /// </summary>
        public override void OnSetNavigationParams()
        {
            ServerNameField = GetParameter<string>("ServerName");
            ServerAddressField = GetParameter<string>("ServerAddress");
            ErrorString = string.Empty;
            HasError = false;
            ServerNameHasError = false;
            base.OnSetNavigationParams();
        }

        private Task SetServerDataCommandMethod()
        {
            // A blank or whitespace-only name stops here without checking the address, so both
            // errors never show at once.
            if (string.IsNullOrWhiteSpace(ServerNameField))
            {
                ServerNameErrorString = "Некорректное имя сервера";
                ServerNameHasError = true;
                return Task.CompletedTask;
            }
            // The name error clears even if the address then fails, so only the address error
            // shows.
            ServerNameHasError = false;

            string urlString = $"https://{ServerAddressField}";
            bool isCheckUrl = Uri.TryCreate(urlString, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
            if (isCheckUrl)
            {
                // The prefixed URL, not the raw field, is what the caller receives.
                OnDismiss(new DialogResult<AddEditServerDialogResult>(new AddEditServerDialogResult(ServerNameField, urlString, true)));
            }
            else
            {
                ErrorString = "Некорректный адрес сервера";
                HasError = true;
                // Raised explicitly in addition to the setter's notification.
                OnPropertyChanged(nameof(ErrorString));
            }
            
            return Task.CompletedTask;
        }

        public override Task CancelCommandMethod()
        {
            // A null payload tells the caller the popup was cancelled.
            OnDismiss(new DialogResult<AddEditServerDialogResult>(null));
            return Task.CompletedTask;
        }
    }
}
