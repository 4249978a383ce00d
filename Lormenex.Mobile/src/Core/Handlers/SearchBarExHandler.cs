/*
 * Extends the MAUI search bar handler on Android. Its one added behaviour is tinting the close
 * button icon; construction and property updates go straight to the base handler.
 */
using AndroidX.AppCompat.Widget;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace Lormenex.Mobile.Core.Handlers;

public class SearchBarExHandler : SearchBarHandler
{
    public SearchBarExHandler() : base()
    {

    }

    public override void UpdateValue(string propertyName)
    {
        base.UpdateValue(propertyName);
    }

    /// <summary>
    /// Finds a platform child view by resource id and tints its image icon.
    /// </summary>
    public void SetIconColor(Android.Graphics.Color value)
    {
        int closeButtonId = PlatformView.Context.Resources.GetIdentifier("search_close_btn", "id", PlatformView.Context.PackageName);
        // The id is resolved from the app's own package at run time. If no ImageView is found, the
        // null-conditional call leaves the search bar unchanged.
        Android.Widget.ImageView searchXIcon = PlatformView.FindViewById(closeButtonId) as Android.Widget.ImageView;
        searchXIcon?.SetColorFilter(value);
    }
}
