using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Services;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.BindableElements;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;

namespace Lormenex.Mobile.Tests.Core;

/// <summary>
/// The replacement server started in-process, the app pointed at it, signed in as "demo" and with
/// the fleet downloaded into the local cache, as the loading page does.
/// </summary>
public sealed class FleetServer : IAsyncLifetime
{
    private WebApplication _server;
    private string _savedBaseAddress;

    public string Address { get; private set; }

    /// <summary>The server's settings, read at each request (token lifetimes).</summary>
    public IConfiguration Settings => _server.Configuration;

    public async Task InitializeAsync()
    {
        PhoneHost.Platform.Install();
        // The pages and tabs take their colours from the application's resources.
        if (Application.Current == null)
            _ = new Application { Resources = new Lormenex.Mobile.Resources.Styles.AppResourceDictionary() };
        _server = await Server.Program.Start();
        Address = _server.Urls.First();
        _savedBaseAddress = Preferences.Default.Get<string>("BaseAddress", null);
        ConfigurationManager.BaseAddress = new ServerElement("test", Address);
        DataService.Init();
        await AccountManager.GetInstance().Authorization("demo", "demo", default);
        Assert.True(AccountManager.GetInstance().Result.Authorized, AccountManager.GetInstance().Result.AuthorizationMessage);
        // As the loading page does, phones cached by an earlier sign-in (another server or account) are dropped.
        LocalCacheService.RemoveCache(PhoneNumberRepository.DRIVER_PHONES);
        Assert.True(await CarRepository.Download(default));
        Assert.True(await GroupsRepository.Download(default));
        Assert.True(await CarTypesRepository.Download(default));
        Assert.True(await CarSensorRepository.Download(default));
        Assert.True(await DriverRepository.Download(default));
        Assert.True(await CarDriverHistoryRepository.Download(default));
        Assert.True(await new CarCurrentStateRepository(false).Download(default));
        Assert.True(await NotificationTypesRepository.Download(default));
    }

    /// <summary>The selected server is set back, so the app on this machine keeps its own.</summary>
    public async Task DisposeAsync()
    {
        if (_savedBaseAddress == null)
            Preferences.Default.Remove("BaseAddress");
        else
            Preferences.Default.Set("BaseAddress", _savedBaseAddress);
        await _server.StopAsync();
    }
}

[CollectionDefinition("FleetServer", DisableParallelization = true)]
public class FleetServerCollection : ICollectionFixture<FleetServer> { }
