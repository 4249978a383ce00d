namespace Lormenex.Mobile.Core.Additional;

/// <summary>
/// Font sizes for cells built from code and XAML, where named sizes are not available.
/// </summary>
public static class AppConstants
{
    public const double Caption = 12;
}
