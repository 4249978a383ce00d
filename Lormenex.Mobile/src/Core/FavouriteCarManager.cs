/*
 * Keeps a map of car id to favourite flag, shared through a lazily created instance, and mirrors
 * it into the local cache under one key. Initialize decides whether favourites are enabled and, if
 * so, loads the cached map. While enabled, SetValue and RemoveValue change the map and rewrite the
 * whole cache entry; while disabled they change nothing. Clear drops both cache and map regardless
 * of the flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lormenex.Mobile.Core.Services;
using Lormenex.Mobile.Localization;

namespace Lormenex.Mobile.Core
{
    public class FavouriteCarManager
    {
        private static readonly Lazy<FavouriteCarManager> LazyInstance = new Lazy<FavouriteCarManager>(() =>new FavouriteCarManager());
        /// <summary>
        /// Static, so all instances share it; each call to the public constructor replaces it with
        /// an empty map.
        /// </summary>
        private static Dictionary<int, bool>? _favouriteCars;
        /// <summary>
        /// Set by Initialize; it gates every write and the loading of the cache.
        /// </summary>
        private static bool _favouriteCarExists = false;

        private static string FAVOURITE_CARS = "FAVOURITE_CARS";

        public FavouriteCarManager()
        {
            _favouriteCars = new Dictionary<int, bool>();
        }

        /// <summary>
        /// Returns false for ids of 0 or less, for unknown ids and for cars stored as not
        /// favourite.
        /// </summary>
        public bool this[int carId]
            => carId > 0 && _favouriteCars.ContainsKey(carId) ? _favouriteCars[carId] : false;

        public static FavouriteCarManager Instance
        {
            get
            {
                return LazyInstance.Value;
            }
        }

        public static async Task<bool> SetValue(int car, bool isFav)
        {
            return await Instance.Set(car, isFav);
        }

        public static async Task RemoveValue(int car)
        {
            await Instance.Remove(car);
        }

        public static void Clear()
        {
            Instance.Remove();
        }

        public static void Initialize(bool setFavorites)
        {
            Instance.Init(setFavorites);
        }

        private async Task<bool> Set(int car, bool isFav)
        {
            if (_favouriteCarExists)
            {
                bool result = false;

                if (_favouriteCars.ContainsKey(car))
                {
                    _favouriteCars[car] = isFav;
                    result = true;
                }
                else
                {
                    result = _favouriteCars.TryAdd(car, isFav);
                }

                // The old cache entry is removed and the full map written again with the current
                // UTC time, rather than one entry being patched.
                LocalCacheService.RemoveCache(FAVOURITE_CARS);
                await LocalCacheService.WriteToCache(FAVOURITE_CARS, _favouriteCars, DateTime.UtcNow);
                return result;
            }

            // With favourites disabled, the map and cache stay untouched and the caller gets
            // false.
            return false;
        }

        private async Task Remove(int car)
        {
            if (_favouriteCarExists)
            {
                // Unknown ids cause no cache write.
                if (_favouriteCars.ContainsKey(car))
                {
                    _favouriteCars.Remove(car);

                    LocalCacheService.RemoveCache(FAVOURITE_CARS);
                    await LocalCacheService.WriteToCache(FAVOURITE_CARS, _favouriteCars, DateTime.UtcNow);
                }
            }
        }

        private void Remove()
        {
            // Clears both the stored cache and the in-memory dictionary.
            LocalCacheService.RemoveCache(FAVOURITE_CARS);
            _favouriteCars.Clear();
        }

        private void Init(bool setFavorites)
        {
            // Passing false only disables writes and cache loading; a map already loaded stays
            // readable through the indexer.
            _favouriteCarExists = setFavorites;
            if (_favouriteCarExists)
            {
                var tmpCache = LocalCacheService.ReadFromCache<Dictionary<int, bool>?>(FAVOURITE_CARS);
                // With no cached map, the current one (empty after construction) is kept.
                if (tmpCache != null)
                {
                    _favouriteCars = tmpCache;
                }
            }
        }
    }
}
