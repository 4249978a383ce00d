/*
 * Starts the phone app with two servers configured and exercises the sign-in settings page. The
 * tests cover adding, selecting, editing and deleting servers, form validation, and the server
 * limit. InitializeAsync sets the server list and the selected address, starts the app on the main
 * thread, then hides every popup left on the stack. Tests open settings from the login model,
 * start commands that wait on a popup or dialog without awaiting them, answer that popup or
 * dialog, then check ConfigurationManager.RequestConfiguration and the list and selection saved in
 * Preferences.
 */
using Controls.UserDialogs.Maui;
using Lormenex.Mobile.Models.BindableElements;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using SyroNex.Popups;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

namespace Lormenex.Mobile.Tests.ViewModels;

/// <summary>
/// The sign-in page's server settings, opened from the started app.
/// </summary>
[Collection("Phone")]
public class ServerSettingsTests : IAsyncLifetime
{
    public async Task InitializeAsync()
    {
        // Two servers, the first of which is made the selected one below.
        ConfigurationManager.Servers = [new("Local", "https://localhost:1/", false), new("Second", "https://localhost:2/")];
        ConfigurationManager.BaseAddress = ConfigurationManager.Servers[0];
        await MainThread.InvokeOnMainThreadAsync(PhoneHost.Program.Start);
        // Popups left from the start are hidden so tests find their own on top.
        while (PopupService.Current.PopupStack.Count > 0)
            await PopupService.Current.HidePopupAsync();
    }

    public Task DisposeAsync() => Task.CompletedTask;

    private static async Task<LoginPageSettingsViewModel> OpenSettings()
    {
        // Waits for the login model, runs its settings command, then waits for the settings model.
        await Run((await Shown<LoginViewModel>()).OpenSettingsCommand);
        return await Shown<LoginPageSettingsViewModel>();
    }

    [Fact]
    public async Task AddedServerIsSelectedKeptAndDeletedAfterTheQuestion()
    {
        var vm = await OpenSettings();
        var add = Run(vm.AddServerButtonCommand);
        var form = await Popup<AddEditServerPopupViewModel>();
        (form.ServerNameField, form.ServerAddressField) = ("Third", "localhost:3/");
        await Run(form.SetServerDataCommand);
        await add;

        // The new server is the last option; selection is set through the property and then
        // through the command.
        var third = vm.SelectedItem = vm.RadioDataField.Last();
        vm.SelectedItemCommand.Execute(third);
        Assert.Equal("https://localhost:3/", ConfigurationManager.RequestConfiguration.BaseAddress);
        Assert.Contains("Third", Preferences.Default.Get<string>("BaseAddress", null));
        // Counting "ServerName" in the saved string counts servers: three occurrences split it
        // into four pieces, minus one gives 3.
        Assert.Equal(3, Preferences.Default.Get<string>("Servers", null).Split("ServerName").Length - 1);

        vm.DeleteServerButtonCommand.Execute(third);
        await Until(() => UserDialogs.Instance.Dialogs.Any(d => d.Message == "Удалить запись?"));
        Assert.True(UserDialogs.Instance.Answer("Да"));
        // The list is saved last, after the selected server: its two entries mean the deletion is done.
        await Until(() => Preferences.Default.Get<string>("Servers", null).Split("ServerName").Length - 1 == 2);
        // Deleting the selected third server moves the selection to the second.
        Assert.Equal("https://localhost:2/", ConfigurationManager.RequestConfiguration.BaseAddress);
    }

    [Fact]
    public async Task DeletingAnotherServerKeepsTheSelectedOne()
    {
        // A third server is added before opening, so index 1 is Second and not the selected one.
        ConfigurationManager.Servers = [.. ConfigurationManager.Servers, new("Third", "https://localhost:3/")];
        var vm = await OpenSettings();

        vm.DeleteServerButtonCommand.Execute(vm.RadioDataField[1]);
        await Until(() => UserDialogs.Instance.Dialogs.Any(d => d.Message == "Удалить запись?"));
        Assert.True(UserDialogs.Instance.Answer("Да"));
        // The list is saved last, after the selected server: its two entries mean the deletion is done.
        await Until(() => Preferences.Default.Get<string>("Servers", null).Split("ServerName").Length - 1 == 2);

        Assert.Equal("https://localhost:1/", ConfigurationManager.RequestConfiguration.BaseAddress);
        // Only the first remaining option is selected.
        Assert.Equal(new[] { true, false }, vm.RadioDataField.Select(option => option.IsSelected));
    }

    [Fact]
    public async Task EditingTheSelectedServerAfterARestartMovesTheNextSignIn()
    {
        // At the next start the selected server is read back apart from the list.
        ConfigurationManager.BaseAddress = new ServerElement("Second", "https://localhost:2/");
        var vm = await OpenSettings();

        // The selection is set after the page opens; it must be the very instance of option 1.
        await Until(() => vm.SelectedItem != null);
        Assert.Same(vm.RadioDataField[1], vm.SelectedItem);
        vm.EditServerButtonCommand.Execute(vm.RadioDataField[1]);
        var form = await Popup<AddEditServerPopupViewModel>();
        await Until(() => form.ServerNameField == "Second");
        // Only the address of the selected server is changed, and the request base address must
        // follow it.
        form.ServerAddressField = "localhost:4/";
        await Run(form.SetServerDataCommand);

        await Until(() => ConfigurationManager.RequestConfiguration.BaseAddress == "https://localhost:4/");
    }

    [Fact]
    public async Task FormKeepsABadServerAndSaysWhyOneFieldAtATime()
    {
        var vm = await OpenSettings();
        var add = Run(vm.AddServerButtonCommand);
        var form = await Popup<AddEditServerPopupViewModel>();

        (form.ServerNameField, form.ServerAddressField) = (" ", "a b");
        await Run(form.SetServerDataCommand);
        Assert.Equal((true, false), (form.ServerNameHasError, form.HasError));
        form.ServerNameField = "Name";
        // With a name given, the second save flags the address through HasError.
        await Run(form.SetServerDataCommand);
        Assert.Equal((false, true), (form.ServerNameHasError, form.HasError));

        // Neither failed save added a server.
        Assert.Equal(2, vm.RadioDataField.Count);
        await Run(form.CancelCommand);
        await add;
    }

    [Fact]
    public async Task NoServerIsAddedPastTheLimit()
    {
        // Fills the list to exactly MaxServersCount.
        ConfigurationManager.Servers = Enumerable.Range(0, ConfigurationManager.MaxServersCount).Select(i => new ServerElement($"S{i}", $"https://localhost:{i}/")).ToList();
        var vm = await OpenSettings();

        var add = Run(vm.AddServerButtonCommand);
        await Until(() => UserDialogs.Instance.Dialogs.Any(d => d.Message.StartsWith("Количество записей")));
        Assert.True(UserDialogs.Instance.Answer("Ок"));
        await add;
        // The refused add opens no form.
        Assert.Empty(PopupService.Current.PopupStack);
    }
}
