/*
 * Internal carrier of a push request: target page type, animation flag, mode, whether to start a
 * new navigation stack, and the source completed with the NavigationResult.
 */
namespace Lormenex.Mobile.MAUIVM.Navigation
{
    internal class NavigationPushParams
    {
        public Type To { get; set; }
        public bool Animation { get; set; }
        public VMNavigationMode Mode { get; set; }
        public bool NewNavigationStack { get; set; }
        public TaskCompletionSource<NavigationResult> OnCompletedTask { get; set; }
    }
}
