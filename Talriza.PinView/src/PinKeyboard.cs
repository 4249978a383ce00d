/*
 * Builds a PIN pad of round buttons in four rows: 1-2-3, 4-5-6, 7-8-9, and exit-0-erase. Taps are
 * reported both as .NET events and as bindable ICommands. The constructor lays out every row once
 * through PrintKeyBoard. Each digit button comes from CreateButton, which records it in _borders
 * and routes its taps to Tapped. A tap raises the event, then runs the bound command if it can
 * execute, then fades the tapped border. Later ButtonColor changes reach the recorded digit
 * borders through a static property-changed callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Shapes;

namespace Talriza.PinView;

public class PinKeyboard : ContentView
{

    /// <summary>
    /// The default fill is #cccccc, and digit buttons take it at construction. The callback
    /// repaints the existing digit buttons whenever the value changes afterwards.
    /// </summary>
    public static readonly BindableProperty ButtonColorProperty = BindableProperty.Create(
        nameof(ButtonColor),
        typeof(Color),
        typeof(PinKeyboard),
        Color.FromHex("#cccccc"),
        BindingMode.OneWay,
        null,
        ButtonColorPropertyChanged);

    /// <summary>
    /// The command receives the tapped digit, 0 to 9, as a boxed int parameter.
    /// </summary>
    public static readonly BindableProperty CurrentDigitClickCommandProperty = BindableProperty.Create(
    nameof(CurrentDigitClickCommand),
    typeof(ICommand),
    typeof(PinKeyboard),
    null,
    BindingMode.OneWay);

    /// <summary>
    /// Executed with a null parameter when the erase button is tapped.
    /// </summary>
    public static readonly BindableProperty BackButtonClickCommandProperty = BindableProperty.Create(
        nameof(BackButtonClickCommand),
        typeof(ICommand),
        typeof(PinKeyboard),
        null,
        BindingMode.OneWay);

    /// <summary>
    /// Executed with a null parameter when the exit button is tapped.
    /// </summary>
    public static readonly BindableProperty ExitButtonClickCommandProperty = BindableProperty.Create(
     nameof(ExitButtonClickCommand),
     typeof(ICommand),
     typeof(PinKeyboard),
     null,
     BindingMode.OneWay);

    /// <summary>
    /// Each event is raised before the matching command runs, and it carries the digit value for
    /// digit taps.
    /// </summary>
    public event EventHandler<int>? CurrentDigitTapped;
    public event EventHandler? BackButtonTapped;
    public event EventHandler? ExitButtonTapped;

    // Поля
    VerticalStackLayout _content;
    /// <summary>
    /// Holds only the ten digit borders; the exit and erase borders are never added, so ButtonColor
    /// never reaches them.
    /// </summary>
    List<Border> _borders;

    // Конструктор
    public PinKeyboard()
    {
        _content = new VerticalStackLayout
        {
            Padding = 5,
            Spacing = 20,
        };

        Content = _content;
        // _borders must exist before PrintKeyBoard, because every CreateButton call appends to it.
        _borders = new List<Border>();

        PrintKeyBoard();
    }

    public ICommand CurrentDigitClickCommand
    {
        get => (ICommand)GetValue(CurrentDigitClickCommandProperty);
        set => SetValue(CurrentDigitClickCommandProperty, value);
    }

    public ICommand BackButtonClickCommand
    {
        get => (ICommand)GetValue(BackButtonClickCommandProperty);
        set => SetValue(BackButtonClickCommandProperty, value);
    }

    public ICommand ExitButtonClickCommand
    {
        get => (ICommand)GetValue(ExitButtonClickCommandProperty);
        set => SetValue(ExitButtonClickCommandProperty, value);
    }

    public Color ButtonColor
    {
        get => (Color)GetValue(ButtonColorProperty);
        set => SetValue(ButtonColorProperty, value);
    }

    // Методы

    // Печать разметки
    private void PrintKeyBoard()
    {
        _borders.Clear();

        var line1 = new HorizontalStackLayout()
        {
            Spacing = 20,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        line1.Children.Add(CreateButton("1"));
        line1.Children.Add(CreateButton("2"));
        line1.Children.Add(CreateButton("3"));

        var line2 = new HorizontalStackLayout()
        {
            Spacing = 20,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        line2.Children.Add(CreateButton("4"));
        line2.Children.Add(CreateButton("5"));
        line2.Children.Add(CreateButton("6"));

        var line3 = new HorizontalStackLayout()
        {
            Spacing = 20,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        line3.Children.Add(CreateButton("7"));
        line3.Children.Add(CreateButton("8"));
        line3.Children.Add(CreateButton("9"));

        // Uses the same circular sizing as the digit buttons, but shows an icon and has no
        // ButtonColor background.
        var exitButtonBorder = new Border()
        {
            HeightRequest = ScreenSizeValues.ScreenWidthPercent20,
            WidthRequest = ScreenSizeValues.ScreenWidthPercent20,
            StrokeShape = new RoundRectangle
            {
                CornerRadius = ScreenSizeValues.ScreenWidthPercent20 / 2
            },
            Stroke = Brush.Transparent,
            Padding = 15,
            Content = new Image
            {
                Source = ImageSource.FromFile("icon_exit.svg"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            }
        };

        // Выход
        exitButtonBorder.GestureRecognizers.Add(
            new TapGestureRecognizer()
            {
                Command = new Command(ExitTapped),
                CommandParameter = exitButtonBorder
            });

        var deleteButtonBorder = new Border()
        {
            HeightRequest = ScreenSizeValues.ScreenWidthPercent20,
            WidthRequest = ScreenSizeValues.ScreenWidthPercent20,
            StrokeShape = new RoundRectangle
            {
                CornerRadius = ScreenSizeValues.ScreenWidthPercent20 / 2
            },
            Stroke = Brush.Transparent,
            Padding = 15,
            Content = new Image
            {
                Source = ImageSource.FromFile("icon_back.svg"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            }
        };

        // Стирать
        deleteButtonBorder.GestureRecognizers.Add(
            new TapGestureRecognizer()
            {
                Command = new Command(BackTapped),
                CommandParameter = deleteButtonBorder
            });

        var line4 = new HorizontalStackLayout()
        {
            Spacing = 20,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        line4.Children.Add(exitButtonBorder);
        line4.Children.Add(CreateButton("0"));
        line4.Children.Add(deleteButtonBorder);

        // Rows are added top to bottom, which gives the usual phone-keypad order with 0 centred in
        // the last row.
        _content.Add(line1);
        _content.Add(line2);
        _content.Add(line3);
        _content.Add(line4);
    }

    private void BackTapped(object obj)
    {
        // The event fires first, then the command with a null parameter, and the fade runs last.
        BackButtonTapped?.Invoke(this, EventArgs.Empty);
        RaiseCommand(BackButtonClickCommand, null);

        Task task = Task.Factory.StartNew(async () => await Animate((Border)obj));
        Task.WaitAll(task);
    }

    private void ExitTapped(object obj)
    {
        // The event fires first, then the command with a null parameter, and the fade runs last.
        ExitButtonTapped?.Invoke(this, EventArgs.Empty);
        RaiseCommand(ExitButtonClickCommand, null);

        Task task = Task.Factory.StartNew(async () => await Animate((Border)obj));
        Task.WaitAll(task);
    }

    private Border CreateButton(string text)
    {
        // The size comes from ScreenSizeValues. For example, a 1080-pixel-wide display at density
        // 3 is 360 units wide, giving 72-unit squares with corner radius 36, which draw as
        // circles.
        var border = new Border()
        {
            HeightRequest = ScreenSizeValues.ScreenWidthPercent20,
            WidthRequest = ScreenSizeValues.ScreenWidthPercent20,
            StrokeShape = new RoundRectangle
            {
                CornerRadius = ScreenSizeValues.ScreenWidthPercent20 / 2
            },
            Stroke = Brush.Transparent,
            Content = new Label()
            {
                Text = text,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 48,
                TextColor = Color.FromHex("#696969"),
            },
            Background = ButtonColor,
        };

        // The border itself is the command parameter, so Tapped can read its label and animate
        // that same border.
        border.GestureRecognizers.Add(
            new TapGestureRecognizer()
            {
                Command = new Command(Tapped),
                CommandParameter = border
            });

        _borders.Add(border);
        return border;
    }

    private void Tapped(object obj)
    {
        // Anything other than a Border holding a Label is ignored silently; the icon buttons never
        // arrive here because they use their own handlers.
        if (obj is not Border border)
            return;

        if (border.Content is not Label label)
            return;

        // This check guards the int.Parse calls. Labels here are single digits, so tapping "7"
        // sends 7 to both the event and the command.
        if (IsDigitsOnly(label.Text))
        {
            CurrentDigitTapped?.Invoke(this, int.Parse(label.Text));
            RaiseCommand(CurrentDigitClickCommand, int.Parse(label.Text));
        }

        Task task = Task.Factory.StartNew(async () => await Animate(border));
        Task.WaitAll(task);
    }

    private bool IsDigitsOnly(string str)
    {
        // Only ASCII '0' to '9' pass, so other Unicode digits fail; an empty string returns true
        // because the loop never runs.
        foreach (char c in str)
        {
            if (c < '0' || c > '9')
                return false;
        }

        return true;
    }

    // Анимация
    private async Task Animate(Border border)
    {
        // Dims the border to 30% opacity over 100 ms, then restores full opacity over another 100
        // ms, 200 ms in all.
        await border.FadeTo(0.3, 100);
        await border.FadeTo(1, 100);
    }

    // Изменение цвета
    private static void ButtonColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Registered for PinKeyboard only; the check binds the keyboard used below.
        if (bindable is not PinKeyboard keyboard)
            return;

        // Only digit borders created so far are repainted, and newValue is cast directly to Color.
        foreach (var item in keyboard._borders)
        {
            item.Background = (Color)newValue;
        }
    }

    private void RaiseCommand(ICommand command, object parameter)
    {
        // A null command, or one whose CanExecute returns false for this parameter, is skipped
        // without notice.
        if (command != null && command.CanExecute(parameter))
        {
            command.Execute(parameter);
        }
    }
}
