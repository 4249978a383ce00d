using Lormenex.Mobile.Localization;
using System.Runtime.CompilerServices;

namespace Lormenex.Mobile.Localization
{
    public class Localization
    {
        public string this[string key]
        {
            get
            {
                // Uses CurrentUICulture and ignores the AppResources.Culture override.
                var val = AppResources.ResourceManager.GetString(key);
                // Missing or whitespace-only texts fall back to the key, never null.
                if (string.IsNullOrWhiteSpace(val))
                {
                    return key;
                }
                return val;
            }
        }

    }
}
