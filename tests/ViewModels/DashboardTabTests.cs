/*
 * Drives the mileage tab as a page in the visual tree, against the FleetServer collection fixture.
 * Open builds the page on the main thread, loads the model found in its binding context, and polls
 * until seven bars exist and no HUD is shown. Tests then press a chart point, change the
 * navigation type or ranges through the model's commands, or replay the page's lifecycle by
 * reflection and uncheck a car in CarFilterManager. Each test then polls the model with Until
 * until the expected state appears.
 */
using Controls.UserDialogs.Maui;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core.Dashboards;
using Lormenex.Mobile.Core.Enums;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Tests.Core;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.Views;
using LiveChartsCore.SkiaSharpView.Maui;
using System.Reflection;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

namespace Lormenex.Mobile.Tests.ViewModels;

/// <summary>
/// The mileage tab as the shell shows it: its page (period controls, chart, no-data label) with
/// its view model, against the replacement server.
/// </summary>
[Collection("FleetServer")]
public class DashboardTabTests
{
    /// <summary>
    /// Each test gets its own instance, and so a fresh Application carrying the app's resource
    /// dictionary for the page's styles.
    /// </summary>
    private readonly Application _app = new() { Resources = new Lormenex.Mobile.Resources.Styles.AppResourceDictionary() };
    private DashboardsMileageTab _page;
    private DashboardsMileageTabViewModel _vm;

    /// <summary>
    /// The collection fixture is injected, and the car filter manager is initialized again before
    /// each test.
    /// </summary>
    public DashboardTabTests(FleetServer server) => CarFilterManager.Initialize();

    /// <summary>
    /// Flattens every series' values into one sequence of bars; the cast requires each series to
    /// hold MileageDashboardValue items. Seven one-day ranges give a count of 7.
    /// </summary>
    private IEnumerable<MileageDashboardValue> Bars => _vm.MileageSeries.SelectMany(series => (IEnumerable<MileageDashboardValue>)series.Values);

    /// <summary>The page made and its model loaded; waits until the last seven days are drawn.</summary>
    private async Task Open()
    {
        _page = await MainThread.InvokeOnMainThreadAsync(() => new DashboardsMileageTab());
        _vm = await Load((DashboardsMileageTabViewModel)_page.BindingContext);
        // Seven bars match the default period of seven days; the HUD being gone is taken as the
        // end of loading.
        await Until(() => Bars.Count() == 7 && UserDialogs.Instance.Hud == null);
    }

    [Fact]
    public async Task A_pressed_bar_of_the_last_seven_days_lists_its_vehicles()
    {
        await Open();
        var chart = _page.GetVisualTreeDescendants().OfType<CartesianChart>().Single();

        // Chart points are read, and later pressed, on the main thread.
        var bar = await MainThread.InvokeOnMainThreadAsync(() => chart.ChartPoints().Last());
        await MainThread.InvokeOnMainThreadAsync(() => chart.SendChartPointPointerDown(bar));

        await Until(() => _vm.MileageDetailedField.Count > 0);
        // The latest range ends one second before today's midnight, so the seven days end with
        // yesterday at 23:59:59.
        Assert.Equal(DateTime.Today.AddSeconds(-1), _vm.Ranges.Max(range => range.DateTo));
        // The model's detail list must equal the pressed bar's own Detail, taken from the point's
        // data source.
        Assert.Equal(((MileageDashboardValue)bar.Context.DataSource).Detail, _vm.MileageDetailedField);
    }

    [Fact]
    public async Task Weeks_chosen_on_the_tab_reach_its_period_control()
    {
        await Open();

        await Run(_vm.NavigationTypeChangedCommand, DateTimeRangeNavigationTypes.ByWeeks);

        // A week range lasts seven days minus one second, for example from a midnight to 23:59:59
        // six days later.
        await Until(() => _vm.Ranges.All(range => range.Duration == TimeSpan.FromDays(7).Add(TimeSpan.FromSeconds(-1))));
    }

    [Fact]
    public async Task Days_without_trips_show_the_no_data_view()
    {
        await Open();
        var noData = _page.GetVisualTreeDescendants().OfType<Label>().Single(label => label.Text == "Нет данных");
        // Builds seven one-day ranges starting 30 to 36 days back. Each runs from midnight to
        // 23:59:59.
        var days = Enumerable.Range(30, 7).Select(back => DateTime.Today.AddDays(-back)).Select(day => new DateTimeRange(day, day.AddDays(1).AddSeconds(-1))).ToList();

        await Run(_vm.CurrentRangesChangeCommand, days);

        // Bars still number seven, one per day, while the no-data label becomes visible.
        await Until(() => Bars.Count() == 7 && noData.IsVisible);
    }

    [Fact]
    public async Task A_vehicle_taken_out_by_the_filter_leaves_the_bars()
    {
        await Open();
        // Invokes a non-public instance method of Page by name on the main thread; the parameter
        // types pick the overload, and a missing method throws on the null-forgiven result.
        Task Send(string name, Type[] types, params object[] args) => MainThread.InvokeOnMainThreadAsync(() => typeof(Page).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, types)!.Invoke(_page, args));
        // As the shell shows the tab: it appears, then is navigated to, which sets a new model.
        await Send("OnAppearing", Type.EmptyTypes);
        // The navigation event args are passed as null.
        await Send("OnNavigatedTo", [typeof(NavigatedToEventArgs)], [null]);
        // Navigation replaces the binding context, so the model is read again and loaded before
        // polling.
        _vm = await Load((DashboardsMileageTabViewModel)_page.BindingContext);
        await Until(() => Bars.Count() == 7 && UserDialogs.Instance.Hud == null);
        // Car 101 is taken from the checked elements; First throws if it is not among them.
        var car = CarFilterManager.GetAllCheckedElements().First(element => element.Car.Id == 101).Car;
        // Before filtering, at least one bar's detail belongs to car 101.
        Assert.Contains(Bars.SelectMany(bar => bar.Detail), detail => detail.CarId == 101);

        // SetState only marks the car unchecked. RaiseChangeState then notifies the appeared page,
        // after which its bars must drop car 101.
        CarFilterManager.SetState(car, false);
        CarFilterManager.RaiseChangeState();

        await Until(() => Bars.Count() == 7 && Bars.All(bar => bar.Detail.All(detail => detail.CarId != 101)));
        // Closes the lifecycle opened by the OnAppearing call above.
        await Send("OnDisappearing", Type.EmptyTypes);
    }
}
