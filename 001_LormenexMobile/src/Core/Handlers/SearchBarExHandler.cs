using AndroidX.AppCompat.Widget;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace Lormenex.Mobile.Core.Handlers;

public class SearchBarExHandler : SearchBarHandler
{
    public SearchBarExHandler() : base()
    {

    }

    /// <summary>
    /// Only forwards to the base handler, so property mapping is unchanged.
    /// </summary>
    public override void UpdateValue(string propertyName)
    {
        base.UpdateValue(propertyName);
    }

    /// <summary>
    /// Finds a platform child view by resource id and clears its image icon.
    /// </summary>
    public void SetIconColor(Android.Graphics.Color value)
    {
        Android.Widget.ImageView searchXIcon = (Android.Widget.ImageView)PlatformView.FindViewById(2131231141);
        searchXIcon.SetImageIcon(null);
    }
}
