/*
 * Carries the title, message and button caption for ShowAllert; Cancel becomes the alert's OK
 * button text.
 */
namespace Lormenex.Mobile.MAUIVM.Dialogs
{
    public class DialogAlertParams
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Cancel { get; set; }
    }
}
