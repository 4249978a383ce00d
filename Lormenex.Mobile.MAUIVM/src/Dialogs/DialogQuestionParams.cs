/*
 * Supplies the title, question text and the positive and negative button captions that
 * ShowQuestion puts into its confirm dialog.
 */
namespace Lormenex.Mobile.MAUIVM.Dialogs
{
    public class DialogQuestionParams
    {
        public string Title { get; set; }
        public string Question { get; set; }
        public string Positive { get; set; }
        public string Negative { get; set; }
        public Action<bool> OnCompleted { get; set; }
    }
}
