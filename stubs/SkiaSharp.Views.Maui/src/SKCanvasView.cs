// Stands in for SKCanvasView of the SkiaSharp.Views.Maui.Controls package: paints into a raster surface.
namespace SkiaSharp.Views.Maui.Controls;

/// <summary>
/// A view whose drawing is done by its PaintSurface handlers, on a raster surface as large as the
/// view. Before layout gives the view a size there is nothing to paint.
/// </summary>
public class SKCanvasView : View
{
    public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

    public void InvalidateSurface()
    {
        var info = new SKImageInfo((int)Math.Max(Width, 0), (int)Math.Max(Height, 0));
        if (info.Width == 0 || info.Height == 0)
            return;
        using var surface = SKSurface.Create(info);
        PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        InvalidateSurface();
    }
}
