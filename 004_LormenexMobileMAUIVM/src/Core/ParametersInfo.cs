namespace Lormenex.Mobile.MAUIVM.Core
{
    /// <summary>
    /// A key and the parameter dictionary for one view model in ParametersService.
    /// </summary>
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
        /// Uses Type.ToString(), the full name, but ParametersService.Get looks up by Type.Name
        /// only.
        /// </summary>
        public ParametersInfo(Type key, Dictionary<string, object> value)
        {
            Key = key.ToString();
            Value = value;
        }
    }
}
