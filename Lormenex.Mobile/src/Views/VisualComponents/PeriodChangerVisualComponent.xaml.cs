/*
 * Provides a three-way selector for navigating by days, weeks or months. A tap calls the matching
 * Set*Status method, which highlights that button, stores the new NavigationType and raises
 * NavigationTypeChanged. A value set through the bindable property, for example from a binding,
 * goes only through OnNavigationTypePropertyChanged: it recolors the buttons but raises no event.
 * The constructor selects days once the XAML controls exist.
 */
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Enums;
using Microsoft.Maui.Controls;

namespace Lormenex.Mobile.Views.VisualComponents;

public partial class PeriodChangerVisualComponent : BaseViews.BaseContentView
{
    /// <summary>
    /// Two-way by default, starting at ByDays; every change of value runs
    /// OnNavigationTypePropertyChanged.
    /// </summary>
    public static readonly BindableProperty NavigationTypeProperty = BindableProperty.Create(nameof(NavigationType), typeof(DateTimeRangeNavigationTypes), typeof(PeriodNextPreviewVisualComponent), DateTimeRangeNavigationTypes.ByDays, BindingMode.TwoWay, propertyChanged: OnNavigationTypePropertyChanged);
    public DateTimeRangeNavigationTypes NavigationType { get => (DateTimeRangeNavigationTypes)GetValue(NavigationTypeProperty); set => SetValue(NavigationTypeProperty, value); }
    public event EventHandler<DateTimeRangeNavigationTypes>? NavigationTypeChanged;

    private bool _isInit = true;

    public PeriodChangerVisualComponent()
	{
		InitializeComponent();
		Init();
    }

	private void Init()
	{
		SetByDaysStatus();
	}

    private void TapGestureRecognizerTappedByDays(object sender, EventArgs e)
    {
        SetByDaysStatus();
    }

    private void TapGestureRecognizerTappedByWeeks(object sender, EventArgs e)
    {
        SetByWeekStatus();
    }

    private void TapGestureRecognizerTappedByMonth(object sender, EventArgs e)
    {
        SetByMonthStatus();
    }

    private void SetByDaysStatus()
    {
        // Because _isInit is true, this check does not stop the call even when NavigationType is
        // already ByDays. This lets the constructor's call still raise NavigationTypeChanged.
        if (NavigationType == DateTimeRangeNavigationTypes.ByDays && !_isInit) return;

        byDaysBtn.BackgroundColor = Colors.WhiteSmoke;
        byWeeksBtn.BackgroundColor = Colors.Transparent;
        byMonthesBtn.BackgroundColor = Colors.Transparent;

        // When the value really changes, this also runs the property-changed callback, which sets
        // the same colors again.
        NavigationType = DateTimeRangeNavigationTypes.ByDays;
        OnNavigationTypeChanged();
    }

    private void SetByWeekStatus()
    {
        // Tapping the weeks button while weeks is already active does nothing and raises no event.
        if (NavigationType == DateTimeRangeNavigationTypes.ByWeeks) return;

        byDaysBtn.BackgroundColor = Colors.Transparent;
        byWeeksBtn.BackgroundColor = Colors.WhiteSmoke;
        byMonthesBtn.BackgroundColor = Colors.Transparent;

        NavigationType = DateTimeRangeNavigationTypes.ByWeeks;

        OnNavigationTypeChanged();
    }

    private void SetByMonthStatus()
    {
        if (NavigationType == DateTimeRangeNavigationTypes.ByMonthes) return;

        byMonthesBtn.BackgroundColor = Colors.WhiteSmoke;
        byDaysBtn.BackgroundColor = Colors.Transparent;
        byWeeksBtn.BackgroundColor = Colors.Transparent;

        NavigationType = DateTimeRangeNavigationTypes.ByMonthes;

        OnNavigationTypeChanged();
    }

    private void OnNavigationTypeChanged()
    {
        // Handlers receive the value just stored, for example ByWeeks after the weeks button is
        // tapped.
        NavigationTypeChanged?.Invoke(this, NavigationType);
    }

    /// <summary>
    /// Keeps the highlight in step with the value whatever set it; exactly one button gets
    /// WhiteSmoke.
    /// </summary>
    private static void OnNavigationTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not PeriodChangerVisualComponent view || newValue is not DateTimeRangeNavigationTypes type) return;

        view.byDaysBtn.BackgroundColor = type == DateTimeRangeNavigationTypes.ByDays ? Colors.WhiteSmoke : Colors.Transparent;
        view.byWeeksBtn.BackgroundColor = type == DateTimeRangeNavigationTypes.ByWeeks ? Colors.WhiteSmoke : Colors.Transparent;
        view.byMonthesBtn.BackgroundColor = type == DateTimeRangeNavigationTypes.ByMonthes ? Colors.WhiteSmoke : Colors.Transparent;
    }
}
