/*
 * Tests the event-type filter popup and the range calendar popup through their models alone. Each
 * model is built and loaded with parameters through ViewModelKit.Load, and its fields are changed.
 * Result then runs OK or Cancel and captures what the Dismissed event carries. The calendar test
 * that refuses a range reads the dialog service's last toast.
 */
using Controls.UserDialogs.Maui;
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.ViewModels.PopupViewModels.Calendar;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

namespace Lormenex.Mobile.Tests.ViewModels;

[Collection("Phone")]
public class FilterPopupTests
{
    private static async Task<object> Result(Lormenex.Mobile.MAUIVM.Core.BaseObjects.PopupViewModel vm, System.Windows.Input.ICommand command)
    {
        // Sentinel that is returned unchanged when the popup does not dismiss, as when a range is
        // refused.
        object result = "no result";
        // Subscribed before the command runs, so a dismissal raised during Run is caught.
        vm.Dismissed += (_, e) => result = e.Result;
        await Run(command);
        return result;
    }

    /// <summary>
    /// Moving is always selected; idle decides whether every type starts selected.
    /// </summary>
    private static Task<EventHistoryFilterPopupViewModel> EventFilter(bool idle) => Load(new EventHistoryFilterPopupViewModel(), new()
    {
        ["EventTypeFilter"] = new Dictionary<EventType, bool> { [EventType.Moving] = true, [EventType.Idle] = idle }
    });

    [Fact]
    public async Task SelectingAllEventTypesReturnsEveryTypeSelected()
    {
        var vm = await EventFilter(idle: false);
        Assert.False(vm.AllItemsSelected);

        await Run(vm.AllItemsToggledChangeCommand, true);

        var result = (DialogResult<Dictionary<EventType, bool>>)await Result(vm, vm.OkCommand);
        // Assert.True is the per-value check, so every event type must end up selected.
        Assert.All(result.Value.Values, Assert.True);
    }

    [Fact]
    public async Task UnselectingOneEventTypeClearsAllAndCancelReturnsNothing()
    {
        var vm = await EventFilter(idle: true);
        Assert.True(vm.AllItemsSelected);

        // Setting IsSelected on one item is enough to recompute AllItemsSelected; no command is
        // run.
        vm.EventSelectionField.First(e => e.EventType == EventType.Idle).IsSelected = false;

        Assert.False(vm.AllItemsSelected);
        // Cancel dismisses with a result whose IsValid is false.
        Assert.False(((DialogResult<Dictionary<EventType, bool>>)await Result(vm, vm.CancelCommand)).IsValid);
    }

    /// <summary>
    /// The current period is today, the navigation border runs from a year back to tomorrow, and at
    /// most 7 days may be chosen.
    /// </summary>
    private static Task<SelectionRangeCalendarViewModel> Calendar() => Load(new SelectionRangeCalendarViewModel(), new()
    {
        ["CurrentPeriod"] = DateTime.Today.ToRange(),
        ["NavigationBorder"] = new DateTimeRange(DateTime.Today.AddYears(-1), DateTime.Today.AddDays(1)),
        ["MaxDaysInResultRange"] = 7
    });

    [Fact]
    public async Task ChosenDaysComeBackAsWholeDays()
    {
        var vm = await Calendar();
        // Times of day are included on purpose: 10:00 six days back to 09:00 today covers 7
        // calendar days.
        vm.StartDateField = DateTime.Today.AddDays(-6).AddHours(10);
        vm.EndDateField = DateTime.Today.AddHours(9);

        var range = ((DialogResult<DateTimeRange?>)await Result(vm, vm.OkCommand)).Value.Value;

        // The result is widened to whole days: midnight six days back to 23:59:59 today.
        Assert.Equal((DateTime.Today.AddDays(-6), DateTime.Today.AddDays(1).AddSeconds(-1)), (range.DateFrom, range.DateTo));
    }

    [Fact]
    public async Task TooManyDaysAreRefusedWithAToast()
    {
        var vm = await Calendar();
        // Seven days back through today covers eight calendar days, one over the limit of 7, so OK
        // must not dismiss.
        vm.StartDateField = DateTime.Today.AddDays(-7);
        vm.EndDateField = DateTime.Today;

        Assert.Equal("no result", await Result(vm, vm.OkCommand));
        Assert.Equal("Сократите период и попробуйте снова", UserDialogs.Instance.LastToast.Message);
    }
}
