// Stands in for the colour extensions of the SkiaSharp.Views.Maui.Core package.
namespace SkiaSharp.Views.Maui;

public static class Extensions
{
    public static SKColor ToSKColor(this Color color)
    {
        color.ToRgba(out var red, out var green, out var blue, out var alpha);
        return new SKColor(red, green, blue, alpha);
    }
}
