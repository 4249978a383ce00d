/*
 * Drives the shell's about page, menu sign-out and forced re-sign-in against a shared test server,
 * answering the dialogs that the view models raise. Each test starts signed in as the demo
 * account. Shell() makes the shell the app's main page so that its polling starts, and the tests
 * then wait for the main page or the dialog queue to change. The refresh test shortens the
 * server's token lifetimes, and DisposeAsync puts them back for the class's later tests.
 */
using Controls.UserDialogs.Maui;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.Tests.Core;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.Views;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

namespace Lormenex.Mobile.Tests.ViewModels;

/// <summary>
/// The shell's about page and its ways out: the menu's sign-out and the forced re-sign-in.
/// </summary>
[Collection("Phone")]
public class ShellPagesTests : IClassFixture<FleetServer>, IAsyncLifetime
{
    private static readonly Localization.Localization Texts = new();
    private readonly Application _app = new() { Resources = new Lormenex.Mobile.Resources.Styles.AppResourceDictionary() };
    private readonly FleetServer _server;

    public ShellPagesTests(FleetServer server) => _server = server;

    /// <summary>
    /// xUnit runs this before every test, so each test, including the refresh one, begins with a
    /// live sign-in.
    /// </summary>
    public Task InitializeAsync() => AccountManager.GetInstance().Authorization("demo", "demo", default);

    public Task DisposeAsync()
    {
        // The server fixture is shared by all tests in the class, so clearing both settings keeps
        // the refresh test's short lifetimes from reaching the next test.
        _server.Settings["TokenLifetime"] = _server.Settings["RefreshLifetime"] = null;
        return Task.CompletedTask;
    }

    /// <summary>The shell as the main page, placed in a window as the phone places it, so it loads its model.</summary>
    private ShellViewModel Shell()
    {
        var shell = new ShellView();
        _ = new Window(shell);
        _app.MainPage = shell;
        return (ShellViewModel)shell.BindingContext;
    }

    private static async Task Answer(string button)
    {
        // Polls until any dialog is queued; Answer returns false when no shown dialog offers that
        // button, which fails the test.
        await Until(() => UserDialogs.Instance.Dialogs.Any());
        Assert.True(UserDialogs.Instance.Answer(button));
    }

    [Fact]
    public async Task About_shows_the_servers_text_with_the_support_mail_subject_and_the_version()
    {
        var vm = await Load(new AboutViewModel());

        Assert.Contains($"href=\"mailto:{ConfigurationManager.SupportMailto}?subject={Texts["mailTo_about_theme"]}\"", vm.AboutApplicationField.Html);
        Assert.Equal($"ver:{ConfigurationManager.CurrentVersion}", vm.VersionText);
    }

    [Fact]
    public async Task Sign_out_asks_first_then_drops_the_account_and_opens_the_sign_in_page()
    {
        var vm = Shell();
        // The header's counters come from the shell's first poll.
        await Until(() => vm.MediumStatusNotificationCount > 0, TimeSpan.FromSeconds(15));

        // The command is started but not awaited, since it waits on the confirmation that Answer
        // then replies to.
        var exit = Run(vm.GoToLogoutCommand);
        await Answer("Нет");
        await exit;
        // Declining leaves the account in place.
        Assert.False(AccountManager.GetInstance().IsEmpty);

        exit = Run(vm.GoToLogoutCommand);
        await Answer("Да");
        await exit;
        await Until(() => _app.MainPage is NavigationPage { CurrentPage: LoginView });
        Assert.True(AccountManager.GetInstance().IsEmpty);
        // The sign-in page is opened with DropAll set, which makes the login model wipe the
        // remembered sign-in (see SignInTests).
        Assert.Equal("True", ParametersService.Get(typeof(LoginViewModel))["DropAll"]);
    }

    [Fact]
    public async Task A_refused_token_refresh_asks_to_sign_in_again_and_opens_the_sign_in_page()
    {
        // A refresh lifetime of zero makes the server refuse every refresh.
        _server.Settings["TokenLifetime"] = "1";
        _server.Settings["RefreshLifetime"] = "0";
        // Signs in again so that the held token is issued under the shortened lifetimes.
        await AccountManager.GetInstance().Authorization("demo", "demo", default);
        Shell();

        // The shell's polls ask for the token; the refresh is tried five times, 5 s apart.
        await Until(() => _app.MainPage is NavigationPage { CurrentPage: LogoutView }, TimeSpan.FromSeconds(60));
        // The test calls the page's appearing handler itself; that handler is what raises the
        // re-sign-in question.
        await ((LogoutViewModel)((NavigationPage)_app.MainPage).CurrentPage.BindingContext).OnPageAppearing();
        await Until(() => UserDialogs.Instance.Dialogs.Any(d => d.Message == Texts["qst_reautorize"]));
        Assert.True(UserDialogs.Instance.Answer(Texts["btn_ok"]));
        await Until(() => _app.MainPage is NavigationPage { CurrentPage: LoginView });
        Assert.True(AccountManager.GetInstance().IsEmpty);
    }
}
