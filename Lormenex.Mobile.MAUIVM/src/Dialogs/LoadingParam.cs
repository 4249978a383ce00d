/*
 * Inputs for ShowActionLoading: the hud Message, the work Method run with CancellationToken, and
 * CancelMethod, which the hud's cancel action invokes.
 */
namespace Lormenex.Mobile.MAUIVM.Dialogs
{
    public class LoadingParam
    {
        public string Message { get; set; }
        public bool SetCancelling { get; set; }
        public System.Threading.CancellationToken CancellationToken { get; set; }
        public Func<System.Threading.CancellationToken, Task> Method { get; set; }
        public Action CancelMethod { get; set; }
    }
}
