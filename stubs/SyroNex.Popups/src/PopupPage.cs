// Stand-in for SyroNex.Popups' PopupPage: a content page shown over the current page by PopupService.
using System.Windows.Input;

namespace SyroNex.Popups;

public class PopupPage : ContentPage
{
    public static readonly BindableProperty BackgroundClickedCommandProperty =
        BindableProperty.Create(nameof(BackgroundClickedCommand), typeof(ICommand), typeof(PopupPage));

    /// <summary>
    /// Runs when the area around the popup is tapped.
    /// </summary>
    public ICommand BackgroundClickedCommand
    {
        get => (ICommand)GetValue(BackgroundClickedCommandProperty);
        set => SetValue(BackgroundClickedCommandProperty, value);
    }

    /// <summary>
    /// A tap on the background: runs the command when it can run.
    /// </summary>
    public void SendBackgroundClicked()
    {
        if (BackgroundClickedCommand?.CanExecute(null) == true)
            BackgroundClickedCommand.Execute(null);
    }
}
