/*
 * Fetches a car's track for a time range from the objects data service, turns the response into
 * CarTrackRecord items, and keeps them per range so that later calls and enumeration can reuse
 * them. GetTrack is the entry point. It answers from _cache when the range is present; otherwise
 * it translates the requested event types to names, awaits the remote call, and on an OK status
 * stores what ParseResponse builds. ParseResponse pairs each track point with the event that
 * begins on it, and GetEventType turns that event's string type into the enum. Enumerating the
 * repository walks every list held in _cache.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.Models.Entitys;
using Realms;
using System.Collections;

namespace Lormenex.Mobile.Models
{
    public class CarTrackHistoryRepository : IEnumerable<CarTrackRecord>
    {
        /// <summary>
        /// Results are keyed by the requested range. An entry is added only after an OK response
        /// that parsed without throwing, so a failed fetch is tried again on the next call.
        /// </summary>
        private Dictionary<DateTimeRange, List<CarTrackRecord>> _cache;
        private int _carId;
        public CarTrackHistoryRepository(int carId)
        {
            this._cache = new Dictionary<DateTimeRange, List<CarTrackRecord>>();
            this._carId = carId;
        }
        /// <summary>
        /// The cache key is the range alone, so a later call with an equal range returns the stored
        /// list whatever event types it passes. On a hit the cached list instance itself is
        /// returned, while a fresh fetch returns a new list copied from the cache.
        /// </summary>
        public async Task<List<CarTrackRecord>> GetTrack(DateTimeRange range, List<EventType> @params, CancellationToken cts)
        {
            if (_cache.ContainsKey(range))
            {
                return _cache[range];
            }
            var result = new List<CarTrackRecord>();

            var evtypeNames = new List<string>();
            foreach(var i in @params)
            {
                evtypeNames.Add(CarsEventHistoryRepository.GetNameByType(i));
            }
                    
            var res = await ObjectsDataService.CarTrackData(this._carId, AccountManager.GetInstance().AccountId, range.DateFrom, range.DateTo, evtypeNames, cts);
            // Any other status returns the empty result and leaves the cache untouched.
            if (res.Status == System.Net.HttpStatusCode.OK)
            {
                // Another call for the same range may have filled the entry during the await, and
                // Dictionary.Add would throw on a duplicate key.
                if (!_cache.ContainsKey(range))
                {
                    // If parsing throws, the exception is swallowed and nothing is cached, so the
                    // caller gets an empty list. One case is a record with two sensors sharing an
                    // Id, which ToDictionary rejects.
                    try
                    {
                        this._cache.Add(range, ParseResponse(res.Data.Data));
                    }
                    catch(Exception )
                    {
                        
                    }
                }
                if (_cache.TryGetValue(range, out var cached))
                {
                    result.AddRange(cached);
                }
            }
            return result;
        }

        private List<CarTrackRecord> ParseResponse(CarTrackHistoryDataDTO data)
        {
            List<CarTrackRecord> result = new List<CarTrackRecord>();
            // Maps a record id to the event that begins there. When two events share a
            // BeginRecordId, the first one in response order wins: a stop and an alarm both
            // beginning at record 5 leave only the stop.
            Dictionary<long, CarTrackHistoryEventDTO> beginRecordIds = new Dictionary<long, CarTrackHistoryEventDTO>();
            foreach(var i in data.Attributes.Events.Where(val => val.BeginRecordId.HasValue))
            {
                if (!beginRecordIds.ContainsKey(i.BeginRecordId.Value))
                {
                    beginRecordIds.Add(i.BeginRecordId.Value, i);
                }
            }

            List<CarTrackHistoryRecordDTO> records = new List<CarTrackHistoryRecordDTO>();
            records.AddRange(data.Attributes.Records);
            foreach(var i in records)
            {
                var beginEvent = beginRecordIds.ContainsKey(i.RecordId) ? beginRecordIds[i.RecordId] : null;
                var item = new CarTrackRecord
                {
                    Lat = i.Lat,
                    Lon = i.Lon,
                    RecordDate = i.RecordDate,
                    SensorValues = i.Sensors.ToDictionary(k => k.Id, v => v.Value),
                    Degrees = i.Direction,
                    Velocity = i.Velocity
                };
                // Points that start no event are tagged None and get no event dates.
                if (beginEvent == null)
                {
                    item.RecordType = CarTrackRecordType.None;
                    
                }
                else 
                {
                    item.RecordType = this.GetEventType(beginEvent.Type);
                    item.BeginEventDate = beginEvent.BeginRecordDate;
                    item.EndEventDate = beginEvent.EndRecordDate;

                }
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so any unrecognised type, including a differently
        /// cased one such as "Stop", becomes None.
        /// </summary>
        private CarTrackRecordType GetEventType(string type)
        {
            switch (type)
            {
                case "stop": { return CarTrackRecordType.Stop; } 
                case "velocity0": { return CarTrackRecordType.Velocity0; }
                case "motion": { return CarTrackRecordType.Motion; }
                case "alarm": { return CarTrackRecordType.Alarm; }
                case "speed_up": { return CarTrackRecordType.SpeedUp; }
                case "slow_down": { return CarTrackRecordType.SlowDown; }
                case "overspeed": { return CarTrackRecordType.Overspeed; }
                case "headlights_off": { return CarTrackRecordType.HeadlightsOff; }
                case "seatbelt_off": { return CarTrackRecordType.SeatbeltOff; }
                case "sharp_left_turn": { return CarTrackRecordType.SharpLeftTurn; }
                case "sharp_right_turn": { return CarTrackRecordType.SharpRightTurn; }
                default: { return CarTrackRecordType.None; }
            }
        }

        public IEnumerator<CarTrackRecord> GetEnumerator()
        {
            // Flattens every cached range in dictionary order, so when two overlapping ranges were
            // both fetched, the shared points appear twice.
            return _cache.Values.SelectMany(val => val).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
