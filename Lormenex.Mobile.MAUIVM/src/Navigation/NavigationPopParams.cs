/*
 * Internal carrier of a pop's navigation mode and of the completion source that reports its
 * NavigationResult.
 */
namespace Lormenex.Mobile.MAUIVM.Navigation
{
    internal class NavigationPopParams
    {
        public VMNavigationMode Mode { get; set; }
        public TaskCompletionSource<NavigationResult> OnCompletedTask { get; set; }

    }
}
