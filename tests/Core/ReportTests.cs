/*
 * Checks the per-day vehicle report against the raw event history for one car from the shared
 * fleet server collection. The first test sums a past day's moving events itself and compares
 * mileage, top speed, motion time and working hours with what the report manager computes after
 * Initialize. The second test picks a day five years back and expects the report to have nothing
 * to compute from.
 */
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;

namespace Lormenex.Mobile.Tests.Core;

[Collection("FleetServer")]
public class ReportTests
{
    /// <summary>
    /// These event types are given both to the direct history query and to the report, so the two
    /// read the same set of events.
    /// </summary>
    private static readonly List<EventType> ReportTypes = new()
    {
        EventType.Moving, EventType.Parking, EventType.Idle, EventType.NoData, EventType.NoGPSIgnitionOn, EventType.Fill, EventType.Drain
    };

    private readonly Car _car;

    public ReportTests(FleetServer server)
    {
        var cars = new CarRepository();
        cars.Init();
        // Car 101 is one of the four vehicles that Init loads from the fleet server.
        _car = cars[101];
    }

    [Fact]
    public async Task A_days_report_adds_up_its_moving_events_and_working_time()
    {
        // This is yesterday's whole UTC day, running from its midnight to today's midnight.
        var from = DateTime.UtcNow.Date.AddDays(-1);
        var to = from.AddDays(1);
        var events = new CarsEventHistoryRepository();
        var moving = (await events.GetCarEvents(_car.Id, from, to, ReportTypes, default)).Where(ev => ev.EventType == EventType.Moving).ToList();
        var report = new CarEventDataManager(events);

        await report.Initialize(_car, from, to, ReportTypes, default);

        Assert.NotEmpty(moving);
        // Mileage and top speed are compared after rounding to whole units. Motion time is
        // compared as the exact sum of each event's range.
        Assert.Equal(Math.Round(moving.Sum(ev => ev.Race.Value), 0), report.GetMileage());
        Assert.Equal(Math.Round(moving.Max(ev => ev.MaxSpeed.Value), 0), report.GetMaxSpeed());
        Assert.Equal(TimeSpan.FromSeconds(moving.Sum(ev => ev.Range.Range.TotalSeconds)), report.GetMotionTime());
        // Working hours must equal motion, idle and no-GPS-with-ignition time added together, to
        // six decimal places of an hour.
        Assert.Equal((report.GetMotionTime() + report.GetIdleTime() + report.GetNoCoordinateIgnitionOnTime()).TotalHours, report.GetWorkingHours(), 6);
    }

    [Fact]
    public async Task A_day_without_events_has_no_report()
    {
        // No events are expected this far back, and in that case GetMileage throws
        // ArgumentNullException instead of returning zero.
        var from = DateTime.UtcNow.Date.AddYears(-5);
        var report = new CarEventDataManager(new CarsEventHistoryRepository());

        await report.Initialize(_car, from, from.AddDays(1), ReportTypes, default);

        Assert.Throws<ArgumentNullException>(() => report.GetMileage());
    }
}
