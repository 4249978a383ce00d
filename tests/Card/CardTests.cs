using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Converters;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Map;
using Lormenex.Mobile.Core.Services;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.ViewObjects;
using Lormenex.Mobile.Tests.Core;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using SyroNex.Popups;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

namespace Lormenex.Mobile.Tests.Card;

/// <summary>
/// The vehicle card's tabs as the journal opens them: each tab's view model gets the car and loads
/// from the server.
/// </summary>
[Collection("FleetServer")]
public class CardTests
{
    private readonly CarRepository _cars = new();
    private readonly Car _car;

    public CardTests(FleetServer server)
    {
        _cars.Init();
        _car = _cars[101];
    }

    private Dictionary<string, object> Card => new() { ["Car"] = _car };

    private static DateTimeRange Day(int back) => new(DateTime.Today.AddDays(-back), DateTime.Today.AddDays(1 - back).AddSeconds(-1));

    [Fact]
    public async Task InfoTabShowsTheStateWithItsAddressAndTheDriversWithTheirPhones()
    {
        // D 404 DD stands at the depot, silent since yesterday, whatever the hour; A 101 AA has the drivers.
        var vm = await Load(new SelectedCarInfoTabViewModel(), new() { ["Car"] = _cars[104] });
        await Until(() => vm.ValuesListField.Count == 3 && vm.ValuesListField[0].Count > 0);
        var rows = vm.ValuesListField[0].Count;
        // A refresh gives each kept sensor row the state's value again and repaints it.
        var sensors = vm.ValuesListField[0].OfType<GenericSensorDataView>().Where(row => row.Title != "vin").ToList();
        var painted = new Dictionary<GenericSensorDataView, string>();
        sensors.ForEach(row => { row.Value = "stale"; row.DataChanged += (_, _) => painted[row] = row.Value; });
        await Run(vm.RefreshCommand);
        Assert.All(sensors, row => Assert.NotEqual("stale", painted.GetValueOrDefault(row)));
        Assert.Contains(vm.ValuesListField[0], row => row is LocationDataView { Location: "Depot North, 12 Factory St." });
        // Opened again after the refresh, the object group holds each of its rows once.
        vm.CarInfoGroupHeaderTapCommand.Execute(vm.ValuesListField[2]);
        await Until(() => vm.ValuesListField[0].Count == 0);
        vm.CarInfoGroupHeaderTapCommand.Execute(vm.ValuesListField[0]);
        await Until(() => vm.ValuesListField[0].Count > 0);
        Assert.Equal(rows, vm.ValuesListField[0].Count);

        // A card that another class opened may still have been fetching these drivers' phones when that class's server
        // stopped, and the app keeps phones it failed to fetch as none: they are dropped, as the loading page does.
        LocalCacheService.RemoveCache(PhoneNumberRepository.DRIVER_PHONES);
        vm = await Load(new SelectedCarInfoTabViewModel(), Card);
        await Until(() => vm.ValuesListField.Count == 3 && vm.ValuesListField[0].Count > 0);
        vm.CarInfoGroupHeaderTapCommand.Execute(vm.ValuesListField[1]);
        await Until(() => vm.ValuesListField[1].Any(row => row is PhoneDataView));
        Assert.IsType<DriverDataView>(vm.ValuesListField[1][0]);
    }

    [Fact]
    public async Task TimelineTabShowsOneTimelineADayForTheWeek()
    {
        var vm = await Load(new SelectedCarTimelineViewModel(), Card);
        await Until(() => vm.WorkChartList.Count == 7);

        Assert.Equal(Enumerable.Range(0, 7).Select(back => DateTime.Today.AddDays(back - 6)), vm.WorkChartList.Select(day => day.Range.DateFrom));
        Assert.Contains(vm.WorkChartList, day => day.TimeLine.Count > 0);
    }

    [Fact]
    public async Task DashboardsTabChartsTheVehiclesDays()
    {
        var vm = await Load(new SelectedCarDashboardsTabViewModel(), Card);

        await Run(vm.CurrentRangesChangeCommand, new List<DateTimeRange> { Day(1), Day(2) });
        await Until(() => vm.MileageSeries.Length > 0 && vm.ConsumptionPer100KMSeries.Length > 0);

        Assert.Equal(3, vm.FuelSeries.Length);
        // Days without trips give zero bars, which the tab shows as no data on each chart.
        var per100km = vm.ConsumptionPer100KMSeries;
        await Run(vm.CurrentRangesChangeCommand, new List<DateTimeRange> { Day(8), Day(9) });
        await Until(() => vm.ConsumptionPer100KMSeries.Length > 0 && vm.ConsumptionPer100KMSeries != per100km);
        var noData = new NoDashboardDataToBoolConverter { Argument = true };
        Assert.All(new[] { vm.MileageSeries, vm.FuelSeries, vm.ConsumptionPer100KMSeries }, series => Assert.True((bool)noData.Convert(series, typeof(bool), null, null)));
    }

    [Fact]
    public async Task TrackTabPinsStartEndAndStopsAndAStopPinOpensItsEvent()
    {
        var vm = await Load(new SelectedCarTrackTabViewModel(), Card);

        await Run(vm.PeriodChangedCommand, new DateTimeRangeContainer(Day(1)));
        await Until(() => vm.Locations.Count > 2);

        Assert.Equal(new[] { "route_from.png", "route_to.png", "parking.png" }, vm.Locations.Select(pin => pin.Icon.BundleName).Distinct());
        var open = Run(vm.PinClickCommand, vm.Locations.First(pin => pin.ObjectLocationId == 2));
        await Until(() => PopupService.Current.PopupStack.Any());
        var popup = (CarTrackEventViewModel)PopupService.Current.PopupStack.Last().BindingContext;
        await Until(() => popup.StartEventDate != null);
        Assert.NotEqual(popup.StartEventDate, popup.EndEventDate);
        DateTime Read(string date) => DateTime.ParseExact(date, "dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        var stop = Read(popup.EndEventDate) - Read(popup.StartEventDate);
        Assert.Equal($"duration_long_format {stop.Days} {stop.Hours} {stop.Minutes} {stop.Seconds}", popup.EventDuration);
        await Run(popup.CancelCommand);
        await open;
    }

    [Fact]
    public async Task EventHistoryFilterKeepsItsChoiceForTheNextCard()
    {
        var vm = await Load(new SelectedCarEventHistoryViewModel(), Card);
        // The previous day, as the period control turns it: back by the range's whole minutes.
        var day = vm.CurrentRangeField.DateTimeRange;
        Assert.Equal(day.DateFrom.AddDays(-1), day.TurnLeftMinutes(day.Range).DateFrom);
        try
        {
            var choose = Run(vm.SetCarFilterCommand);
            await Until(() => PopupService.Current.PopupStack.Any());
            var popup = (EventHistoryFilterPopupViewModel)PopupService.Current.PopupStack.Last().BindingContext;
            await Until(() => popup.EventSelectionField.Count > 0);
            // Ticked on the main thread, as a phone's taps are: the popup's "all" switch follows each change there.
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                foreach (var type in popup.EventSelectionField)
                    type.IsSelected = type.EventType == EventType.Moving;
            });
            await Run(popup.OkCommand);
            await choose;

            var next = await Load(new SelectedCarEventHistoryViewModel(), Card);
            // Yesterday, as the date pagination sets it: today has no motion yet in its first hours.
            next.CurrentRangeField = new DateTimeRangeContainer(Day(1));
            await Run(next.PeriodChangedCommand, next.CurrentRangeField);
            await Until(() => next.EventHistoryField.Count > 0);
            Assert.All(next.EventHistoryField, row => Assert.Equal("motion", row.Name));
            Assert.All(next.EventHistoryField, row => Assert.Matches(@"^mileage_template \d+$", row.Value));

            // Pulling the table to refresh reloads the day through the same filter, then ends.
            next.EventHistoryField = [];
            await Run(next.GridRefreshCommand);
            Assert.False(next.IsRefreshing);
            Assert.NotEmpty(next.EventHistoryField);
            Assert.All(next.EventHistoryField, row => Assert.Equal("motion", row.Name));
        }
        finally
        {
            ConfigurationManager.EventTypeFilterValues = new();
        }
    }

    [Fact]
    public async Task TheStarSavesTheVehicleAsFavourite()
    {
        FavouriteCarManager.Initialize(true);
        var vm = await Load(new SelectedCarTabbedViewModel(), new() { ["Car"] = _car, ["favourite"] = false });
        try
        {
            await Run(vm.FavouriteIconClickCommand);

            Assert.Equal("favourite_on.png", vm.FavoriteIconField);
            Assert.True(FavouriteCarManager.Instance[_car.Id]);
        }
        finally
        {
            await FavouriteCarManager.SetValue(_car.Id, false);
        }
    }

    [Fact]
    public void TrackMapDrawsARepeatedPointAndDropsItsArrowsWithAnEmptyTrack()
    {
        // A car that stands reports the same point again.
        var map = new LormenexTrackMap { CarTrack = new List<LormenexTrackPoint> { new(55.0, 37.0, 0), new(55.1, 37.1, 0), new(55.1, 37.1, 0), new(55.2, 37.2, 0) } };
        Assert.Equal(4, map.Polylines.Single().Positions.Count);
        Assert.NotEmpty(map.Pins);

        map.CarTrack = new List<LormenexTrackPoint>();

        Assert.Empty(map.Pins);
    }
}
