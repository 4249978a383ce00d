/*
 * Supplies ShowSheet's title, button captions and item list; Cancel and Destruction default to
 * empty strings rather than null.
 */
namespace Lormenex.Mobile.MAUIVM.Dialogs
{
    public class DialogSheetParams
    {
        public string Title { get; set; }
        public string Cancel { get; set; } = string.Empty;
        public string Destruction { get; set; } = string.Empty;
        public string[] Items { get; set; }
    }
}
