/*
 * Tests the PIN entry model against secure storage. The constructor stores the PIN 1234 and
 * removes the sign-in page's parameters. Each test sets the wrong-entry count, enters 4, 3, 2, 1,
 * and checks the count, the stored PIN, the toast or dialog, and the parameters left for
 * LoginViewModel.
 */
using Controls.UserDialogs.Maui;
using Lormenex.Mobile.Additional.Common;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.ViewModels.PinPad;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

namespace Lormenex.Mobile.Tests.ViewModels;

[Collection("Phone")]
public class PinTests
{
    private readonly Application _app = new() { Resources = new Lormenex.Mobile.Resources.Styles.AppResourceDictionary() };

    public PinTests()
    {
        // With 1234 stored, the digits 4, 3, 2, 1 entered below are always wrong.
        LormenexSecureStorage.Save("PINField", "1234");
        ParametersService.Remove(typeof(LoginViewModel));
    }

    [Fact]
    public async Task WrongPinCountsDownAndStaysOnThePage()
    {
        // One earlier wrong entry, which this attempt raises to 2.
        LormenexSecureStorage.Save("PINEntryCount", "1");

        await Run(new EnterPINViewModel().PinInputCompleteCommand, new List<int> { 4, 3, 2, 1 });

        Assert.Equal("2", LormenexSecureStorage.Get<string>("PINEntryCount"));
        Assert.Equal("Пин код не верен!", UserDialogs.Instance.LastToast.Message);
        // No parameters for the sign-in page, so the page is not left.
        Assert.Empty(ParametersService.Get(typeof(LoginViewModel)));
    }

    [Fact]
    public async Task FifthWrongPinSendsToSignInWithEverythingDropped()
    {
        // Four earlier wrong entries make this attempt the fifth.
        LormenexSecureStorage.Save("PINEntryCount", "4");

        // Entry waits on the dialog, so it is awaited only after the dialog is answered.
        var entry = Run(new EnterPINViewModel().PinInputCompleteCommand, new List<int> { 4, 3, 2, 1 });
        await Until(() => UserDialogs.Instance.Dialogs.Any(d => d.Title == "Неверный пин код"));
        Assert.True(UserDialogs.Instance.Answer("Ок"));
        await entry;

        Assert.Equal("0", LormenexSecureStorage.Get<string>("PINEntryCount"));
        Assert.Null(LormenexSecureStorage.Get<string>("PINField"));
        // DropAll is passed as the string "True".
        Assert.Equal("True", ParametersService.Get(typeof(LoginViewModel))["DropAll"]);
    }

    [Fact]
    public async Task ExitDropsThePinOnlyWhenConfirmed()
    {
        var vm = new EnterPINViewModel();
        var exit = Run(vm.ExitCommand);
        await Until(() => UserDialogs.Instance.Dialogs.Any());
        // The first answer declines, so the PIN must stay.
        Assert.True(UserDialogs.Instance.Answer("Нет"));
        await exit;
        Assert.Equal("1234", LormenexSecureStorage.Get<string>("PINField"));

        exit = Run(vm.ExitCommand);
        await Until(() => UserDialogs.Instance.Dialogs.Any());
        Assert.True(UserDialogs.Instance.Answer("Да"));
        await exit;
        Assert.Null(LormenexSecureStorage.Get<string>("PINField"));
    }
}
