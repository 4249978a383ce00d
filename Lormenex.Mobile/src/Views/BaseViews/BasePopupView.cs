namespace Lormenex.Mobile.Views.BaseViews
{
    /// <summary>
    /// Root of the app's popups. The MAUIVM base loads, shows and disposes the PopupViewModel
    /// binding context and completes OpenPopup; this type only gives it the app's namespace.
    /// </summary>
    public class BasePopupView : MAUIVM.Core.BaseObjects.BasePopupView
    {
    }
}
