/*
 * Holds the car types, loaded in two separate steps that share the cache key CAR_TYPES_REPOSITORY.
 * The static Download fetches the types from the objects data service and writes the response DTO
 * to the local cache. Init later reads that DTO back, rebuilds the id-to-type dictionary with Map,
 * and then raises OnInitComplete. Lookups go through the indexer or Contains, and enumeration
 * yields the stored types.
 */
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Services;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.Models.Entitys;

namespace Lormenex.Mobile.Models
{
    public class CarTypesRepository : IEnumerable<CarType>
    {
        public const string CAR_TYPES_REPOSITORY = "CarTypesRepository";
        private readonly Dictionary<int,CarType> _dict = new Dictionary<int, CarType>();

        /// <summary>
        /// Unknown ids return CarType.Empty rather than throwing, so a lookup here cannot raise
        /// KeyNotFoundException.
        /// </summary>
        public CarType this[int id]
        {
            get
            {
                if (Contains(id)){
                    return _dict[id];
                }
                return CarType.Empty;
            }
        }
        public event Action OnInitComplete;
        private void InitComplete()
        {
            if (OnInitComplete is not null)
            {
                OnInitComplete();
            }
        }
        /// <summary>
        /// Returns true only when the response is valid and the cache write succeeds. A failed
        /// write is logged and reported as false.
        /// </summary>
        public static async Task<bool> Download(CancellationToken cancellationToken)
        {
            var response = await DataService.ObjectsDataService.CarTypes(cancellationToken);
            if (response.IsValid)
            {
                try
                {
                    await LocalCacheService.WriteToCache(CAR_TYPES_REPOSITORY, response.Data, DateTime.UtcNow);
                    return true;
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                }
            }
            return false;
        }

        public void Init()
        {
            try
            {
                var carTypesDTO = LocalCacheService.ReadFromCache<CarTypesDTO>(CAR_TYPES_REPOSITORY);
                // With nothing cached, the dictionary keeps its previous contents and
                // OnInitComplete is not raised.
                if (carTypesDTO is not null)
                {
                    Map(carTypesDTO.Data);
                    InitComplete();
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Clears first, so a repeated Init replaces the contents rather than merging them. A
        /// duplicate Id makes Add throw; Init catches that, leaving the dictionary partly filled
        /// and the event unraised.
        /// </summary>
        private void Map(List<CarTypesDataDTO> data)
        {
            _dict.Clear();
            foreach (var dto in data)
            {
                var item = new CarType(dto.Id, dto.Attributes.Description, dto.Attributes.Category, dto.Attributes.Icon);
                _dict.Add(dto.Id, item);
            }
        }

        public bool Contains(int id) 
        {
            return _dict.ContainsKey(id);
        }
        public IEnumerator<CarType> GetEnumerator()
        {
            return _dict.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
