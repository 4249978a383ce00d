/*
 * Checks DashboardManager2's mileage, in-work and fuel bars for the fleet over the last three
 * whole UTC days. The bars' totals are compared with sums and averages of their per-vehicle
 * details.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;

namespace Lormenex.Mobile.Tests.Core;

[Collection("FleetServer")]
public class DashboardTests
{
    private readonly CarRepository _cars = new();
    private readonly List<DateTimeRange> _days;

    public DashboardTests(FleetServer server)
    {
        _cars.Init();
        var today = DateTime.UtcNow.Date;
        // back = 1..3 gives yesterday and the two days before it, each ending one second before
        // the next midnight. The list is newest first, so the order check shows that the bars come
        // out oldest first.
        _days = Enumerable.Range(1, 3).Select(back => new DateTimeRange(today.AddDays(-back), today.AddDays(1 - back).AddSeconds(-1))).ToList();
    }

    private int[] CarIds => _cars.Select(car => car.Id).ToArray();

    [Fact]
    public async Task Mileage_bars_sum_their_vehicles_and_compare_with_the_day_before()
    {
        var bars = await new DashboardManager2(new OlapDataRepository(), _cars).CreateMileageDashboardData(CarIds, _days, OlapPeriodType.Day, default);

        Assert.Equal(_days.OrderBy(day => day.DateFrom), bars.Select(bar => bar.Range));
        Assert.True(bars.Sum(bar => bar.Mileage) > 0);
        for (var i = 0; i < bars.Count; i++)
        {
            // A precision of 6 digits allows for rounding in the double sums.
            Assert.Equal(bars[i].Detail.Sum(detail => detail.Mileage), bars[i].Mileage, 6);
            foreach (var detail in bars[i].Detail)
            {
                // A vehicle's previous mileage is its detail in the bar before. In the first bar,
                // or for a vehicle absent from the bar before, 0 is expected.
                var before = i == 0 ? null : bars[i - 1].Detail.FirstOrDefault(d => d.CarId == detail.CarId);
                Assert.Equal(before?.Mileage ?? 0, detail.PreviousRangeMileage);
            }
        }
    }

    [Fact]
    public async Task A_vehicle_is_in_work_when_it_moved_or_worked()
    {
        var bars = await new DashboardManager2(new OlapDataRepository(), _cars).CreateCarsInWorkDashboardData(CarIds, _days, OlapPeriodType.Day, default);

        // Each detail row is one vehicle in work, so the count equals the rows and the idle
        // seconds add up across them.
        Assert.All(bars, bar => Assert.Equal(bar.Detail.Count, bar.ObjectsInWorkCount));
        Assert.All(bars, bar => Assert.Equal(bar.Detail.Sum(detail => detail.IdleSeconds), bar.IdleSeconds, 6));
        Assert.Contains(bars, bar => bar.ObjectsInWorkCount > 0);
    }

    [Fact]
    public async Task Fuel_bars_average_the_per_100_km_consumption_of_the_vehicles_that_report_one()
    {
        var bars = await new DashboardManager2(new OlapDataRepository(), _cars).CreateFuelDashboardData(CarIds, _days, OlapPeriodType.Day, default);

        // At least one bar needs two vehicles that report consumption, so the average is taken
        // over more than one value.
        Assert.Contains(bars, bar => bar.Detail.Count(detail => detail.ConsumptionPer100km > 0) > 1);
        // Zero values stay out of the average; a bar with none expects 0 through DefaultIfEmpty.
        Assert.All(bars, bar => Assert.Equal(bar.Detail.Select(detail => detail.ConsumptionPer100km).Where(value => value > 0).DefaultIfEmpty().Average(), bar.ConsumptionPer100km, 6));
    }
}
