/*
 * Pairs a string key with a parameter dictionary for ParametersService.Set. The Type constructor
 * keys by the simple type name, so two types with the same Name in different namespaces share one
 * entry.
 */
namespace Lormenex.Mobile.MAUIVM.Core
{
    public class ParametersInfo
    {
        public string Key { get; private set; }
        public Dictionary<string, object> Value { get; set; }

        public ParametersInfo(string key, Dictionary<string, object> value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Uses Type.Name, the same key ParametersService.Get looks up by.
        /// </summary>
        public ParametersInfo(Type key, Dictionary<string, object> value)
        {
            Key = key.Name;
            Value = value;
        }
    }
}
