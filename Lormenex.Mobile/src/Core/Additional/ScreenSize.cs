/*
 * Converts the main display's pixel size into device-independent units and exposes fixed fractions
 * of it as properties that XAML can bind to. Every property reads the display again, so its values
 * follow the display's current report rather than a cached one.
 */
namespace Lormenex.Mobile.Core.Additional;

/// <summary>
/// Shares of the main display in device-independent units, for sizes set in XAML. A display that
/// reports no size (width or density 0) counts as a 400 x 800 phone screen.
/// </summary>
public static class ScreenSize
{
    private const double FALLBACK_WIDTH = 400;
    private const double FALLBACK_HEIGHT = 800;

    public static double Width => Measure(DeviceDisplay.MainDisplayInfo.Width, FALLBACK_WIDTH);
    public static double Height => Measure(DeviceDisplay.MainDisplayInfo.Height, FALLBACK_HEIGHT);

    /// <summary>
    /// Divides pixels by density: 1080 pixels at density 2.75 give about 392.7. A zero pixel count
    /// or density returns the fallback, which also keeps the division from running on zero.
    /// </summary>
    private static double Measure(double pixels, double fallback)
    {
        var density = DeviceDisplay.MainDisplayInfo.Density;
        return pixels > 0 && density > 0 ? pixels / density : fallback;
    }

    /// <summary>
    /// The fractions apply to the measured or fallback width: with the 400 fallback, this one is
    /// 100.
    /// </summary>
    public static double ScreenWidthPercent25 => 0.25 * Width;
    public static double ScreenWidthPercent30 => 0.30 * Width;
    public static double ScreenWidthPercent50 => 0.50 * Width;
    public static double ScreenWidthPercent60 => 0.60 * Width;
    public static double ScreenWidthPercent70 => 0.70 * Width;
    public static double ScreenWidthPercent80 => 0.80 * Width;
    public static double ScreenWidthPercent90 => 0.90 * Width;
    public static double ScreenWidthPercent95 => 0.95 * Width;
    public static double ScreenWidthPercent100 => Width;

    /// <summary>
    /// With the 800 fallback height, 3 percent is 24.
    /// </summary>
    public static double ScreenHeigthPercent3 => 0.03 * Height;
    public static double ScreenHeigthPercent5 => 0.05 * Height;
    public static double ScreenHeigthPercent7 => 0.07 * Height;
    public static double ScreenHeigthPercent10 => 0.10 * Height;
    public static double ScreenHeigthPercent15 => 0.15 * Height;
    public static double ScreenHeigthPercent20 => 0.20 * Height;
    public static double ScreenHeigthPercent25 => 0.25 * Height;
    public static double ScreenHeigthPercent30 => 0.30 * Height;
    public static double ScreenHeigthPercent40 => 0.40 * Height;
    public static double ScreenHeigthPercent60 => 0.60 * Height;
    public static double ScreenHeigthPercent80 => 0.80 * Height;
}
