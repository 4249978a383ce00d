/*
 * Builds, in code, a popup for choosing a date range on a calendar plus a from and a to time, with
 * OK and cancel buttons. Every control binds by property name to a new CalendarPopupViewModel, so
 * the view model holds the selection state and runs the commands.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Plugin.Maui.Calendar.Controls;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.Views.BaseViews;
using Lormenex.Mobile.Views.VisualComponents;

namespace Lormenex.Mobile.Views.PopupViews;

public class CalendarPopupView : BasePopupView
{
    /// <summary>
    /// Set to this in InitializeComponent.
    /// </summary>
    private BasePopupView This;
    private RangeSelectionCalendar rangedCalendar;
    /// <summary>
    /// Each picker's Time binds to the view model's TimeFrom or TimeTo.
    /// </summary>
    private TimePicker timeFrom;
    private TimePicker timeTo;

    public CalendarPopupView()
    {
        InitializeComponent();
        // Runs after InitializeComponent because rangedCalendar is only created there; the
        // calendar then shows dates in the device's current culture.
        rangedCalendar.Culture = CultureInfo.CurrentCulture;
    }

    /// <summary>
    /// These attributes tell the compiler that all four fields are assigned here. That lets the
    /// constructor use rangedCalendar without a nullable warning.
    /// </summary>
    [MemberNotNull(nameof(This))]
    [MemberNotNull(nameof(rangedCalendar))]
    [MemberNotNull(nameof(timeFrom))]
    [MemberNotNull(nameof(timeTo))]
    private void InitializeComponent()
    {
        CalendarPopupViewModel calendarPopupViewModel = new CalendarPopupViewModel();

        double screenHeigthPercent30 = ScreenSize.ScreenHeigthPercent30;
        double screenWidthPercent80 = ScreenSize.ScreenWidthPercent80;
        
        This = this;
        BindingContext = calendarPopupViewModel;
        
        var topBorder = new Border
        {
            Padding = new Thickness(10),
            BackgroundColor = (Color)Application.Current!.Resources["WhiteSmoke"],
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HeightRequest = screenHeigthPercent30,
            WidthRequest = screenWidthPercent80,
        };

        rangedCalendar = new RangeSelectionCalendar()
        {
            FooterSectionVisible = false,

            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,

            SwipeUpToHideEnabled = false,
            SelectedDayBackgroundColor = (Color)Application.Current!.Resources["Primary"],
            TodayOutlineColor = (Color)Application.Current!.Resources["Primary"],
            HeaderSectionTemplate = new CalendarHeader(),
        };

        #region Binding//Для Дат

        rangedCalendar.SetBinding(RangeSelectionCalendar.DayTappedCommandProperty, "DayTappedCommand");
        rangedCalendar.SetBinding(RangeSelectionCalendar.SelectedEndDateProperty, "SelectedEndDateField");
        rangedCalendar.SetBinding(RangeSelectionCalendar.SelectedStartDateProperty, "SelectedStartDateField");
        rangedCalendar.SetBinding(RangeSelectionCalendar.ShownDateProperty, "ShownDate");
        rangedCalendar.SetBinding(RangeSelectionCalendar.SelectedDatesProperty, "SelectedDaysField");
        rangedCalendar.SetBinding(RangeSelectionCalendar.MinimumDateProperty, "MinimumDateField");
        rangedCalendar.SetBinding(RangeSelectionCalendar.MaximumDateProperty, "MaximumDateField");

        #endregion

        timeFrom = new TimePicker();
        timeFrom.SetBinding(TimePicker.TimeProperty, "TimeFrom"); // Выбранное время ОТ

        timeTo = new TimePicker();
        timeTo.SetBinding(TimePicker.TimeProperty, "TimeTo"); // Выбранное время ДО

        var timeLayout = new StackLayout()
        {
            Spacing = 0,
            VerticalOptions = LayoutOptions.End,
            Margin = new Thickness(0, 0, 0, 15),
            Children =
            {
                new Label()
                {
                    Text = "От:", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                },
                timeFrom,
                
                new Label()
                {
                    Text = "До:", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                },
                timeTo
            }
        };
        
        var okButton = new Button()
        {
            HeightRequest = 42,
            WidthRequest = 96,
            Text = "Ок",
            TextColor = Colors.WhiteSmoke,
            BackgroundColor = (Color)Application.Current!.Resources["CalendarButtonOkColor"]
        };
        okButton.SetBinding(Button.CommandProperty, "OkCommand");

        var cancelButton = new Button()
        {
            HeightRequest = 42,
            WidthRequest = 96,
            Text = "Отмена",
            TextColor = Colors.WhiteSmoke,
            BackgroundColor = (Color)Application.Current!.Resources["CalendarButtonCancelColor"]
        };
        cancelButton.SetBinding(Button.CommandProperty, "CancelCommand");

        var bottomContent = new StackLayout()
        {
            Spacing = 5,
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.End,
            Children =
            {
                okButton,
                cancelButton
            }
        };
        
        var bodyContent = new StackLayout()
        {
            Spacing = 0,
            Children =
            {
                rangedCalendar,
                timeLayout,
                bottomContent
            }
        };

        topBorder.Content = bodyContent;
        Content = topBorder;
    }
}
