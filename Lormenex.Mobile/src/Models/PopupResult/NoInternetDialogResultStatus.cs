/*
 * Holds the two choices from the no-internet dialog: Repeat is 0 and Exit is 1.
 */
namespace Lormenex.Mobile.Models.PopupResult
{
    public enum NoInternetDialogResultStatus
    {
        Repeat,
        Exit
    }
}
