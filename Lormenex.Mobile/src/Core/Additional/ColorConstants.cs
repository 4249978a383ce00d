/*
 * Looks up colours by resource key in the running application's resources, through one lazily
 * created instance whose creation is thread-safe.
 */
using Microsoft.Maui.Graphics;
using System;

namespace Lormenex.Mobile.Core.Additional;

public class ColorConstants
{
    private static readonly Lazy<ColorConstants> LazyInstance = new Lazy<ColorConstants>(
         () => new ColorConstants(), true

     );

    private ColorConstants() { }

    public static ColorConstants Instance
    {
        get
        {
            return LazyInstance.Value;
        }
    }



    public Color this[string key]
    {
        get
        {
            // A key that is found but holds null falls back to the "Transparent" resource. A
            // missing key leaves value null, so the cast returns null.
            if (Application.Current.Resources.TryGetValue(key, out object value) && value == null)
            {
                Application.Current.Resources.TryGetValue("Transparent", out value);
            }
            return (Color)value;
        }
    }

}
