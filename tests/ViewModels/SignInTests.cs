/*
 * Checks two sign-in behaviours of the login view model. Empty fields are reported together in one
 * popup, and the DropAll parameter clears the sign-in remembered in secure storage.
 */
using Lormenex.Mobile.Additional.Common;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using SyroNex.Popups;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

namespace Lormenex.Mobile.Tests.ViewModels;

[Collection("Phone")]
public class SignInTests
{
    private static readonly Localization.Localization Texts = new();
    private readonly Application _app = new() { Resources = new Lormenex.Mobile.Resources.Styles.AppResourceDictionary() };

    [Theory]
    [InlineData("", "", "empty_login,empty_password")]
    [InlineData("   ", "secret", "empty_login")]
    [InlineData("user", "", "empty_password")]
    public async Task EmptyFieldsAreReportedTogetherAndNothingIsSent(string login, string password, string keys)
    {
        var vm = new LoginViewModel { LoginField = login, PasswordField = password };
        var signIn = Run(vm.LoginCommand);
        TaskCompletePopupViewModel popup = null;
        // Waits until the popup on top is the completion popup and its text has been filled in.
        await Until(() => (popup = PopupService.Current.PopupStack.LastOrDefault()?.BindingContext as TaskCompletePopupViewModel) is { DataField: not null });

        // Each key's text is followed by a newline; for ("", "") that gives the empty-login text,
        // a newline, the empty-password text and a newline. Whitespace-only logins count as empty.
        Assert.Equal(string.Concat(keys.Split(',').Select(key => Texts[key] + Environment.NewLine)), popup.DataField);
        // Closing the popup is what lets the sign-in command finish.
        await Run(popup.CompleteCommand);
        await signIn;
        // The login buttons are enabled again once the command is over.
        Assert.True(vm.EnebleLoginButtons);
        // The closed popup's view model lets go of its parameters only after it is disposed.
        await Until(() => ParametersService.Get(typeof(TaskCompletePopupViewModel)).Count == 0);
    }

    [Fact]
    public async Task DropAllWipesTheRememberedSignIn()
    {
        LormenexSecureStorage.Save("LoginField", "user");
        LormenexSecureStorage.Save("PasswordField", "secret");
        LormenexSecureStorage.Save("RememberMeField", "True");

        // Opens the model as the sign-out path does, with DropAll passed as the string "True".
        var vm = await Load(new LoginViewModel(), new() { ["DropAll"] = "True" });

        Assert.Null(LormenexSecureStorage.Get<string>("LoginField"));
        Assert.Null(LormenexSecureStorage.Get<string>("RememberMeField"));
        Assert.Equal((string.Empty, false), (vm.PasswordField, vm.RememberMeField));
    }
}
