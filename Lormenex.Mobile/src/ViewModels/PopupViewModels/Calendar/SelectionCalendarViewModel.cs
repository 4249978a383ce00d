/*
 * Backs a single-date picker popup. Navigation parameters supply the starting date and the allowed
 * date range, and the bound properties hold the picker state. The popup closes through OkCommand
 * with the selected date, or through cancel with a null date. ShownDate starts at today and is
 * replaced once parameters arrive.
 */
using System.Windows.Input;
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Models.PopupResult;
using CommunityToolkit.Mvvm.Input;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.ViewModels.BaseViewModels;

namespace Lormenex.Mobile.ViewModels.PopupViewModels.Calendar;

public class SelectionCalendarViewModel : BasePopupViewModel
{
    public DateTime SelectedDate
    {
        get => Get<DateTime>(default);
        set => Set(value);
    }

    public DateTime ShownDate
    {
        get => Get<DateTime>(default);
        set => Set(value);
    }

    public DateTime MinimumDateField
    {
        get => Get<DateTime>(default);
        set => Set(value);
    }

    public DateTime MaximumDateField
    {
        get => Get<DateTime>(default);
        set => Set(value);
    }

    public SelectionCalendarViewModel()
    {
        ShownDate = DateTime.Today;
    }

    protected override Task LoadDataAsync()
    {
        return base.LoadDataAsync();
    }

    public override void OnSetNavigationParams()
    {
        base.OnSetNavigationParams();

        DateTime currDate = GetParameter<DateTime>("CurrentDate");
        DateTimeRange range = GetParameter<DateTimeRange>("NavigationBorder");

        // On the main thread, as the date-and-time popup does, so the picker's clamping of its date
        // to the new limits can't land after the chosen day.
        InvokeInMainThread(() =>
        {
            MaximumDateField = range.DateTo;
            MinimumDateField = range.DateFrom;
            SelectedDate = currDate;
            ShownDate = currDate;
        });
    }

    private Task OkCommandMethod()
    {
        // Returns SelectedDate as it stands; nothing here checks it against MinimumDateField or
        // MaximumDateField.
        OnDismiss(new DialogResult<DateTime?>(SelectedDate));
        return Task.CompletedTask;
    }

    public override Task CancelCommandMethod()
    {
        // Cancel differs from OK only by the null DateTime? in the result, so a caller reading the
        // value must handle null.
        OnDismiss(new DialogResult<DateTime?>(new DateTime?()));
        return Task.CompletedTask;
    }

    public ICommand OkCommand => MakeAsyncCommand(OkCommandMethod);
}
