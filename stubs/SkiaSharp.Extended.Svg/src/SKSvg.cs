// Stands in for SKSvg of the SkiaSharp.Extended.Svg package: reads the drawing's view box, draws nothing.
using System.Globalization;
using System.Xml.Linq;

namespace SkiaSharp.Extended.Svg;

/// <summary>
/// An SVG document loaded for drawing. The view box comes from the root's viewBox (or its width and
/// height); the picture is empty, as the shapes are not rendered.
/// </summary>
public class SKSvg
{
    public SKRect ViewBox { get; private set; }

    public SKPicture Picture { get; private set; }

    public SKPicture Load(Stream stream)
    {
        var root = XDocument.Load(stream).Root;
        var box = ((string)root?.Attribute("viewBox"))?.Split([' ', ','], StringSplitOptions.RemoveEmptyEntries)
            .Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        ViewBox = box is { Length: 4 }
            ? SKRect.Create(box[0], box[1], box[2], box[3])
            : SKRect.Create(Size(root, "width"), Size(root, "height"));
        using var recorder = new SKPictureRecorder();
        recorder.BeginRecording(ViewBox);
        Picture = recorder.EndRecording();
        return Picture;
    }

    private static float Size(XElement root, string name)
        => float.TryParse(((string)root?.Attribute(name))?.TrimEnd('p', 'x'), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
}
