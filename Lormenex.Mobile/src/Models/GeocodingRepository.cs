/*
 * Resolves GPS coordinates to address strings through the geocoding data service, and exposes a
 * coordinate-to-address map through an indexer, Contains and enumeration. GetLocation and
 * GetLocations both go through GetLocationsFromCoordinates. It splits the input into batches and
 * sends one request per batch, with a semaphore capping how many run at once. It then puts the
 * answers back in input order. Batch tasks share one results dictionary guarded by _syncRoot.
 * Failed or partial batches leave null positions, which the public methods drop or turn into an
 * empty string.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.NetworkInformation;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.DataSource.DTO;
using System.Collections;
using System.Threading;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.Core;

namespace Lormenex.Mobile.Models
{
    /// <summary>
    /// Класс представляет локальный кеш обратного геокодирования.
    /// </summary>
    public class GeocodingRepository : IEnumerable<KeyValuePair<GpsCoordinates, string>>
    {
        /// <summary>
        /// Coordinate-to-address map read by the indexer, Contains and the enumerators; the lookup
        /// methods below return their results directly rather than through this map.
        /// </summary>
        private Dictionary<GpsCoordinates, string> _cache;
        /// <summary>
        /// Кол-во координат в одном запросе для получения данных из гис сервера.
        /// </summary>
        private readonly int _maxCoordinatesForGisRequest;
        /// <summary>
        /// Максимальное кол-во одновременных подключений.
        /// </summary>
        private readonly int _maxThreadCount;

        /// <summary>
        /// Контролирует доступ к полю <see cref="_cache"/>.
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Возвращает адрес по заданным координатам.
        /// </summary>
        public string this[GpsCoordinates coord]
        {
            // A coordinate absent from the map yields string.Empty instead of throwing
            // KeyNotFoundException.
            get
            {
                if (Contains(coord))
                {
                    return _cache[coord];
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// maxThreadCount bounds concurrent batch requests; maxCoordinatesPerTime is the largest
        /// batch size, used to work out how many batches a lookup needs.
        /// </summary>
        public GeocodingRepository(int maxThreadCount, int maxCoordinatesPerTime)
        {
            _cache = new Dictionary<GpsCoordinates, string>();
            _maxThreadCount = maxThreadCount;
            _maxCoordinatesForGisRequest = maxCoordinatesPerTime;
        }

        /// <summary>
        /// Sends a single-item batch; a null or missing result, including one lost to a failed
        /// request, comes back as string.Empty.
        /// </summary>
        public async Task<string> GetLocation(GpsCoordinates coord, CancellationToken cts)
        {
            var locations = await GetLocationsFromCoordinates(new List<GpsCoordinates>() { coord }, cts);
            return locations.Count > 0 && locations[0] != null ? locations[0] : String.Empty;
        }

        /// <summary>
        /// Pairs each input coordinate with its address by index. Positions with no address are
        /// skipped, and a coordinate repeated in the input keeps its first address, so the
        /// dictionary may hold fewer entries than the input.
        /// </summary>
        public async Task<Dictionary<GpsCoordinates, string>> GetLocations(List<GpsCoordinates> coordinates, CancellationToken cts)
        {
            Dictionary<GpsCoordinates, string> result = new Dictionary<GpsCoordinates, string>();
            var locations = await GetLocationsFromCoordinates(coordinates, cts);
            for (int i = 0; i < coordinates.Count; i++)
            {
                if (!result.ContainsKey(coordinates[i]) && i < locations.Count && locations[i] != null)
                {
                    result.Add(coordinates[i], locations[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns one entry per input coordinate in input order, with null where no address came
        /// back. Returns an empty list when the input is empty or an exception escapes the
        /// batching.
        /// </summary>
        private async Task<List<string>> GetLocationsFromCoordinates(List<GpsCoordinates> coordinates, CancellationToken cts)
        {
            try
            {
                if (coordinates.Count == 0)
                    return new List<string>();
                var allLocations = new Dictionary<int, string>();

                // Example: 10 coordinates with a batch limit of 4 give parts = ceil(10/4) = 3 and
                // count = ceil(10/3) = 4, so batches start at 0, 4 and 8 and the last takes the
                // remaining 2; count spreads items evenly instead of filling each batch to the
                // limit.
                int parts = (int)Math.Ceiling((double)coordinates.Count / _maxCoordinatesForGisRequest);
                int count = (int)Math.Ceiling((double)coordinates.Count / parts);

                var tasks = new List<Task>();
                // ToList copies the input, and every batch reads its slice from this copy.
                var listOfCoords = coordinates.ToList();
                using (var semaphore = new SemaphoreSlim(_maxThreadCount))
                {
                    for (int i = 0; i < parts; i++)
                    {
                        // Blocks the loop until a slot frees, so at most _maxThreadCount batches
                        // are in flight; each batch task releases its slot in its finally block.
                        semaphore.Wait();

                        tasks.Add(Task.Run(GetLocationsTasks(coordinates, allLocations, parts, count, listOfCoords, semaphore, i, cts)));
                    }
                    // The semaphore is disposed only after every batch task has finished and
                    // released it.
                    await Task.WhenAll(tasks.ToArray());
                }

                // Batches can finish in any order, so results are keyed by their position in the
                // input and placed back at those positions here; missing positions hold null.
                return Enumerable.Range(0, coordinates.Count).Select(idx => allLocations.TryGetValue(idx, out var v) ? v : null).ToList();
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
            return new List<string>();
        }

        /// <summary>
        /// Builds the work for batch i: slice its coordinates, request their addresses and write
        /// them into allLocations keyed by absolute input index. Errors are logged and swallowed,
        /// so one failed batch leaves only its own positions null.
        /// </summary>
        private Func<Task> GetLocationsTasks(List<GpsCoordinates> coordinates, Dictionary<int, string> allLocations, int parts, int count, List<GpsCoordinates> listOfCoords, SemaphoreSlim semaphore, int i, CancellationToken cts)
        {
            return async () =>
            {
                try
                {
                    // s is the batch's first input index; the last batch (i == parts - 1) takes
                    // everything from s to the end instead of count items.
                    int s = i * count;
                    List<Tuple<double, double>> range;
                    lock (_syncRoot)
                    {
                        range = listOfCoords.GetRange(s, i == parts - 1 ? coordinates.Count - s : count).Select(val => new Tuple<double, double>(val.Lat, val.Lon)).ToList();
                    }

                    List<string> locationsOfOneRequest = new List<string>();
                    // A non-OK status leaves locationsOfOneRequest empty, so none of this batch's
                    // positions get an address.
                    var res = await GeocodingDataService.Geocoding(AccountManager.GetInstance().AccountId, range, cts);
                    if (res.Status == HttpStatusCode.OK)
                    {
                        locationsOfOneRequest = ParseResponse(res.Data);
                    }

                    // Index k + s maps each answer back to its input position, and batch slices
                    // don't overlap, so keys never collide. The loop stops at the shorter of the
                    // slice and the response, so a short response leaves trailing positions null
                    // and extra entries are ignored.
                    lock (_syncRoot)
                    {
                        //добавляем локации в общую коллекцию
                        for (int k = 0; k < range.Count && k < locationsOfOneRequest.Count; k++)
                            allLocations.Add(k + s, locationsOfOneRequest[k]);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
                finally
                {
                    //освобождаем поток в любом случае
                    semaphore.Release();
                }
            };
        }

        /// <summary>
        /// Takes addresses in response order, replacing each HTML &amp;quot; entity with a literal
        /// double quote.
        /// </summary>
        private List<string> ParseResponse(GeocodingResponseDTO data)
        {
            var result = new List<string>();
            for (int i = 0; i < data.Locations.Count; i++)
            {
                var x = data.Locations[i].Location;
                result.Add(x.Replace("&quot;", "\""));
            }
            return result;
        }

        /// <summary>
        /// Проверяет, содержит ли кеш координаты <paramref name="coordinates"/>.
        /// </summary>
        public bool Contains(GpsCoordinates coordinates)
        {
            return _cache.ContainsKey(coordinates);
        }

        public IEnumerator<KeyValuePair<GpsCoordinates, string>> GetEnumerator()
        {
            // Enumerates the live map lazily, yielding new pairs with the same keys and values.
            return _cache.Select(val => new KeyValuePair<GpsCoordinates, string>(val.Key, val.Value)).GetEnumerator();
        }

        /// <summary>
        /// Non-generic enumeration delegates to the generic enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
