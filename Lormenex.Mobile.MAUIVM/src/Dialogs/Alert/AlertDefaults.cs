namespace Lormenex.Mobile.MAUIVM.Dialogs.Alert
{
    /// <summary>
    /// Holds the namespace that page view models import; alerts themselves go through DialogTraits.
    /// </summary>
    internal static class AlertDefaults
    {
    }
}
