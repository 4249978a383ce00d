using Lormenex.Mobile.Models;
using System.Reflection;
using CommunityToolkit.Mvvm.Input;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using SyroNex.Popups;

namespace Lormenex.Mobile.Tests.ViewModels;

internal static class ViewModelKit
{
    /// <summary>
    /// The notification filter lives as long as the process; pages built by earlier tests, long
    /// gone, would still reload on its changes against this test's server. A test that changes it
    /// starts from a filter that is reset and heard by no one yet.
    /// </summary>
    internal static void FreshNotificationFilter()
    {
        NotificationFilterManager.Initialize();
        typeof(NotificationFilterManager).GetField(nameof(NotificationFilterManager.FilterChanged), BindingFlags.Instance | BindingFlags.NonPublic)!
            .SetValue(NotificationFilterManager.GetInstance(), null);
    }

    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

    /// <summary>
    /// Hands the view model its navigation parameters, as the opener does, and awaits its loading.
    /// </summary>
    internal static async Task<T> Load<T>(T vm, Dictionary<string, object> parameters = null) where T : BaseViewModel
    {
        ParametersService.Set(new ParametersInfo(typeof(T).Name, parameters ?? new()));
        await (Task)typeof(BaseViewModel).GetMethod("LoadDataAsync", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(vm, null)!;
        await MainThread.InvokeOnMainThreadAsync(() => { });
        return vm;
    }

    internal static Task Run(System.Windows.Input.ICommand command, object parameter = null) =>
        ((IAsyncRelayCommand)command).ExecuteAsync(parameter);

    /// <summary>The view model of the popup on top, once one of type T is shown.</summary>
    internal static async Task<T> Popup<T>(TimeSpan? wait = null) where T : class
    {
        T vm = null;
        await Until(() => (vm = PopupService.Current.PopupStack.LastOrDefault()?.BindingContext as T) != null, wait);
        return vm;
    }

    /// <summary>The view model of the page the app shows, once it is of type T.</summary>
    internal static async Task<T> Shown<T>(TimeSpan? wait = null) where T : class
    {
        T vm = null;
        await Until(() => Application.Current.MainPage is { } main
            && (vm = (main.Navigation.ModalStack.LastOrDefault() ?? (main as NavigationPage)?.CurrentPage ?? main).BindingContext as T) != null, wait);
        return vm;
    }

    internal static async Task Until(Func<bool> condition, TimeSpan? wait = null)
    {
        var end = DateTime.UtcNow + (wait ?? Wait);
        while (!condition())
        {
            if (DateTime.UtcNow > end)
                throw new TimeoutException();
            await Task.Delay(20);
        }
    }
}
