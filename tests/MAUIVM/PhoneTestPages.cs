using System.Runtime.CompilerServices;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Dialogs;

// The app keeps process-wide state (the phone's stores, the selected server, the notification
// filter), so test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lormenex.Mobile.Tests.MAUIVM;

/// <summary>
/// Installs the phone's platform supply before any test runs: a view model finalized without it
/// kills the test host.
/// </summary>
internal static class PhoneSupply
{
    [ModuleInitializer]
    internal static void Install()
    {
        // Each run gets a phone of its own, so runs and a user's phone share no stored sign-in or server.
        Environment.SetEnvironmentVariable("PHONEHOST_DATA", Directory.CreateTempSubdirectory("phone-tests").FullName);
        PhoneHost.Platform.Install();
    }

    /// <summary>
    /// Waits until the work posted to the main thread so far has run.
    /// </summary>
    internal static Task Settle() => MainThread.InvokeOnMainThreadAsync(() => { });
}

/// <summary>
/// The phone's pages and popups are one app: tests that touch them run alone.
/// </summary>
[CollectionDefinition("Phone", DisableParallelization = true)]
public class PhoneCollection { }

public class ParamPage : ContentPage
{
    public ParamPage() => BindingContext = new ParamPageModel();
}

public class ParamPageModel : PageViewModel
{
    public TaskCompletionSource<int> Received { get; } = new();
    public override void OnSetNavigationParams() => Received.SetResult(GetParameter<int>("Id"));
    protected override void StateChanged(StateOfView state) { }
}

public class OtherPage : ContentPage { }

/// <summary>
/// Answers as soon as it has loaded: the "Text" parameter with a "!" added.
/// </summary>
public class EchoPopup : BasePopupView
{
    public EchoPopup() => BindingContext = new EchoPopupModel();
}

public class EchoPopupModel : PopupViewModel
{
    public override void OnSetNavigationParams() => OnDismiss(new DialogResult<string>(GetParameter<string>("Text") + "!"));
}
