/*
 * Checks an entered PIN against the one in secure storage and, on a match, signs in with the
 * stored login and password before moving to the loading view. Every attempt is counted in a field
 * mirrored to secure storage, and the constructor reads it back, so the count carries over to a
 * new instance. Reaching the limit shows an alert, removes the PIN and returns to the login view
 * with DropAll. The exit command asks for confirmation and then takes the same removal and login
 * path.
 */
using Lormenex.Mobile.Additional.Common;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Extensions;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lormenex.Mobile.ViewModels.PinPad
{
    public class EnterPINViewModel : BasePageViewModel
    {
        /// <summary>
        /// Number of counted attempts, carried across instances through secure storage, at which
        /// the PIN is removed.
        /// </summary>
        const int MAX_PIN_ENTRY_COUNT = 5;

        private int _pinEntryCont;

        /// <summary>
        /// Three-state result for the view: true after a match, false for about a second after a
        /// wrong entry, and null when neutral.
        /// </summary>
        public bool? PinValuePositiveField
        {
            get { return Get<bool?>(null); }
            set { Set(value); }
        }

        public string VersionText
        {
            get { return Get<string>(null); }
            set { Set(value); }
        }

        public ICommand PinInputCompleteCommand => MakeAsyncCommand<List<int>>(PINEntryCompletedCommandMethod<List<int>>);

        public ICommand ExitCommand => MakeAsyncCommand(ExitCommandMethod);

        /// <summary>
        /// Read from secure storage on every access rather than cached.
        /// </summary>
        private string SavedPin => LormenexSecureStorage.Get<string>("PINField");

        public EnterPINViewModel()
        {
            _pinEntryCont = 0;

            var pinEntryCount = LormenexSecureStorage.Get<string>("PINEntryCount");
            if (!string.IsNullOrEmpty(pinEntryCount))
            {
                // A stored count is converted with the Safe helper; a missing or empty value
                // leaves the count at zero.
                _pinEntryCont = ConvertHelper.Safe.ToInt(pinEntryCount);
            }
        }

        public override Task OnPageLoading()
        {
            base.OnPageLoading();

            VersionText = $"ver:{ConfigurationManager.CurrentVersion}";

            return Task.CompletedTask;
        }

        private async Task PINEntryCompletedCommandMethod<T>(List<int> pin)
        {
            // The attempt is counted and saved before the check, so each submission raises the
            // stored count until it is reset.
            _pinEntryCont++;
            LormenexSecureStorage.Save("PINEntryCount", _pinEntryCont.ToString());

            // Digits are joined with no separator and compared as a string with the stored PIN; a
            // null or empty list never matches.
            if (pin != null && pin.Count > 0 && string.Join("", pin).Equals(SavedPin))
            {
                var loginValue = LormenexSecureStorage.Get<string>("LoginField");
                var passwordValue = LormenexSecureStorage.Get<string>("PasswordField");

                // A match resets the stored count to zero before signing in.
                LormenexSecureStorage.Save("PINEntryCount", "0");
                PinValuePositiveField = true;
                await AccountManager
                       .GetInstance()
                       .Authorization(loginValue, passwordValue, CancellationToken);
                // Navigation uses the Result the AccountManager instance holds once Authorization
                // has completed.
                await Navigate(AccountManager.GetInstance().Result);
            }
            else
            {
                // Example: with a stored count of 4, the next wrong entry raises it to 5, which
                // reaches the limit.
                if (_pinEntryCont >= MAX_PIN_ENTRY_COUNT)
                {
                    // The count is reset before the alert, so attempts after a return to this
                    // screen start from zero.
                    LormenexSecureStorage.Save("PINEntryCount", "0");
                    await DialogTraits.ShowAllert(this,
                        new DialogAlertParams()
                        {
                            Title = $"Неверный пин код",
                            Message = $"Вы не верно ввели ПИН-код {MAX_PIN_ENTRY_COUNT} раз.{Environment.NewLine}Учетные данные будут удалены.",
                            Cancel = "Ок"
                        });
                    DriopPin();
                    await NavigateToLoginPageAndDropAccountData();
                }
                else
                {
                    // Below the limit the flag goes false, a toast is shown, and after a
                    // one-second delay the flag returns to null.
                    PinValuePositiveField = false;
                    DialogTraits.ShowToast(this, "Пин код не верен!");
                    await Task.Delay(1000);
                    PinValuePositiveField = null;
                }
            }
        }

        private async Task ExitCommandMethod()
        {
            await LogoutCommand();
        }

        private async Task Navigate(AccountManager.AuthorizationResult result)
        {
            if (result.Authorized)
            {
                // Only a successful sign-in initializes favourites and moves on; a failure shows
                // an alert and stays on this page.
                FavouriteCarManager.Initialize(true);
                await this.NavigateTo<LoadingDataView>(VMNavigationMode.SetAsRoot, null);
            }
            else
            {
                await DialogTraits.ShowAllert(this, new DialogAlertParams()
                {
                    Title = "Ошибка",
                    Message = "Не удалось авторизоваться",
                    Cancel = "Ок"
                });
            }
        }

        private void DriopPin()
        {
            var savedPin = LormenexSecureStorage.Get<string>("PINField");
            if (!string.IsNullOrWhiteSpace(savedPin))
            {
                LormenexSecureStorage.Remove("PINField");
            }
        }

        private async Task LogoutCommand()
        {
            var isAccept = await DialogTraits.ShowQuestion(this, new DialogQuestionParams()
            {
                Title = "Выход",
                Question = $"Учетные данные будут удалены.{Environment.NewLine}Вы действительно хотите выйти?",
                Positive = "Да",
                Negative = "Нет"
            });
            // Proceeds only when the dialog result is valid and the answer is positive; any other
            // outcome leaves the PIN and the account data in place.
            if (isAccept.IsValid && isAccept.Value)
            {
                DriopPin();
                await NavigateToLoginPageAndDropAccountData();
            }
        }

        private async Task NavigateToLoginPageAndDropAccountData()
        {
            // The login view is set as the root and receives DropAll as a navigation parameter.
            await this.NavigateTo<LoginView>(VMNavigationMode.SetAsRoot, new Dictionary<string, object>()
            {
                {"DropAll", "True" }
            });
        }

        protected override void StateChanged(StateOfView state)
        {
        }
    }

}
