// Stand-in for the phone platform's services that plain net10.0 leaves unimplemented.
using System.Reflection;
using Microsoft.Maui.Controls.Internals;

namespace PhoneHost;

public static class Platform
{
    private static readonly object Gate = new();
    private static bool _installed;

    /// <summary>
    /// The folder that holds the stores and the app's folders: the PHONEHOST_DATA setting, else a
    /// folder under the temp dir.
    /// </summary>
    public static string DataFolder { get; private set; }

    public static MainLoop MainLoop { get; private set; }

    /// <summary>
    /// Installs the supply once; later calls do nothing.
    /// </summary>
    public static void Install()
    {
        lock (Gate)
        {
            if (_installed)
                return;
            DataFolder = Environment.GetEnvironmentVariable("PHONEHOST_DATA") is { Length: > 0 } folder
                ? folder
                : Path.Combine(Path.GetTempPath(), "PhoneHost");
            Directory.CreateDirectory(DataFolder);

            MainLoop = new MainLoop();
            DispatcherProvider.SetCurrent(MainLoop);
            CallInternal(typeof(MainThread), "SetCustomImplementation",
                new Func<bool>(() => MainLoop.IsMainThread), new Action<Action>(a => MainLoop.Dispatch(a)));
            CallInternal(typeof(Connectivity), "SetCurrent", new PhoneConnectivity());
            CallInternal(typeof(Preferences), "SetDefault", new FolderPreferences(DataFolder));
            CallInternal(typeof(SecureStorage), "SetDefault", new FolderSecureStorage(DataFolder));
            CallInternal(typeof(FileSystem), "SetCurrent", new FolderFileSystem(DataFolder));
            CallInternal(typeof(DeviceDisplay), "SetCurrent", new PhoneDisplay());
            CallInternal(typeof(Launcher), "SetDefault", new PrintingLauncher());
            CallInternal(typeof(Clipboard), "SetDefault", new PrintingClipboard());
            CallInternal(typeof(PhoneDialer), "SetDefault", new PrintingPhoneDialer());
            CallInternal(typeof(Map), "SetDefault", new PrintingMap());
            DependencyService.RegisterSingleton<IFontNamedSizeService>(new NamedSizes());
            _installed = true;
        }
    }

    /// <summary>
    /// MAUI keeps these setters internal; a phone platform calls them, so the stand-in does too.
    /// </summary>
    private static void CallInternal(Type type, string method, params object[] args) =>
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, args);
}
