/*
 * Base popup page that forwards page lifecycle to its PopupViewModel binding context and completes
 * an injected TaskCompletionSource when the view model raises Dismissed.
 * InjectTaskCompletionSource must be called before dismissal, or the result is dropped. Loading,
 * appearing and disappearing reach the view model after a 50 ms delay on a thread-pool thread.
 * Once the page is detached from its parent, it disposes its view model.
 */
using Lormenex.Mobile.MAUIVM.Core.EventsArgs;
using SyroNex.Popups;

namespace Lormenex.Mobile.MAUIVM.Core.BaseObjects;
public class BasePopupView : PopupPage, IDisposable
{
    private TaskCompletionSource<PopupDismissedEventArgs> _taskCompletionSource;

    public BasePopupView() {}

    public void InjectTaskCompletionSource(TaskCompletionSource<PopupDismissedEventArgs> taskCompletionSource)
    {
        _taskCompletionSource = taskCompletionSource;
    }

    /// <summary>
    /// Null when the binding context is not a PopupViewModel; the lifecycle forwarders then do
    /// nothing.
    /// </summary>
    public PopupViewModel ViewModel => base.BindingContext as PopupViewModel;

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        if (ViewModel != null)
        {
            // Subscribes each time the binding context becomes a PopupViewModel; the handler is
            // not removed here.
            ViewModel.Dismissed += ViewModel_Dismissed;
        }
    }

    private void ViewModel_Dismissed(object sender, PopupDismissedEventArgs e)
       => _taskCompletionSource?.SetResult(e);

    protected override void OnParentSet()
    {
        base.OnParentSet();
        _ = Task.Run(async () =>
        {
            await Task.Delay(50);
            // A null Parent after the delay means the popup was removed, so the view model is
            // disposed instead of loaded.
            if (Parent == null)
            {
                Dispose();
                return;
            }

            if (ViewModel != null)
            {
                await ViewModel.OnPageLoading();
            }
        });
    }

    protected override void OnAppearing()
    {
        _ = Task.Run(async () =>
        {
            await Task.Delay(50);
            if (ViewModel != null)
            {
                await ViewModel?.OnAppearing();
            }
        });
    }

    protected override void OnDisappearing()
    {
        _ = Task.Run(async () =>
        {
            await Task.Delay(50);
            if (ViewModel != null)
            {
                await ViewModel?.OnDisappearing();
            }
        });
    }

    protected override bool OnBackButtonPressed() => ViewModel.OnBackButtonPressed();

    public void Dispose() => ViewModel?.Dispose();
}
