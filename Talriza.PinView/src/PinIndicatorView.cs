/*
 * Shows a row of circular indicators that fill as PIN digits are entered, then recolors all of
 * them to show success or failure. The shapes are kept in _pinShapes and copied into the
 * horizontal layout by RePaint, so each rebuild by CreatePinShapes is followed by RePaint. Push
 * and Pop move the _step cursor to fill or empty one shape at a time. Setting PinValuePositive to
 * true or false colors every shape in turn and then raises the matching event, and setting it to
 * null resets the row through Clear.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using System.Windows.Input;

namespace Talriza.PinView;

public class PinIndicatorView : ContentView
{
    /// <summary>
    /// Bounds for the number of shapes; PinValueCountPropertyChanged and Clear clamp to this range,
    /// so 12 gives 8 shapes and 1 gives 3.
    /// </summary>
    private const int MIN_PIN_COUNT = 3; 
    private const int MAX_PIN_COUNT = 8;

    public event EventHandler PinPositiveEvent;
    public event EventHandler PinNegativeEvent;
    #region Property
    /// <summary>
    /// Tri-state result: null means no result yet, true or false starts the colored sequence in
    /// PinValuePositivePropertyChanged.
    /// </summary>
    public static readonly BindableProperty PinValuePositiveProperty = BindableProperty.Create(nameof(PinValuePositive), typeof(bool?), typeof(PinIndicatorView),
               defaultValue: null, propertyChanged: PinValuePositivePropertyChanged, defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Each change rebuilds and repaints the shapes through PinValueCountPropertyChanged.
    /// </summary>
    public static readonly BindableProperty PinValueCountProperty = BindableProperty.Create(nameof(PinValueCount), typeof(int), typeof(PinIndicatorView), 3, BindingMode.OneWay, propertyChanged: PinValueCountPropertyChanged);

    /// <summary>
    /// Size and the colors below have no change handler; they are read only when shapes are built
    /// or recolored, so existing shapes keep their old values until the next rebuild or Push, Pop
    /// or result.
    /// </summary>
    public static readonly BindableProperty PinShapeSizeProperty = BindableProperty.Create(nameof(PinShapeSize), typeof(double), typeof(PinIndicatorView), ScreenSizeValues.ScreenWidthPercent8);
    public static readonly BindableProperty PinBorderColorProperty = BindableProperty.Create(nameof(PinBorderColor), typeof(Color), typeof(PinIndicatorView), Color.FromHex("#696969"));
    public static readonly BindableProperty PinNoInputColorProperty = BindableProperty.Create(nameof(PinNoInputColor), typeof(Color), typeof(PinIndicatorView), Color.FromHex("#e6e6e6"));
    public static readonly BindableProperty PinInputColorProperty = BindableProperty.Create(nameof(PinInputColor), typeof(Color), typeof(PinIndicatorView), Color.FromHex("#0000ff"));
    public static readonly BindableProperty PinPositiveColorProperty = BindableProperty.Create(nameof(PinPositiveColor), typeof(Color), typeof(PinIndicatorView), Color.FromHex("#008000"));
    public static readonly BindableProperty PinNegativeColorProperty = BindableProperty.Create(nameof(PinNegativeColor), typeof(Color), typeof(PinIndicatorView), Color.FromHex("#ff0000"));
    public static readonly BindableProperty PinInputCommandProperty = BindableProperty.Create(nameof(PinInputCommand), typeof(ICommand), typeof(PinIndicatorView), null, BindingMode.OneWay);

    public int PinValueCount
    {
        get { return (int)GetValue(PinValueCountProperty); }
        set { SetValue(PinValueCountProperty, value); }
    }

    public double PinShapeSize
    {
        get { return (double)GetValue(PinShapeSizeProperty); }
        set { SetValue(PinShapeSizeProperty, value); }
    }

    public Color PinBorderColor
    {
        get { return (Color)GetValue(PinBorderColorProperty); }
        set { SetValue(PinBorderColorProperty, value); }
    }

    public Color PinNoInputColor
    {
        get { return (Color)GetValue(PinNoInputColorProperty); }
        set { SetValue(PinNoInputColorProperty, value); }
    }

    public Color PinInputColor
    {
        get { return (Color)GetValue(PinInputColorProperty); }
        set { SetValue(PinInputColorProperty, value); }
    }

    public Color PinPositiveColor
    {
        get { return (Color)GetValue(PinPositiveColorProperty); }
        set { SetValue(PinPositiveColorProperty, value); }
    }

    public Color PinNegativeColor
    {
        get { return (Color)GetValue(PinNegativeColorProperty); }
        set { SetValue(PinNegativeColorProperty, value); }
    }

    public ICommand PinInputCommand
    {
        get { return (ICommand)GetValue(PinInputCommandProperty); }
        set { SetValue(PinInputCommandProperty, value); }
    }
    #endregion

    private HorizontalStackLayout _contantLayout;

    /// <summary>
    /// Holds the shapes in display order; _step indexes into this list.
    /// </summary>
    private List<Border> _pinShapes;
   
    public PinIndicatorView()
    {
        _pinShapes = new List<Border>();

        _contantLayout = new HorizontalStackLayout()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            Padding = 5,
            Spacing = 10,
        };

        Content = _contantLayout;

        _step = 0;

        // Uses the property default of 3 at construction, before any binding applies.
        CreatePinShapes(this.PinValueCount);
        RePaint();
    }

    /// <summary>
    /// Replaces the list contents with new Borders but leaves the layout untouched, so callers
    /// follow it with RePaint. A corner radius of half the size makes a circle, for example size 40
    /// gives radius 20.
    /// </summary>
    private void CreatePinShapes(int count)
    {
        _pinShapes.Clear();

        for (int i = 0; i < count; i++)
        {
            var border = new Border
            {
                HeightRequest = this.PinShapeSize,
                WidthRequest = this.PinShapeSize,
                StrokeShape = new RoundRectangle
                {
                    CornerRadius = this.PinShapeSize / 2
                },
                Background = this.PinNoInputColor,
                Stroke = new SolidColorBrush(this.PinBorderColor),
                StrokeThickness = 2,
              
            };

            _pinShapes.Add(border);
        }
    }

    private void RePaint()
    {
        // Removing the old children first keeps shapes from an earlier build from staying on
        // screen next to the new ones.
        _contantLayout.Children.Clear();
        _pinShapes.ForEach(x =>
        {
            _contantLayout.Children.Add(x);
        });
    }

    public bool? PinValuePositive
    {
        get { return (bool?)GetValue(PinValuePositiveProperty); }
        set { SetValue(PinValuePositiveProperty, value); }
    }

    /// <summary>
    /// Number of filled shapes, which is also the index of the next shape to fill.
    /// </summary>
    private int _step;

    public bool Pop()
    {
        // A rebuild can shrink the list below the cursor, so for example _step 6 with 4 shapes
        // becomes 4 before indexing.
        _step = Math.Min(_step, _pinShapes.Count);

        if (_step <= 0)
            return false;

        // Decrementing first makes _step point at the last filled shape, which is the one emptied.
        _step--;

        _pinShapes[_step].Background = this.PinNoInputColor;

        Task.WaitAll([Task.Factory.StartNew(async () =>
        {
            await Animate(_pinShapes[_step]);
        })]);

        return true;
    }

    public bool Push()
    {
        // Both limits are checked because PinValueCount is not clamped while the list is; with
        // PinValueCount 10 there are only 8 shapes.
        if (_step >= this.PinValueCount || _step >= _pinShapes.Count)
            return false;

        _pinShapes[_step].Background = this.PinInputColor;

        Task.WaitAll([Task.Factory.StartNew(async () =>
        {
            await Animate(_pinShapes[_step]);
        })]);

        // Advanced after coloring so the shape at the old index is the one filled.
        _step++;
      
        return true;
    }

    /// <summary>
    /// Resets the cursor and rebuilds the shapes, so every indicator returns to the no-input color.
    /// </summary>
    public void Clear()
    {
        _step = 0;
        CreatePinShapes(Math.Clamp(this.PinValueCount, MIN_PIN_COUNT, MAX_PIN_COUNT));
        RePaint();
    }

    public async Task SetPositive()
    {
        // The 20 ms wait before each shape staggers the color change across the row, for example
        // about 160 ms for 8 shapes.
        foreach (var item in _pinShapes)
        {
            await Task.Delay(20);
            item.Background = this.PinPositiveColor;

            Animate(item);
        }
    }

    public async Task SetNegative()
    {
        foreach (var item in _pinShapes)
        {
            await Task.Delay(20);
            item.Background = this.PinNegativeColor;

            Animate(item);
        }
    }

    /// <summary>
    /// Passes the entered values as the command parameter.
    /// </summary>
    public void RaisePinInput(List<int> values)
    {
        RaiseCommand(this.PinInputCommand, values);
    }

    private static object _lock = new object();

    /// <summary>
    /// Grows the shape by 0.25 of its scale over 70 ms and shrinks it back over another 70 ms.
    /// </summary>
    private async Task Animate(Border border)
    {
        await border.RelScaleTo(0.25, 70);
        await border.RelScaleTo(-0.25, 70);
    }

    static void PinValueCountPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not PinIndicatorView view)
            return;

        var newValueAsInt = (int)newValue;
        var count = 0;

        if(newValueAsInt< MIN_PIN_COUNT)
        {
            count = MIN_PIN_COUNT;
        }
        else if(newValueAsInt> MAX_PIN_COUNT)
        {
            count = MAX_PIN_COUNT;
        }
        else
        {
            count = newValueAsInt;
        }

        view.CreatePinShapes(count);
        view.RePaint();
    }

    /// <summary>
    /// Async void because the bindable property callback must return void; the event is raised only
    /// after all shapes are recolored.
    /// </summary>
    static async void PinValuePositivePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not PinIndicatorView view)
            return;

        var positive = (bool?)newValue;

        // A null result clears the indicators instead of showing a color.
        if (positive.HasValue == false)
        {
            view.Clear();
            return;
        }

        if (positive.Value)
        {
            await view.SetPositive();
            view.PinPositiveEvent?.Invoke(bindable, EventArgs.Empty);
        }
        else
        {
            await view.SetNegative();
            view.PinNegativeEvent?.Invoke(bindable, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Runs the command only when one is set and CanExecute allows it, otherwise the call does
    /// nothing.
    /// </summary>
    private void RaiseCommand(ICommand command, object parameter)
    {
        if (command != null && command.CanExecute(parameter))
            command.Execute(parameter);
    }
}
