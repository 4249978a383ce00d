/*
 * Holds a date range, a starting date and two button captions for a date picker; the captions
 * default to "Ok" and "Cancel".
 */
namespace Lormenex.Mobile.MAUIVM.Dialogs
{
    public class DialogDatePickerParames
    {
        public DateTime MinDate { get; set; }
        public DateTime MaxDate { get; set; }
        public DateTime CurrentDate { get; set; }
        public string OKButtonText { get; set; } = "Ok";
        public string CancelButtonText { get; set; } = "Cancel";
    }
}
