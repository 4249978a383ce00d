using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.Views;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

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

    [Fact]
    public async Task ANewerPublishedVersionIsOfferedOnTheSignInPage()
    {
        Environment.SetEnvironmentVariable("LORMENEX_LATESTVERSION", "9.0.0.0");
        try
        {
            await MainThread.InvokeOnMainThreadAsync(PhoneHost.Program.Start);
            var question = await Popup<QuestionPopupViewModel>();
            await Until(() => question.DescriptionField != null);

            Assert.Equal("update_text 9.0.0.0", question.DescriptionField);
            await Run(question.CancelCommand);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LORMENEX_LATESTVERSION", null);
        }
    }
}
