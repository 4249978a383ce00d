/*
 * Exercises the objects journal, the car filter popup and the work schedule models against the
 * FleetServer fixture's four vehicles. The constructor downloads current car states and sensors,
 * blocking on each, and initializes the car filter, so every model loaded afterwards reads the
 * same data. Tests load a model and poll with Until until its list reaches the expected count.
 * They then check rows, groups, titles and timelines. One test binds a row template to see how a
 * state update repaints it.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Tests.Core;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

namespace Lormenex.Mobile.Tests.ViewModels;

/// <summary>
/// The journal and the work schedule as the shell opens them, on the replacement server's fleet.
/// </summary>
[Collection("FleetServer")]
public class JournalTests
{
    public JournalTests(FleetServer server)
    {
        // Result blocks until the download ends; a false return fails the test before its body
        // runs.
        Assert.True(new CarCurrentStateRepository().Download(default).Result);
        Assert.True(CarSensorRepository.Download(default).Result);
        CarFilterManager.Initialize();
    }

    private static string[] Plates(ObjectsViewModel vm) => vm.ObjectList.Select(row => row.LicensePlate).ToArray();

    [Fact]
    public async Task The_journal_lists_states_and_finds_by_plate()
    {
        var vm = await Load(new ObjectsViewModel());
        // Waits for four rows whose address is no longer "no_address", so the assertions below do
        // not read rows still waiting for an address.
        await Until(() => vm.ObjectList.Count == 4 && vm.ObjectList.All(row => row.AddressViewString != "no_address"));

        Assert.Equal(new[] { "A 101 AA", "B 202 BB", "C 303 CC", "D 404 DD" }, Plates(vm));
        // D 404 DD stands at the depot, silent since yesterday, whatever the hour.
        Assert.Equal("Depot North, 12 Factory St.", vm.ObjectList[3].AddressViewString);
        // Texts come back as the resource key followed by a whole number, for example
        // "mileage_template 12".
        Assert.All(vm.ObjectList, row => Assert.Matches(@"^mileage_template \d+$", row.MileageViewString));
        Assert.Equal("objects_page_header (4)", vm.Title);
        // The None filtration type counts every vehicle, four here.
        Assert.Equal(4, vm.CarCurrentStateFiltrationTypeCount[CarCurrentStateFiltrationType.None]);
        // A row repaints its speed badge from the very state it is given, as the journal's update gives it.
        var row = new Lormenex.Mobile.Views.DataTemplates.CarViewDataTemplate { BindingContext = vm.ObjectList[0] };
        // Speed 16.4 with the Moving event; the badge must become visible and show the value and
        // the unit on two lines.
        vm.ObjectList[0].SetCurrentState(TimeSpan.Zero, 1, 16.4, "-", EventType.Moving);
        Assert.Equal((true, $"16.4{Environment.NewLine}км\\ч"), (row.FindByName<Label>("lblSpeedText").IsVisible, row.FindByName<Label>("lblSpeedText").Text));

        // A search text matching no plate empties the list and sets the no-data text.
        await Run(vm.SearchCommand, "qqq");
        await Until(() => vm.NoDataTextField == "no_data");
        Assert.Empty(vm.ObjectList);
        vm.Dispose();
    }

    [Fact]
    public async Task The_filter_popup_lists_groups_and_types()
    {
        // The groups repository is handed over as a load parameter keyed by its type name.
        var vm = await Load(new CarFilterViewModel(), new() { [nameof(GroupsRepository)] = new GroupsRepository() });
        await Until(() => vm.ObjectsGroupedByTypeField.Count == 4);

        // Titles are sorted, so the group order in the model does not matter.
        Assert.Equal(new[] { "City transport", "Heavy machinery" }, vm.ObjectsGroupedByGroupField.Select(g => g.Title).Order());
        Assert.True(vm.AllCarSelected);
    }

    [Fact]
    public async Task Unchecking_a_vehicle_clears_its_group_and_all()
    {
        var vm = await Load(new CarFilterViewModel(), new() { [nameof(GroupsRepository)] = new GroupsRepository() });
        await Until(() => vm.ObjectsGroupedByGroupField.Count == 2);
        var group = vm.ObjectsGroupedByGroupField.First();
        // Tapping a group loads its items; waiting for two of them ensures one exists before it is
        // unchecked.
        await Run(vm.CarGroupFilterTapCommand, group);
        await Until(() => group.Count == 2);

        // The item is unchecked first and then reported through the command, after which both the
        // group and the all-cars flag must clear.
        group[0].IsChecked = false;
        await Run(vm.CarGroupItemCheckCommand, group[0]);

        Assert.False(group.IsChecked);
        Assert.False(vm.AllCarSelected);
    }

    [Fact]
    public async Task The_work_schedule_draws_each_vehicles_day_and_follows_the_chosen_day()
    {
        var vm = await Load(new ObjectsTimelineViewModel());
        await Until(() => vm.WorkChartList.Count == 4);

        // Choosing yesterday reloads the chart. The wait checks that the first row's range now
        // starts at yesterday's midnight.
        await Run(vm.CurrentDateChangeCommand, DateTime.Today.AddDays(-1));
        await Until(() => vm.WorkChartList.Count == 4 && vm.WorkChartList[0].Range.DateFrom == DateTime.Today.AddDays(-1));

        // Colours are looked up by name in ColorConstants. Every row must contain a moving, an
        // idle and a parking part.
        var colours = new[] { "MotionColor", "IdleColor", "ParkingColor" }.Select(name => ColorConstants.Instance[name]);
        Assert.All(vm.WorkChartList, row => Assert.All(colours, colour => Assert.Contains(row.TimeLine, part => part.ElementColor == colour)));
        Assert.All(vm.WorkChartList, row => Assert.True(row.MovingTime > TimeSpan.Zero));
        Assert.All(vm.WorkChartList, row => Assert.Matches(@"^mileage_template \d+$", row.RaceString));
    }
}
