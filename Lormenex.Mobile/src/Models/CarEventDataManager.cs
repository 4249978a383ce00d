/*
 * Loads one car's events for a time window from the history repository, groups them by event type
 * and derives trip statistics from those groups: time spent per state, mileage, top speed, fuel
 * filled and drained, average speed and working hours. Initialize must finish before any getter
 * runs. Each public getter except GetWorkingHours checks the stored groups itself and throws when
 * they are missing or empty; GetWorkingHours gets the same check through the getters it calls.
 */
using Lormenex.Mobile.Models.Entitys;

namespace Lormenex.Mobile.Models
{
    public class CarEventDataManager
    {
        CarsEventHistoryRepository _carsEventHistoryRepository;
        /// <summary>
        /// Null until Initialize runs. It holds a deferred LINQ query, so every Any, Where or
        /// SelectMany on it re-runs the grouping over the fetched events.
        /// </summary>
        private IEnumerable<GroupedData>? _groupedEvents;

        public CarEventDataManager(CarsEventHistoryRepository carsEventHistoryRepository)
        {
            _carsEventHistoryRepository = carsEventHistoryRepository;
        }

        /// <summary>
        /// Replaces any earlier grouping. A window with no events leaves an empty grouping, and the
        /// getters then throw as if Initialize had never run.
        /// </summary>
        public async Task Initialize(Car car, DateTime fromUTC, DateTime toUTC, List<EventType> evTypes, CancellationToken token)
        {
            var events = await _carsEventHistoryRepository.GetCarEvents(car.Id, fromUTC, toUTC, evTypes, token);
            var groupedValues = events
                .GroupBy(ev => ev.EventType)
                .Select(g => new GroupedData
                {
                    EventType = g.Key,
                    Events = g.ToList()
                });
            _groupedEvents = groupedValues;
        }

        /// <summary>
        /// Sums the durations of Idle events through GetEventTime. The other time getters below
        /// work the same way for their own event type.
        /// </summary>
        public TimeSpan GetIdleTime()
        {
            if (_groupedEvents == null || !_groupedEvents.Any())
            {
                throw new ArgumentNullException("Car events not initialized");
            }
            return GetEventTime(EventType.Idle);
        }
        public TimeSpan GetParkingTime()
        {
            if (_groupedEvents == null || !_groupedEvents.Any())
            {
                throw new ArgumentNullException("Car events not initialized");
            }
            return GetEventTime(EventType.Parking);
        }
        public TimeSpan GetMotionTime()
        {
            if (_groupedEvents == null || !_groupedEvents.Any())
            {
                throw new ArgumentNullException("Car events not initialized");
            }
            return GetEventTime(EventType.Moving);
        }
        public TimeSpan GetNoCoordinateIgnitionOnTime()
        {
            if (_groupedEvents == null || !_groupedEvents.Any())
            {
                throw new ArgumentNullException("Car events not initialized");
            }
            return GetEventTime(EventType.NoGPSIgnitionOn);
        }
        public TimeSpan GetNoDataTime()
        {
            if (_groupedEvents == null || !_groupedEvents.Any())
            {
                throw new ArgumentNullException("Car events not initialized");
            }
            return GetEventTime(EventType.NoData);
        }


        /// <summary>
        /// Adds up Race over Moving events and skips events whose Race is null. The result is
        /// rounded to a whole number.
        /// </summary>
        public double? GetMileage()
        {
            if (_groupedEvents == null || !_groupedEvents.Any())
            {
                throw new ArgumentNullException("Car events not initialized");
            }
            var allEvents = _groupedEvents
                .Where(val => val.EventType == EventType.Moving)
                .SelectMany(val => val.Events);
            var events = allEvents.Where(val => val.Race != null);
            // The condition reduces to "no Moving event has a Race value". This covers both the
            // case with no Moving events and the case where none of them carries a Race.
            if (!allEvents.Any() || allEvents.Any() && !events.Any())
            {
                return null;
            }
            return Math.Round(events.Sum(val => val.Race ?? 0), 0);
        }

        public double? GetMaxSpeed()
        {
            if (_groupedEvents == null || !_groupedEvents.Any())
            {
                throw new ArgumentNullException("Car events not initialized");
            }
            var allEvents = _groupedEvents
                .Where(val => val.EventType == EventType.Moving)
                .SelectMany(val => val.Events);
            var events = allEvents.Where(val => val.MaxSpeed != null);
            if (!allEvents.Any() || allEvents.Any() && !events.Any())
            {
                return null;
            }
            // Takes the largest MaxSpeed among Moving events that have one and rounds it to a
            // whole number.
            return Math.Round(events.Max(val => val.MaxSpeed ?? 0), 0);
        }

        /// <summary>
        /// Sums Fill over Fill events and returns null when none carries a value. GetDraining does
        /// the same with Drain.
        /// </summary>
        public double? GetFilling()
        {
            if (_groupedEvents == null || !_groupedEvents.Any())
            {
                throw new ArgumentNullException("Car events not initialized");
            }
            var allEvents = _groupedEvents
                .Where(val => val.EventType == EventType.Fill)
                .SelectMany(val => val.Events);
            var events = allEvents.Where(val => val.Fill != null);
            if (!allEvents.Any() || allEvents.Any() && !events.Any())
            {
                return null;
            }
            return Math.Round(events.Sum(val => val.Fill ?? 0), 0);
        }

        public double? GetDraining()
        {
            if (_groupedEvents == null || !_groupedEvents.Any())
            {
                throw new ArgumentNullException("Car events not initialized");
            }
            var allEvents = _groupedEvents
                .Where(val => val.EventType == EventType.Drain)
                .SelectMany(val => val.Events);
            var events = allEvents.Where(val => val.Drain != null);
            if (!allEvents.Any() || allEvents.Any() && !events.Any())
            {
                return null;
            }
            return Math.Round(events.Sum(val => val.Drain ?? 0), 0);
        }
        /// <summary>
        /// Divides mileage by motion time in hours. For example, a mileage of 120 over 2 hours of
        /// motion gives 60.
        /// </summary>
        public double? GetAverageSpeed()
        {
            if (_groupedEvents == null || !_groupedEvents.Any())
            {
                throw new ArgumentNullException("Car events not initialized");
            }
            var mileage = GetMileage();
            var workHours = GetMotionTime().TotalHours;
            if (mileage != null)
            {
                return Math.Round((double)mileage / workHours, 0);
            }
            return null;
        }

        /// <summary>
        /// Adds motion, idle and no-GPS-ignition-on minutes and converts them to hours. For
        /// example, 90 + 30 + 0 minutes gives 2.0. The result is not rounded.
        /// </summary>
        public double GetWorkingHours()
        {
            return (GetMotionTime().TotalMinutes + GetIdleTime().TotalMinutes + GetNoCoordinateIgnitionOnTime().TotalMinutes) / 60.0;
        }


        /// <summary>
        /// Adds up Range.Range.TotalSeconds for events of the type whose Range is not null. A type
        /// with no events, or only null ranges, yields zero.
        /// </summary>
        private TimeSpan GetEventTime(EventType evType)
        {
            var events = _groupedEvents
                .Where(val => val.EventType == evType)
                .SelectMany(val => val.Events);
            if (events.Any())
            {
                return TimeSpan.FromSeconds(events
                .Where(val => !val.Range.IsNull)
                .Select(val => val.Range.Range.TotalSeconds).Sum());
            }
            return TimeSpan.FromSeconds(0);
        }
        /// <summary>
        /// Holds one bucket per event type, as built by Initialize.
        /// </summary>
        private class GroupedData
        {
            public EventType EventType { get; set; }
            public List<CarEvent> Events { get; set; }
        }
    }
}
