namespace SyroNex.TabView;

/// <summary>
/// The enum defining where the header is located. Can be Top or Bottom.
/// </summary>
public enum Alignment
{
    /// <summary>
    /// Header position at top.
    /// </summary>
    Top,
    /// <summary>
    /// Header position at bottom.
    /// </summary>
    Bottom,
}
