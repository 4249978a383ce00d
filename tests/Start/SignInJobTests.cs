/*
 * Runs sign-in end to end against the in-process server. InitializeAsync starts the server, points
 * ConfigurationManager.BaseAddress at it, clears stored credentials and PIN, hides leftover popups
 * and starts the app, in that order. Each test then drives view models through their commands
 * using the ViewModelKit helpers Shown, Popup, Run and Until. PassNews is the step the sign-in
 * flows share, going from the news popup to the shell.
 */
using Lormenex.Mobile.Additional.Common;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.BindableElements;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.ViewModels.PinPad;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Microsoft.AspNetCore.Builder;
using SyroNex.Popups;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

namespace Lormenex.Mobile.Tests.Start;

/// <summary>
/// Sign-in and PIN as a user runs them: the app started as the phone starts it, against the
/// replacement server in-process.
/// </summary>
[Collection("Phone")]
public class SignInJobTests : IAsyncLifetime
{
    /// <summary>
    /// This is the longer wait allowed for the news popup, which appears only after sign-in.
    /// </summary>
    private static readonly TimeSpan Loading = TimeSpan.FromSeconds(15);
    private WebApplication _server;

    public async Task InitializeAsync()
    {
        PhoneHost.Platform.Install();
        _server = await Server.Program.Start();
        ConfigurationManager.BaseAddress = new ServerElement("test", _server.Urls.First());
        // These stored keys would otherwise let a remembered sign-in or PIN from an earlier test
        // change which page the start shows.
        foreach (var key in new[] { "LoginField", "PasswordField", "RememberMeField", "PINField", "PINEntryCount" })
            LormenexSecureStorage.Remove(key);
        // Popups left open by an earlier test are hidden one at a time until the stack is empty.
        while (PopupService.Current.PopupStack.Count > 0)
            await PopupService.Current.HidePopupAsync();
        // The app starts only after the server address is set and storage is cleared, so it starts
        // with no stored sign-in.
        await MainThread.InvokeOnMainThreadAsync(PhoneHost.Program.Start);
    }

    public async Task DisposeAsync() => await _server.StopAsync();

    /// <summary>Goes on through the unread news popup, confirmed, to the main shell.</summary>
    private static async Task<ShellViewModel> PassNews(int unread)
    {
        var news = await Popup<NewsPopupViewModel>(Loading);
        // The news list fills after the popup appears, so its count is polled until it matches the
        // expected number of unread items.
        await Until(() => news.NewsListField.Count == unread);
        await Run(news.OkCommand);
        return await Shown<ShellViewModel>();
    }

    [Fact]
    public async Task DemoSignInLoadsTheFleetMarksNewsReadAndCountsUnreadNotifications()
    {
        // The demo account has two unread news items on sign-in.
        await Run((await Shown<LoginViewModel>()).LoginDemoCommand);
        var shell = await PassNews(2);

        var unread = await NotificationStatisticsRepository.GetUnreadStatistics(default);
        // At least one unread notification must exist, so that the badge check below compares
        // nonzero figures.
        Assert.True(unread.Info + unread.Warning + unread.Emergency > 0);
        // The shell's three counts are compared as a tuple with the info, warning and emergency
        // figures, polled for up to ten seconds.
        await Until(() => (shell.LowStatusNotificationCount, shell.MediumStatusNotificationCount, shell.HightStatusNotificationCount)
            == (unread.Info, unread.Warning, unread.Emergency), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task WrongPasswordShowsTheServersRefusal()
    {
        var login = await Shown<LoginViewModel>();
        (login.LoginField, login.PasswordField) = ("demo", "wrong");
        // The sign-in is started but not awaited, because it stays pending until the refusal popup
        // is closed.
        var signIn = Run(login.LoginCommand);

        var refusal = await Popup<TaskCompletePopupViewModel>();
        await Until(() => refusal.DataField != null);
        // The expected text is the incorrect_credentials entry from a new Localization instance.
        Assert.Equal(new Localization.Localization()["incorrect_credentials"], refusal.DataField);
        await Run(refusal.CompleteCommand);
        await signIn;
    }

    [Fact]
    public async Task RememberedSignInMakesAPinThatTheNextStartAsksFor()
    {
        var login = await Shown<LoginViewModel>();
        (login.LoginField, login.PasswordField, login.RememberMeField) = ("dispatcher", "fleet-2026", true);
        await Run(login.LoginCommand);
        // The new PIN is given to the completion command as the digit list 1, 2, 3, 4.
        await Run((await Shown<CreatePINViewModel>()).PinInputCompleteCommand, new List<int> { 1, 2, 3, 4 });
        await PassNews(2);

        // A second start, with the remembered sign-in stored, opens the PIN entry page instead of
        // the login page.
        await MainThread.InvokeOnMainThreadAsync(PhoneHost.Program.Start);
        await Run((await Shown<EnterPINViewModel>()).PinInputCompleteCommand, new List<int> { 1, 2, 3, 4 });
        // The news read at the first sign-in is not shown again.
        await PassNews(1);
        // The dispatcher has one unread warning alone, so the header shows that badge alone.
        var badges = ((Layout)((Grid)((Shell)Application.Current.MainPage).FlyoutHeader).Children[1]).Children.Cast<Label>();
        // The badge visibility is polled for up to ten seconds, because the counts arrive after
        // the shell is shown.
        await Until(() => badges.Select(b => b.IsVisible).SequenceEqual(new[] { false, true, false }), TimeSpan.FromSeconds(10));
    }
}
