// Stand-in for Plugin.Maui.Calendar's Calendar: a month of day buttons between a minimum and a maximum date; a tapped day becomes the selection, a swipe shows the next or previous month.
using System.Globalization;
using System.Windows.Input;

namespace Plugin.Maui.Calendar.Controls;

public class Calendar : ContentView
{
    public static readonly BindableProperty ShownDateProperty =
        BindableProperty.Create(nameof(ShownDate), typeof(DateTime), typeof(Calendar), DateTime.Today, BindingMode.TwoWay, propertyChanged: Redraw);

    public static readonly BindableProperty SelectedDateProperty =
        BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(Calendar), null, BindingMode.TwoWay, propertyChanged: Redraw);

    public static readonly BindableProperty SelectedDatesProperty =
        BindableProperty.Create(nameof(SelectedDates), typeof(List<DateTime>), typeof(Calendar), null, BindingMode.TwoWay, propertyChanged: Redraw);

    public static readonly BindableProperty MinimumDateProperty =
        BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(Calendar), DateTime.MinValue, propertyChanged: Redraw);

    public static readonly BindableProperty MaximumDateProperty =
        BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(Calendar), DateTime.MaxValue, propertyChanged: Redraw);

    public static readonly BindableProperty DayTappedCommandProperty =
        BindableProperty.Create(nameof(DayTappedCommand), typeof(ICommand), typeof(Calendar));

    public static readonly BindableProperty HeaderSectionTemplateProperty =
        BindableProperty.Create(nameof(HeaderSectionTemplate), typeof(View), typeof(Calendar), propertyChanged: Redraw);

    public static readonly BindableProperty FirstDayOfWeekProperty =
        BindableProperty.Create(nameof(FirstDayOfWeek), typeof(DayOfWeek), typeof(Calendar), DayOfWeek.Sunday, propertyChanged: Redraw);

    public static readonly BindableProperty CultureProperty =
        BindableProperty.Create(nameof(Culture), typeof(CultureInfo), typeof(Calendar), CultureInfo.InvariantCulture, propertyChanged: Redraw);

    public static readonly BindableProperty SelectedDayBackgroundColorProperty =
        BindableProperty.Create(nameof(SelectedDayBackgroundColor), typeof(Color), typeof(Calendar), Colors.Gray, propertyChanged: Redraw);

    public static readonly BindableProperty TodayOutlineColorProperty =
        BindableProperty.Create(nameof(TodayOutlineColor), typeof(Color), typeof(Calendar), Colors.Gray, propertyChanged: Redraw);

    /// <summary>
    /// In this stub the value is only stored: Draw adds no footer. The plugin's calendar shows its
    /// footer section while this is true.
    /// </summary>
    public static readonly BindableProperty FooterSectionVisibleProperty =
        BindableProperty.Create(nameof(FooterSectionVisible), typeof(bool), typeof(Calendar), true);

    /// <summary>
    /// In this stub the value is only stored: no swipe-up gesture is added and nothing hides. The
    /// plugin's calendar lets a swipe up hide its days while this is true.
    /// </summary>
    public static readonly BindableProperty SwipeUpToHideEnabledProperty =
        BindableProperty.Create(nameof(SwipeUpToHideEnabled), typeof(bool), typeof(Calendar), true);

    private readonly VerticalStackLayout _layout = new();

    public Calendar()
    {
        Content = _layout;
        Draw();
    }

    /// <summary>
    /// A date in the month on show.
    /// </summary>
    public DateTime ShownDate
    {
        get => (DateTime)GetValue(ShownDateProperty);
        set => SetValue(ShownDateProperty, value);
    }

    public DateTime? SelectedDate
    {
        get => (DateTime?)GetValue(SelectedDateProperty);
        set => SetValue(SelectedDateProperty, value);
    }

    public List<DateTime> SelectedDates
    {
        get => (List<DateTime>)GetValue(SelectedDatesProperty);
        set => SetValue(SelectedDatesProperty, value);
    }

    public DateTime MinimumDate
    {
        get => (DateTime)GetValue(MinimumDateProperty);
        set => SetValue(MinimumDateProperty, value);
    }

    public DateTime MaximumDate
    {
        get => (DateTime)GetValue(MaximumDateProperty);
        set => SetValue(MaximumDateProperty, value);
    }

    /// <summary>
    /// Runs with the tapped date, after the selection has taken it.
    /// </summary>
    public ICommand DayTappedCommand
    {
        get => (ICommand)GetValue(DayTappedCommandProperty);
        set => SetValue(DayTappedCommandProperty, value);
    }

    /// <summary>
    /// Shown above the days, with this calendar as its binding context.
    /// </summary>
    public View HeaderSectionTemplate
    {
        get => (View)GetValue(HeaderSectionTemplateProperty);
        set => SetValue(HeaderSectionTemplateProperty, value);
    }

    public DayOfWeek FirstDayOfWeek
    {
        get => (DayOfWeek)GetValue(FirstDayOfWeekProperty);
        set => SetValue(FirstDayOfWeekProperty, value);
    }

    /// <summary>
    /// Names the days of the week.
    /// </summary>
    public CultureInfo Culture
    {
        get => (CultureInfo)GetValue(CultureProperty);
        set => SetValue(CultureProperty, value);
    }

    public Color SelectedDayBackgroundColor
    {
        get => (Color)GetValue(SelectedDayBackgroundColorProperty);
        set => SetValue(SelectedDayBackgroundColorProperty, value);
    }

    public Color TodayOutlineColor
    {
        get => (Color)GetValue(TodayOutlineColorProperty);
        set => SetValue(TodayOutlineColorProperty, value);
    }

    public bool FooterSectionVisible
    {
        get => (bool)GetValue(FooterSectionVisibleProperty);
        set => SetValue(FooterSectionVisibleProperty, value);
    }

    public bool SwipeUpToHideEnabled
    {
        get => (bool)GetValue(SwipeUpToHideEnabledProperty);
        set => SetValue(SwipeUpToHideEnabledProperty, value);
    }

    /// <summary>
    /// A single-date calendar selects the tapped day alone.
    /// </summary>
    protected virtual void SelectDay(DateTime date)
    {
        SelectedDate = date;
        SelectedDates = new List<DateTime> { date };
    }

    protected static void Redraw(BindableObject bindable, object oldValue, object newValue) => ((Calendar)bindable).Draw();

    private void OnDayTapped(DateTime date)
    {
        SelectDay(date);
        if (DayTappedCommand?.CanExecute(date) == true)
            DayTappedCommand.Execute(date);
    }

    /// <summary>
    /// A row of weekday names, then one button per day of the shown month in its weekday's column;
    /// days outside the minimum and maximum dates cannot be tapped. Swiping left shows the next month,
    /// right the previous one.
    /// </summary>
    private void Draw()
    {
        var days = new Grid();
        for (int i = 0; i < 7; i++)
        {
            days.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            var dayOfWeek = (DayOfWeek)(((int)FirstDayOfWeek + i) % 7);
            days.Add(new Label { Text = Culture.DateTimeFormat.GetAbbreviatedDayName(dayOfWeek), HorizontalTextAlignment = TextAlignment.Center }, i, 0);
        }

        var first = new DateTime(ShownDate.Year, ShownDate.Month, 1);
        int offset = ((int)first.DayOfWeek - (int)FirstDayOfWeek + 7) % 7;
        for (var date = first; date.Month == first.Month; date = date.AddDays(1))
        {
            var day = date;
            var selected = SelectedDates?.Any(d => d.Date == day) == true || SelectedDate?.Date == day;
            var button = new Button
            {
                Text = day.Day.ToString(),
                IsEnabled = day >= MinimumDate.Date && day <= MaximumDate.Date,
                BackgroundColor = selected ? SelectedDayBackgroundColor : Colors.Transparent,
                BorderColor = day == DateTime.Today ? TodayOutlineColor : Colors.Transparent,
                Command = new Command(() => OnDayTapped(day))
            };
            int cell = offset + day.Day - 1;
            days.Add(button, cell % 7, cell / 7 + 1);
        }

        days.GestureRecognizers.Add(new SwipeGestureRecognizer { Direction = SwipeDirection.Left, Command = new Command(() => ShownDate = ShownDate.AddMonths(1)) });
        days.GestureRecognizers.Add(new SwipeGestureRecognizer { Direction = SwipeDirection.Right, Command = new Command(() => ShownDate = ShownDate.AddMonths(-1)) });
        _layout.Clear();
        if (HeaderSectionTemplate != null)
        {
            HeaderSectionTemplate.BindingContext = this;
            _layout.Add(HeaderSectionTemplate);
        }
        _layout.Add(days);
    }
}
