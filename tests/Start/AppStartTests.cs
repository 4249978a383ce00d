using Lormenex.Mobile.Views;

namespace Lormenex.Mobile.Tests.Start;

/// <summary>
/// The app's start as the phone runs it: MauiProgram, the App from its services, its window.
/// </summary>
[Collection("Phone")]
public class AppStartTests
{
    [Fact]
    public async Task StartShowsTheSignInPage()
    {
        var window = (Window)await MainThread.InvokeOnMainThreadAsync(PhoneHost.Program.Start);

        var navigation = Assert.IsType<NavigationPage>(window.Page);
        Assert.IsType<LoginView>(navigation.CurrentPage);
        // No store or server tells of a newer version, so the check a second after start asks nothing.
        await Task.Delay(1500);
        Assert.DoesNotContain(SyroNex.Popups.PopupService.Current.PopupStack, popup => popup is Lormenex.Mobile.Views.PopupViews.QuestionPopupView);
    }
}
