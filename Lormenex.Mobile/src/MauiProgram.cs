namespace Lormenex.Mobile;

/// <summary>
/// The app's start: the platform calls CreateMauiApp, then makes the App from its services.
/// </summary>
public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();
        return builder.Build();
    }
}
