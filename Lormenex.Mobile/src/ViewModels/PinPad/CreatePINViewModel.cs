/*
 * Handles creating a PIN. When the pin pad reports a complete entry, the digits are stored as a
 * string in secure storage and the loading view becomes the new root. Exiting instead returns to
 * the login view as root with a DropAll parameter.
 */
using Lormenex.Mobile.Additional.Common;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.Views;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using static Lormenex.Mobile.MAUIVM.Core.NavigationTraits;

namespace Lormenex.Mobile.ViewModels.PinPad
{
    public class CreatePINViewModel : BasePageViewModel
    {
        public ICommand PinInputCompleteCommand => MakeAsyncCommand<List<int>>(SavePINCommandMethod);

        public ICommand ExitCommand => MakeAsyncCommand(ExitCommandMethod);

        public override Task OnPageLoading()
        {
            return base.OnPageLoading();
        }

        private async Task SavePINCommandMethod(List<int> value)
        {
            // Digits are concatenated with no separator, so [1, 2, 3, 4] is saved as "1234", and
            // navigation happens only after the save.
            SetNewPin(string.Join("", value));
            await this.NavigateTo<LoadingDataView>(VMNavigationMode.SetAsRoot, null);
        }

        private void SetNewPin(string pin)
        {
            // Any existing non-blank PIN under the same key is removed before the new one is
            // saved.
            var savedPin = LormenexSecureStorage.Get<string>("PINField");
            if (!string.IsNullOrWhiteSpace(savedPin))
            {
                LormenexSecureStorage.Remove("PINField");
            }
            LormenexSecureStorage.Save("PINField", pin);
        }

        private async Task ExitCommandMethod()
        {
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
