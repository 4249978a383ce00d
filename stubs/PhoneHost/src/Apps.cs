// Stand-in for the phone's other apps (browser, clipboard, dialer, maps): prints what they were asked to do.
namespace PhoneHost;

public class PrintingLauncher : ILauncher
{
    /// <summary>
    /// Always true in this stub, unlike MAUI's Launcher, which asks the platform whether an
    /// installed app can open the URI.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

    public Task<bool> OpenAsync(Uri uri) => Print($"phone: open {uri}");

    public Task<bool> OpenAsync(OpenFileRequest request) => Print($"phone: open file {request.File?.FullPath}");

    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);

    internal static Task<bool> Print(string line)
    {
        Console.WriteLine(line);
        return Task.FromResult(true);
    }
}

public class PrintingClipboard : IClipboard
{
    private string _text;

    public bool HasText => !string.IsNullOrEmpty(_text);

    public event EventHandler<EventArgs> ClipboardContentChanged;

    public Task SetTextAsync(string text)
    {
        _text = text;
        Console.WriteLine($"phone: clipboard holds {text}");
        ClipboardContentChanged?.Invoke(this, EventArgs.Empty);
        return Task.CompletedTask;
    }

    public Task<string> GetTextAsync() => Task.FromResult(_text);
}

public class PrintingPhoneDialer : IPhoneDialer
{
    /// <summary>
    /// Always true in this stub; in MAUI it depends on whether the device can place calls.
    /// </summary>
    public bool IsSupported => true;

    public void Open(string number) => Console.WriteLine($"phone: call {number}");
}

public class PrintingMap : IMap
{
    public Task OpenAsync(double latitude, double longitude, MapLaunchOptions options) => TryOpenAsync(latitude, longitude, options);

    public Task OpenAsync(Placemark placemark, MapLaunchOptions options) => TryOpenAsync(placemark, options);

    public Task<bool> TryOpenAsync(double latitude, double longitude, MapLaunchOptions options) =>
        PrintingLauncher.Print($"phone: map at {latitude}, {longitude} \"{options?.Name}\"");

    public Task<bool> TryOpenAsync(Placemark placemark, MapLaunchOptions options) =>
        PrintingLauncher.Print($"phone: map at {placemark?.Thoroughfare} \"{options?.Name}\"");
}
