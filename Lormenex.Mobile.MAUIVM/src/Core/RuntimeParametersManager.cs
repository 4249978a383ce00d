/*
 * Keeps a static key-value store of runtime settings in a concurrent dictionary that Init creates.
 * SetValue and GetValue forward to Set and Get with an explicit key. Init must run first, because
 * until then the Settings getter yields null. Calling Init again swaps in a new, empty store.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace Lormenex.Mobile.MAUIVM.Core
{
    public static class RuntimeParametersManager
    {
        /// <summary>
        /// Reads through the delegate Init installs; before Init this is null, so Get and Set throw
        /// NullReferenceException.
        /// </summary>
        private static ConcurrentDictionary<string, object> Settings => _settingsFunc?.Invoke();

        private static Func<ConcurrentDictionary<string, object>> _settingsFunc;
        private static bool _isInit;

        public static void Init()
        {
            var settings = new ConcurrentDictionary<string, object>();
            _settingsFunc = () => settings;

            _isInit = true;
        }

        public static void SetValue<T>(string key, T value) => Set<T>(value, key);

        public static T GetValue<T>(string key) => Get<T>(key);

        private static T Get<T>([CallerMemberName] string key = null)
        {
            var defValue = default(T);
            // A null or empty key returns default(T) without touching the store.
            if (string.IsNullOrEmpty(key))
            {
                return defValue;
            }

            if (Settings.TryGetValue(key, out object value))
            {
                // The cast throws InvalidCastException when the stored object is not a T; for
                // example, a boxed int read as long or string.
                return (T)value;
            }

            // A missing key is written with default(T), so after GetValue<int>("x") the key holds
            // 0 and later reads find that value.
            Settings.AddOrUpdate(key: key, addValue: defValue, updateValueFactory: (s, o) => defValue);
            return defValue;
        }

        private static void Set<T>(T value, [CallerMemberName] string key = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            // Skips the write when the stored value already equals the new one under
            // object.Equals.
            if (Settings.TryGetValue(key, out var gettingValue) && Equals(value, gettingValue))
            {
                return;
            }

            Settings.AddOrUpdate(
                key: key,
                addValue: value,
                updateValueFactory: (s, o) => value);
        }
    }
}
