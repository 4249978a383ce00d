/*
 * Holds one process-wide map from string keys to parameter dictionaries, reached through a lazily
 * created singleton. Set stores or replaces a dictionary under ParametersInfo.Key, Get looks one
 * up by a type's Name, and Remove drops it. Init forces creation of the instance and empties the
 * map.
 */
using System.Collections.Concurrent;

namespace Lormenex.Mobile.MAUIVM.Core
{
    public class ParametersService
    {
        private readonly ConcurrentDictionary<string, Dictionary<string, object>>? _parameters;

        private static readonly Lazy<ParametersService> LazyInstance = new Lazy<ParametersService>(() => new ParametersService());

        public static ParametersService Instance => LazyInstance.Value;

        /// <summary>
        /// The static members always go through Instance, so an instance built directly with this
        /// constructor keeps a separate map that they never see.
        /// </summary>
        public ParametersService()
        {
            _parameters = new ConcurrentDictionary<string, Dictionary<string, object>>();
        }

        public static void Init()
        {
            _ = Instance;
            Instance._parameters.Clear();
        }

        public static Dictionary<string, object> Get(Type type)
        {
            return Instance.GetParameters(type.Name);
        }

        public static void Set(ParametersInfo parameters)
        {
            Instance.SetParameters(parameters);
        }

        public static bool Remove(Type type)
        {
            return Instance.RemoveParameters(type.Name);
        }

        private Dictionary<string, object> GetParameters(string key)
        {
            // Returns the stored dictionary object itself, so a caller's changes to it are seen by
            // later Get calls for the same key.
            if (_parameters.ContainsKey(key))
                return _parameters[key];
            // A missing key yields a fresh empty dictionary that is not stored, so writes into it
            // do not create an entry.
            return new Dictionary<string, object>();
        }

        private void SetParameters(ParametersInfo parameters)
        {
            // An update replaces the whole dictionary; entries already stored under the key are
            // not merged.
            _parameters.AddOrUpdate(parameters.Key, parameters.Value, (key, old) => parameters.Value);
        }

        private bool RemoveParameters(string key)
        {
            // Returns false when the key was absent.
            return _parameters.TryRemove(key, out _);
        }
    }
}
