namespace Lormenex.Mobile.Core.CustomElements
{
    /// <summary>
    /// The app's multi-line text field; a plain Editor, kept as its own type for the popups that name it.
    /// </summary>
    public class LormenexEdit : Editor
    {
    }
}
