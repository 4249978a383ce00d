namespace Lormenex.Mobile.Core.CustomElements
{
    /// <summary>
    /// The app's search field; a plain SearchBar, kept as its own type for the pages that name it.
    /// </summary>
    public class LormenexSearch : SearchBar
    {
    }
}
