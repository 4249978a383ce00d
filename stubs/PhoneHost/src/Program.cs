// Stand-in for the phone that loads the app: starts it as the platform does, then takes typed commands.
using System.Globalization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Handlers;

namespace PhoneHost;

public static class Program
{
    public static void Main()
    {
        Platform.Install();
        var window = OnMain(Start);
        var screen = new Screen(window);
        Console.WriteLine($"phone: started; {Screen.Commands}");
        for (string line; (line = Console.ReadLine()?.Trim()) != null && line != "quit";)
        {
            var verb = line.Split(' ', 2)[0];
            var rest = line[verb.Length..].Trim();
            if (verb == "wait")
                Thread.Sleep(TimeSpan.FromSeconds(double.TryParse(rest, CultureInfo.InvariantCulture, out var s) ? s : 1));
            try
            {
                Console.WriteLine(OnMain(() => screen.Run(verb, rest)));
            }
            catch (Exception ex)
            {
                Console.WriteLine($"phone: fault: {ex.GetBaseException().Message}");
            }
        }
    }

    /// <summary>
    /// What the platform does at launch: builds the app from its MauiProgram, has its services make
    /// the Application, asks it for its window and tells the window it was created and is active.
    /// </summary>
    public static IWindow Start()
    {
        // The phone holds every assembly the app ships with; its XAML names some only by xmlns URI.
        foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.Maui.dll"))
            System.Reflection.Assembly.LoadFrom(file);
        var mauiApp = CreateMauiApp();
        var context = new MauiContext(mauiApp.Services);
        var app = mauiApp.Services.GetRequiredService<IApplication>();
        app.Handler = new ContextHandler(context);
        var window = app.CreateWindow(new ActivationState(context));
        window.Handler = new ContextHandler(context);
        window.Created();
        window.Activated();
        return window;
    }

    private static MauiApp CreateMauiApp() => Lormenex.Mobile.MauiProgram.CreateMauiApp();

    /// <summary>
    /// Gives an element the app's context (its services), as the platform's handlers do; it draws
    /// nothing and maps no property.
    /// </summary>
    private sealed class ContextHandler : ElementHandler<IElement, object>
    {
        public ContextHandler(IMauiContext context) : base(new PropertyMapper<IElement>()) => SetMauiContext(context);

        protected override object CreatePlatformElement() => new();
    }

    private static T OnMain<T>(Func<T> work) => MainThread.InvokeOnMainThreadAsync(work).GetAwaiter().GetResult();
}
