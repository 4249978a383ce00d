/*
 * Drives a login screen: it validates the typed user name and password, runs authorization through
 * AccountManager inside DownloadData, and then opens the PIN-creation, data-loading or error view
 * depending on the result. Stored credentials are kept in LormenexSecureStorage under the keys
 * "LoginField", "PasswordField", "RememberMeField" and "PINField". On first load it reads these
 * keys back to refill the fields, or to jump to PIN entry. A navigation parameter "DropAll" can
 * clear them first. LoadDataAsync also starts a one-shot timer that offers an app update when the
 * configured latest version is higher than the current one.
 */
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lormenex.Mobile.Additional.Common;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.Views;
using Lormenex.Mobile.Views.PinPad;
using Lormenex.Mobile.Views.PopupViews;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;

namespace Lormenex.Mobile.ViewModels
{
    public class LoginViewModel : BasePageViewModel
    {
        /// <summary>
        /// Raw strings read from secure storage by SetPassInfo; the Has* properties below test
        /// these copies rather than the bound fields.
        /// </summary>
        private string _hasPassword;
        private string _hasLogin;
        private string _hasRemember;
        /// <summary>
        /// Set from the "DropAll" navigation parameter in OnSetNavigationParams; LoadDataAsync
        /// reads it to clear stored credentials.
        /// </summary>
        private bool _dropAll = false;
        /// <summary>
        /// Makes the restore block in LoadDataAsync run once per view model instance, even if
        /// loading runs again.
        /// </summary>
        private bool _appeared = false;

        #region Props

        public string LoginField
        {
            get => Get<string>();
            set => Set(value);
        }

        public bool LoginValidField
        {
            get => Get<bool>();
            set => Set(value);
        }


        public string PasswordField
        {
            get => Get<string>();
            set => Set(value);
        }

        public bool RememberMeField
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool HidePasswordField
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool EnebleLoginButtons
        {
            get => Get<bool>();
            set => Set(value);
        }

        private bool HasPassword
        {
            get { return !string.IsNullOrWhiteSpace(_hasPassword); }
        }

        private bool HasLogin
        {
            get { return !string.IsNullOrWhiteSpace(_hasLogin); }
        }

        private bool HasRemember
        {
            // bool.Parse accepts only "True"/"False" text, ignoring case, and throws on anything
            // else; SaveLoginPassword writes RememberMeField.ToString(), which yields exactly that
            // form.
            get { return !string.IsNullOrWhiteSpace(_hasRemember) && bool.Parse(_hasRemember); }
        }

        private void SetPassInfo()
        {
            _hasPassword = LormenexSecureStorage.Get<string>("PasswordField");
            _hasLogin = LormenexSecureStorage.Get<string>("LoginField");
            _hasRemember = LormenexSecureStorage.Get<string>("RememberMeField");
        }

        #endregion

        #region Ctor

        public LoginViewModel()
        {
            // Starting with empty strings rather than null lets the validation in
            // LoginCommandImplementation treat an untouched field as empty.
            LoginField = string.Empty;
            PasswordField = string.Empty;
            EnebleLoginButtons = true;
            HidePasswordField = true;
        }
        #endregion

        #region Commands
        public System.Windows.Input.ICommand LoginCommand => MakeAsyncCommand(LoginCommandImplementation);

        public System.Windows.Input.ICommand ForgotPasswordCommand => MakeAsyncCommand(ForgotPasswordCommandImplementation);

        public System.Windows.Input.ICommand LoginDemoCommand => MakeAsyncCommand(LoginDemoCommandImplementation);

        public System.Windows.Input.ICommand OpenSettingsCommand
            => MakeAsyncCommand(OpenSettingsCommandMethod);

        public System.Windows.Input.ICommand HidePasswordCommand
            => MakeAsyncCommand(HidePasswordCommandMethod);

        #endregion

        #region Methods
        protected override async Task LoadDataAsync()
        {
            await base.LoadDataAsync();

            IDispatcherTimer timer = Application.Current.Dispatcher.CreateTimer();
            timer.Interval = TimeSpan.FromSeconds(1);
            // The tick handler stops the timer on its first tick, so the update check fires once,
            // about one second after each load.
            timer.Tick += async (s, e) => await Update(s as IDispatcherTimer, e);
            timer.Start();

            // Clearing runs before SetPassInfo reads storage, so with "DropAll" set the restore
            // block below finds nothing to refill.
            if (_dropAll) DropLoginPassword();

            if (!_appeared)
            {
                SetPassInfo();

                _appeared = true;
                if (HasRemember)
                {
                    RememberMeField = ConvertHelper.Safe.ToBool(LormenexSecureStorage.Get<string>("RememberMeField"), false);

                    string pinHeader = LormenexSecureStorage.Get<string>("PINField");
                    // Stored PIN plus remember-me sends the user to PIN entry; execution then
                    // continues and still refills the fields below.
                    if (RememberMeField && !string.IsNullOrWhiteSpace(pinHeader))
                    {
                        await NavigationTraits.NavigateTo<EnterPinView>(this, VMNavigationMode.Navigate);
                    }

                    // Both the login and the password must be stored for the fields to be
                    // refilled; either one alone is ignored.
                    if (HasLogin && HasPassword)
                    {
                        LoginField = LormenexSecureStorage.Get<string>("LoginField");
                        PasswordField = LormenexSecureStorage.Get<string>("PasswordField");
                    }
                }
            }
        }

        private async Task Update(IDispatcherTimer s, EventArgs e)
        {
            s.Stop();
            // The dialog only appears when LatestVersion compares greater, for example latest 2.1
            // against current 2.0.
            bool isNewVersion = ConfigurationManager.LatestVersion > ConfigurationManager.CurrentVersion;
            if (isNewVersion)
            {
                var navigationResult = await DialogTraits.OpenPopup<QuestionPopupView, DialogResult<string>>(
                    this,
                    new()
                    {
                        {"Title", AppResources.update_title},
                        {"Description", AppResources.update_text.Replace("{version}",ConfigurationManager.LatestVersion.ToString())},
                        {"OkField", AppResources.update},
                        {"CancelField", AppResources.btn_cancel},
                    }
                );

                DialogResult<string> result = navigationResult as DialogResult<string>;

                if (result.IsValid)
                {
                    // Android passes null to Update while other platforms pass the iOS application
                    // id.
                    bool canOpen = DeviceInfo.Platform == DevicePlatform.Android
                        ? await ConfigurationManager.Update(null)
                        : await ConfigurationManager.Update(ConfigurationManager.iOSApplicationId);
                }
            }
        }

        public override async Task OnPageAppearing()
        {
            await base.OnPageAppearing();
        }

        public override void OnSetNavigationParams()
        {
            // Only an explicit "DropAll" parameter changes _dropAll; a value that fails to convert
            // becomes false through the default argument.
            if (NavigationParams.ContainsKey("DropAll"))
            {
                _dropAll = ConvertHelper.Safe.ToBool(GetParameter<string>("DropAll"), false);
            }

            base.OnSetNavigationParams();
        }

        private async Task LoginDemoCommandImplementation()
        {
            // Buttons are disabled while the request runs so the user cannot start a second login
            // at the same time.
            EnebleLoginButtons = false;
            await DownloadData(LoginDemo);
            EnebleLoginButtons = true;
            // Reads the result the account manager holds after LoginDemo ran through DownloadData.
            await Navigate(AccountManager.GetInstance().Result);
        }

        private async Task LoginDemo(CancellationToken token)
        {
            await AccountManager.GetInstance().Authorization("demo", "demo", token);
        }

        private async Task Navigate(AccountManager.AuthorizationResult result)
        {
            if (result.Authorized)
            {
                // A checked remember-me box routes even a demo login to PIN creation.
                FavouriteCarManager.Initialize(true);
                if (RememberMeField)
                {
                    await NavigationTraits.NavigateTo<CreatePinView>(
                    this,
                    VMNavigationMode.Navigate);
                }
                else
                {
                    await NavigationTraits.NavigateTo<LoadingDataView>(
                        this,
                        VMNavigationMode.Navigate);
                }
            }
            else
            {
                // An "invalid_grant" error whose message lacks "locked" means wrong credentials.
                // For example, ErrType "invalid_grant" with message "Account locked" skips this
                // branch and is decided by the hint below.
                if (!string.IsNullOrWhiteSpace(result.ErrType) && result.ErrType.Equals("invalid_grant")
                     && !result.AuthorizationMessage.ToLower().Contains("locked"))
                {
                    await DialogTraits.OpenPopup<TaskCompletePopupView>(
                        this,
                        new()
                        {
                            {"Header", AppResources.title_error},
                            {"Data", AppResources.incorrect_credentials},
                        }
                    );
                }
                else
                {
                    // The lock test uses a case-insensitive substring match on the hint, so "User
                    // LOCKED" also selects the blocked-user text.
                    if (!string.IsNullOrEmpty(result.Hint) && result.Hint.ToLower().Contains("locked"))
                    {
                        await DialogTraits.OpenPopup<TaskCompletePopupView>(
                        this,
                        new()
                        {
                            {"Header", AppResources.title_error},
                            {"Data", AppResources.user_blocked},
                        }
                        );
                    }
                    else
                    {
                        // Any other failure shows the server hint as is, or an empty body when the
                        // hint is null.
                        await DialogTraits.OpenPopup<TaskCompletePopupView>(
                       this,
                       new()
                       {
                           {"Header", AppResources.title_error},
                           {"Data", result.Hint ?? string.Empty},
                       }
                       );
                    }
                }
            }
        }

        private async Task ForgotPasswordCommandImplementation()
        {
            await Launcher.OpenAsync(ConfigurationManager.ResetPasswordURI);
        }

        private async Task LoginCommandImplementation()
        {
            // Both checks run before anything is shown, so an empty name and an empty password
            // produce one popup with two lines.
            StringBuilder sb = new StringBuilder();

            // The user name counts as empty when it is only whitespace.
            bool emptyUsername = string.IsNullOrWhiteSpace(LoginField);
            if (emptyUsername)
                sb.AppendLine(AppResources.ResourceManager.GetString("empty_login"));

            // The password fails only when null or empty, so a password of spaces passes this
            // check.
            bool emptyPassword = !ValidatePassword();
            if (emptyPassword)
                sb.AppendLine(AppResources.ResourceManager.GetString("empty_password"));

            string message = sb.ToString();
            if (!string.IsNullOrWhiteSpace(message))
            {
                await DialogTraits.OpenPopup<TaskCompletePopupView>(this, new()
                {
                    {"Header", AppResources.title_error},
                    {"Data", message},
                });
                return;
            }

            EnebleLoginButtons = false;

            // DownloadData receives Login as a delegate that takes a cancellation token and awaits
            // it before the code below continues.
            await DownloadData(Login);

            // Credentials are saved or cleared before Navigate checks the result, so storage
            // reflects the last attempt whether or not it was authorized.
            if (RememberMeField)
                SaveLoginPassword();
            else
                DropLoginPassword();

            EnebleLoginButtons = true;

            await Navigate(AccountManager.GetInstance().Result);
        }

        private async Task Login(CancellationToken token)
        {
            await AccountManager.GetInstance()
                .Authorization(LoginField, PasswordField, token);
        }

        private bool ValidatePassword()
        {
            return !string.IsNullOrEmpty(PasswordField);
        }

        private void DropLoginPassword()
        {
            // Removes all three credential keys but leaves "PINField" in storage.
            LormenexSecureStorage.Remove("RememberMeField");
            LormenexSecureStorage.Remove("LoginField");
            LormenexSecureStorage.Remove("PasswordField");
            LoginField = string.Empty;
            PasswordField = string.Empty;
            RememberMeField = false;
        }

        private void SaveLoginPassword()
        {
            // Stores the password as plain text under "PasswordField"; any protection depends on
            // LormenexSecureStorage.
            LormenexSecureStorage.Save("RememberMeField", RememberMeField.ToString());
            LormenexSecureStorage.Save("LoginField", LoginField);
            LormenexSecureStorage.Save("PasswordField", PasswordField);
        }

        private async Task OpenSettingsCommandMethod()
        {
            // Opens settings as a modal page, so the login page stays underneath it.
            await NavigationTraits.NavigateTo<LoginPageSettingsView>(
                this,
                VMNavigationMode.NavigateModal);
        }

        private Task HidePasswordCommandMethod()
        {
            // Three inversions leave the flag opposite to its value before the call; each
            // assignment goes through Set.
            HidePasswordField = !HidePasswordField;
            HidePasswordField = !HidePasswordField;
            HidePasswordField = !HidePasswordField;
            // Completes synchronously, wrapped as a Task so MakeAsyncCommand can use it.
            return Task.FromResult(0);
        }

        /// <summary>
        /// Overrides the base hook with an empty body, so view state changes cause no action here.
        /// </summary>
        protected override void StateChanged(StateOfView state)
        {

        }
        #endregion

    }
}
