/*
 * Carries the status value chosen in the no-internet dialog back to its caller.
 */
namespace Lormenex.Mobile.Models.PopupResult
{
    public class NoInternetDialogResult
    {
        public NoInternetDialogResultStatus Status { get; private set; }

        public NoInternetDialogResult(NoInternetDialogResultStatus status)
        {
            Status = status;
        }
    }
}
