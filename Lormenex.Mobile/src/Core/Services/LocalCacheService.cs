/*
 * Keeps JSON-serialized values in a local Realm database, one row per string key together with the
 * time it was written. Writes, reads, timestamp lookups and removals each open their own Realm
 * instance through Db, find the row by key and dispose the instance before returning, while
 * ClearCache deletes the whole database file.
 */
using Realms;

namespace Lormenex.Mobile.Core.Services
{
    public static class LocalCacheService
    {
        private static readonly RealmConfiguration Configuration = new RealmConfiguration("cache.realm");


        /// <summary>
        /// Every access opens a Realm instance from the shared configuration, so each call takes
        /// one instance and disposes it when done.
        /// </summary>
        private static Realm Db => Realm.GetInstance(Configuration);

        public static async Task WriteToCache<T>(string key, T data, DateTimeOffset timeStamp)
        {
            // Empty keys, null data and DateTimeOffset.MinValue timestamps are dropped, which
            // keeps MinValue free to mean no entry in CacheLastUpdated.
            if (string.IsNullOrEmpty(key) || data == null || timeStamp == DateTimeOffset.MinValue)
            {
                return;
            }

            using var realm = Db;
            var currentValue = realm.All<CachedObject>()
                .Where(o => o.Key == key)
                .ToList()
                .FirstOrDefault();
            
            // A new key is inserted through WriteAsync; an existing row is updated in place inside
            // a synchronous transaction, since Key is the primary key and allows one row per key.
            if (currentValue == null)
            {
                await realm.WriteAsync(() => { realm.Add(new CachedObject { Key = key, UpdatedAt = timeStamp, Value = Newtonsoft.Json.JsonConvert.SerializeObject(data) }); });
            }
            else
            {
                {
                    using var transaction = realm.BeginWrite();
                    currentValue.Value = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                    currentValue.UpdatedAt = timeStamp;

                    transaction.Commit();
                }
            }
        }

        public static DateTimeOffset CacheLastUpdated(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return DateTimeOffset.MinValue;
            }

            using var realm = Db;
            var cachedObject = realm.All<CachedObject>().Where(o => o.Key == key).ToList().FirstOrDefault();
            // MinValue is returned both for an empty key and for a key with no row.
            return cachedObject?.UpdatedAt ?? DateTimeOffset.MinValue;
        }

        public static void RemoveCache(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            using var realm = Db;
            var cachedObject = realm.All<CachedObject>().Where(o => o.Key == key).ToList().FirstOrDefault();
            if (cachedObject == null)
                return;

            {
                using var transaction = realm.BeginWrite();
                realm.Remove(cachedObject);
                transaction.Commit();
            }
        }

        public static T ReadFromCache<T>(string key)
        {
            if (string.IsNullOrEmpty(key)) return default(T);

            using var realm = Db;
            var cachedObject = realm.All<CachedObject>().Where(o => o.Key == key).ToList().FirstOrDefault();

            // The stored JSON is deserialized as T, so the type read must match the one written; a
            // missing row or a null value gives default(T).
            return cachedObject != null && cachedObject.Value != null ? Newtonsoft.Json.JsonConvert.DeserializeObject<T>(cachedObject.Value) : default;
        }

        public static void ClearCache()
        {
            // Removes the entire cache database, not a single key.
            Realm.DeleteRealm(Configuration);
        }

        private class CachedObject : RealmObject
        {
            [PrimaryKey]
            public string Key { get; set; }
            public string Value { get; set; }
            public DateTimeOffset UpdatedAt { get; set; }
        }
    }
}
