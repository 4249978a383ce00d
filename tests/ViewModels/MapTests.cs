/*
 * Drives the map page and its model against the FleetServer fixture. Tests load MapViewModel, tap
 * pins through PinClickCommand, search, or open the car filter, then read the popups that
 * PopupService pushes. Popup polls the top of the popup stack for a binding context of the
 * requested type; for the pin info popup it also waits until the address row has loaded. The
 * constructor gives the app a navigation page for the car card to be pushed on, and DisposeAsync
 * empties the popup stack after each test.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Core.Map;
using Lormenex.Mobile.Core.Map.IconViews;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Tests.Core;
using Lormenex.Mobile.Tests.MAUIVM;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.Views;
using SyroNex.Popups;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

namespace Lormenex.Mobile.Tests.ViewModels;

/// <summary>
/// The map page against the replacement server: its pins, their info popup, search and filter.
/// </summary>
[Collection("FleetServer")]
public class MapTests : IAsyncLifetime
{
    private readonly Application _app = new() { Resources = new Lormenex.Mobile.Resources.Styles.AppResourceDictionary() };

    public MapTests(FleetServer server)
    {
        CarFilterManager.Initialize();
        // CarInfoCommand's card is later found on this MainPage's navigation stack.
        _app.MainPage = new NavigationPage(new ContentPage());
    }

    public Task InitializeAsync() => Task.CompletedTask;

    /// <summary>A popup a test leaves open is closed, so the next test finds its own on top.</summary>
    public async Task DisposeAsync()
    {
        // Hides one popup at a time until the shared stack is empty.
        while (PopupService.Current.PopupStack.Count > 0)
            await PopupService.Current.HidePopupAsync();
    }

    /// <summary>
    /// Each row's Value property is read by reflection and cast to string; a row without that
    /// property throws.
    /// </summary>
    private static string[] Rows(StandartMapPinCarInfoViewModel popup) =>
        popup.ObjectCollection.Select(row => (string)row.GetType().GetProperty("Value")!.GetValue(row)).ToArray();

    private static async Task<StandartMapPinCarInfoViewModel> Popup<T>() where T : class
    {
        T popup = null;
        // The assignment inside the lambda keeps the popup found; polling ends once the top
        // popup's context is a T.
        await Until(() => (popup = PopupService.Current.PopupStack.LastOrDefault()?.BindingContext as T) != null);
        var info = popup as StandartMapPinCarInfoViewModel;
        // For other popup types info is null and the wait ends at once. The && binds first, so row
        // 3 is indexed only when more than three rows exist, and the wait lasts until it no longer
        // reads "loading".
        await Until(() => info == null || info.ObjectCollection.Count > 3 && Rows(info)[3] != "loading");
        return info;
    }

    /// <summary>
    /// Pin names are the plates, sorted so the comparison ignores order.
    /// </summary>
    private static string[] Plates(MapViewModel map) => map.Locations.Select(l => l.Name).Order().ToArray();

    [Fact]
    public async Task TappingAVehiclesPinShowsItsStateAndItsInfoButtonOpensTheCard()
    {
        var page = await MainThread.InvokeOnMainThreadAsync(() => new MapView());
        var vm = await Load((MapViewModel)page.BindingContext);
        var map = page.FindByName<LormenexMVVMClusterMap>("map");
        Assert.Equal(new[] { "A 101 AA", "B 202 BB", "C 303 CC", "D 404 DD" }, map.Pins.Select(p => p.Label).Order());

        // D 404 DD stands at the depot, silent since yesterday, whatever the hour (other cars park
        // there too, so its pin is tapped by its location, as the map hands it on).
        _ = Run(vm.PinClickCommand, vm.Locations.First(l => l.Name == "D 404 DD"));
        var popup = await Popup<StandartMapPinCarInfoViewModel>();
        // Rows 0, 2, 3 and 4 are checked against the depot car's expected values; row 1 is not
        // checked.
        Assert.Equal(("D 404 DD", "off", "velocity_sensor_template 0", "Depot North, 12 Factory St.", "no_data"), (popup.CarRegNumberField, Rows(popup)[0], Rows(popup)[2], Rows(popup)[3], Rows(popup)[4]));

        await Run(popup.CarInfoCommand);
        await Until(() => _app.MainPage.Navigation.NavigationStack[^1] is SelectedCarTabbedView);
        // The card's car is read from the parameters stored for SelectedCarTabbedViewModel, and
        // 104 is the id expected for the tapped D 404 DD pin.
        Assert.Equal(104, ((Car)ParametersService.Get(typeof(SelectedCarTabbedViewModel))["Car"]).Id);
    }

    [Fact]
    public async Task AVehicleWithABatterySensorShowsItsCharge()
    {
        var map = await Load(new MapViewModel());

        _ = Run(map.PinClickCommand, map.Locations.First(l => l.Name == "C 303 CC"));

        // The fifth row holds the battery charge: a whole number, or one with one decimal.
        Assert.Matches(@"^batery_sensor_template \d+(\.\d)?$", Rows(await Popup<StandartMapPinCarInfoViewModel>())[4]);
    }

    [Fact]
    public async Task AVehicleSilentTooLongGetsTheLostPinAndAParkedOneTheStopPin()
    {
        var map = await Load(new MapViewModel());

        // Builds the pin's icon view through its factory and reads its image name; Icon is taken
        // as non-null.
        string Image(string plate) => ((RegnumberPinView)map.Locations.First(l => l.Name == plate).Icon!.ViewFactory()).Image;

        // At any hour one of A 101 AA and B 202 BB is parked: their trips never overlap.
        Assert.Equal(ImageConstants.PIN_STOP, Image("D 404 DD"));
        // Either image may be the active stop one, depending on which car is parked when the test
        // runs.
        Assert.Contains(ImageConstants.PIN_STOP_ACTIVE, new[] { Image("A 101 AA"), Image("B 202 BB") });
    }

    [Fact]
    public async Task SearchKeepsTheVehiclesWhoseVinMatches()
    {
        var map = await Load(new MapViewModel());

        await Run(map.SearchCommand, "xus529");
        // The plates are read only after PhoneSupply.Settle returns.
        await PhoneSupply.Settle();

        Assert.Equal(new[] { "C 303 CC" }, Plates(map));
    }

    [Fact]
    public async Task AVehicleTakenOutInTheFilterPopupLosesItsPin()
    {
        var map = await Load(new MapViewModel());
        // Car 102 is unchecked before the popup opens, so closing the popup applies that state.
        CarFilterManager.SetState(CarFilterManager.GetAllCheckedElements().First(e => e.Car.Id == 102).Car, false);

        // The filter command is started but not awaited. It is awaited only after the popup is
        // dismissed by its background tap.
        var filtering = Run(map.SetCarFilterCommand);
        await Popup<CarFilterViewModel>();
        await Run(((CarFilterViewModel)PopupService.Current.PopupStack.Last().BindingContext).BackgroundClickCommand);
        await filtering;
        await PhoneSupply.Settle();

        // B 202 BB, whose car was unchecked, is gone.
        Assert.Equal(new[] { "A 101 AA", "C 303 CC", "D 404 DD" }, Plates(map));
    }
}
