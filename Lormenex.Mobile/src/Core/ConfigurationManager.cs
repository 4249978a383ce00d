using System.Reflection;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using Lormenex.Mobile.Models.BindableElements;
using Lormenex.Mobile.Models.Entitys;
using Newtonsoft.Json;

namespace Lormenex.Mobile;

/// <summary>
/// The app's settings. The first server, the client id and secret and the outside links come from
/// appsettings.json shipped inside the app, each replaced by an environment variable LORMENEX_NAME
/// when one is set (the latest version too, which it does not ship); the server list, the
/// selected server and the user's choices stay on the device in Preferences.
/// </summary>
public static class ConfigurationManager
{
    private static readonly Dictionary<string, string> ShippedSettings = ReadShippedSettings();

    private static List<ServerElement> _servers;
    private static ServerElement _baseAddress;

    public static string ClientId => Setting(nameof(ClientId));
    public static string ClientSecret => Setting(nameof(ClientSecret));
    public static string SupportMailto => Setting(nameof(SupportMailto));
    public static string ResetPasswordURI => Setting(nameof(ResetPasswordURI));
    public static string iOSApplicationId => Setting(nameof(iOSApplicationId));

    public const int MaxServersCount = 10;
    public const int PaginationOffset = 100;
    public const int PaginationLimit = 100;
    public const int MaxThreadCount = 4;
    public const int MaxGeocodingPointPerTime = 50;
    /// <summary>Seconds without news after which a vehicle counts as out of contact.</summary>
    public const int CarLostConnetionTime = 1800;
    public const string CarIconsFolderName = "CarIcons";

    public static string ApplicationLocalFolder => FileSystem.AppDataDirectory;

    public static TimeSpan Offset => DateManager.GetOffset();

    public static ApplicationVersion CurrentVersion { get; } = new(typeof(ConfigurationManager).Assembly.GetName().Version.ToString());

    /// <summary>No store is asked: the LatestVersion setting stands in for the published version; absent, the running one.</summary>
    public static ApplicationVersion LatestVersion => Setting(nameof(LatestVersion)) is { } latest ? new(latest) : CurrentVersion;

    /// <summary>Opens the store page of the app, given by the StoreUri setting.</summary>
    public static Task<bool> Update(string applicationId) => Launcher.TryOpenAsync(Setting("StoreUri") + applicationId);

    public static IAuthorizationTokenStorage AuthorizationTokenStorage => AccountManager.GetInstance();

    public static IHttpRequestConfiguration RequestConfiguration => new RequestConfiguration
    {
        BaseAddress = BaseAddress.ServerAddress,
        Timeout = 60,
        TimeoutBetweenRequest = 1000,
        RequestCount = 3,
        UserAgent = $"Lormenex.Mobile/{CurrentVersion}"
    };

    /// <summary>Addresses are looked up on the selected server too.</summary>
    public static IHttpRequestConfiguration GeocodingRequestConfiguration => RequestConfiguration;

    /// <summary>Until the user changes it, the list holds the shipped server alone, which cannot be edited.</summary>
    public static List<ServerElement> Servers
    {
        get => _servers ??= Read(nameof(Servers), new List<ServerElement> { new(Setting("ServerName"), Setting("ServerAddress"), false) });
        set => Write(nameof(Servers), _servers = value);
    }

    public static ServerElement BaseAddress
    {
        get => _baseAddress ??= Read(nameof(BaseAddress), Servers[0]);
        set => Write(nameof(BaseAddress), _baseAddress = value);
    }

    public static bool IsFavouriteCars
    {
        get => Preferences.Default.Get(nameof(IsFavouriteCars), false);
        set => Preferences.Default.Set(nameof(IsFavouriteCars), value);
    }

    public static Dictionary<EventType, bool> EventTypeFilterValues
    {
        get => Read(nameof(EventTypeFilterValues), new Dictionary<EventType, bool>());
        set => Write(nameof(EventTypeFilterValues), value);
    }

    private static string Setting(string name) =>
        Environment.GetEnvironmentVariable("LORMENEX_" + name.ToUpperInvariant()) ?? ShippedSettings.GetValueOrDefault(name);

    private static Dictionary<string, string> ReadShippedSettings()
    {
        using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Lormenex.Mobile.appsettings.json");
        using var reader = new StreamReader(stream);
        return JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
    }

    private static T Read<T>(string key, T defaultValue)
    {
        var json = Preferences.Default.Get<string>(key, null);
        return json == null ? defaultValue : JsonConvert.DeserializeObject<T>(json);
    }

    private static void Write<T>(string key, T value) => Preferences.Default.Set(key, JsonConvert.SerializeObject(value));
}
