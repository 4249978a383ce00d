using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.ViewModels.PopupViewModels.Calendar;
using Lormenex.Mobile.Views.PopupViews.Calendar;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

namespace Lormenex.Mobile.Tests.Card;

[Collection("Phone")]
public class DayPickerTests
{
    /// <summary>
    /// The track and event history tabs pick their day in this popup; its date picker keeps the
    /// day it is given within the border of the last year.
    /// </summary>
    [Fact]
    public async Task TheDayPickerOpensOnTheShownDay()
    {
        new Application { Resources = new Lormenex.Mobile.Resources.Styles.AppResourceDictionary() };
        var view = new SelectionDateTimeCalendarView();
        var vm = await Load((SelectionDateTimeCalendarViewModel)view.BindingContext, new()
        {
            ["CurrentDate"] = DateTime.Today,
            ["TimeFrom"] = TimeSpan.FromHours(8),
            ["TimeTo"] = TimeSpan.FromHours(12),
            ["NavigationBorder"] = new DateTimeRange(DateTime.Today.AddYears(-1), DateTime.Today.AddDays(1).AddSeconds(-1))
        });

        Assert.Equal(DateTime.Today, vm.SelectedDate);
    }

    /// <summary>
    /// The work schedule picks its day in the plain day popup, under the same rule.
    /// </summary>
    [Fact]
    public async Task TheScheduleDayPickerOpensOnTheShownDay()
    {
        new Application { Resources = new Lormenex.Mobile.Resources.Styles.AppResourceDictionary() };
        var view = new SelectionCalendarView();
        var vm = await Load((SelectionCalendarViewModel)view.BindingContext, new()
        {
            ["CurrentDate"] = DateTime.Today,
            ["NavigationBorder"] = new DateTimeRange(DateTime.Today.AddYears(-1), DateTime.Today.AddDays(1).AddSeconds(-1))
        });

        Assert.Equal(DateTime.Today, vm.SelectedDate);
    }
}
