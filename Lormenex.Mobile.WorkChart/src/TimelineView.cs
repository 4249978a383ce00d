/*
 * Paints a horizontal bar of coloured rectangles, one per TimelinePart, from left to right in list
 * order. Add replaces the whole list and requests a repaint. Each part's width is its length in
 * minutes as a share of 1440 minutes, applied to the canvas width. The last part is drawn with the
 * full canvas width, starting wherever the earlier parts ended.
 */
using Lormenex.Mobile.Additional.Helpers;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;

namespace Lormenex.Mobile.WorkChart
{
    public class TimelineView : ContentView
    {
        private const int HEIGHT = 40;
        private const int WIDTH = 1440;
        SKCanvasView _canvasView;
        private List<TimelinePart> _timelineParts;

        public TimelineView()
        {
            HeightRequest = HEIGHT;
            WidthRequest = WIDTH;

            _timelineParts = new List<TimelinePart>();
            _canvasView = new SKCanvasView();
            _canvasView.PaintSurface += OnCanvasViewPaintSurface;
            Content = _canvasView;            
        }

        public void Add(IEnumerable<TimelinePart> timelinePart)
        {
            // Replaces rather than appends, so each call shows only the parts just passed in.
            _timelineParts.Clear();
            _timelineParts.AddRange(timelinePart);
            _canvasView.InvalidateSurface();
        }

        private void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;
            int currentX = 0;

            canvas.Clear();
            int i = 0;

            foreach (TimelinePart part in _timelineParts)
            {
                i++;
                SKPaint paint = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = part.Color
                };
                // Minutes are rounded to whole numbers. Parts shorter than half a minute round to
                // 0 and are skipped unless they are last.
                var width = Math.Round(part.Range.Range.TotalMinutes);
                if (width != 0 || i == _timelineParts.Count)
                {
                    var widthPercent = (width * 100) / (1440);
                    var calcWidth = 0;
                    if (i == _timelineParts.Count)
                    {
                        // Starting at currentX, this width runs past the right edge, so the last
                        // part fills whatever room the rounded earlier widths left.
                        calcWidth = info.Width;
                    }
                    else
                    {
                        // Example: a 360-minute part is 25 percent of the day, so on a 1000 px
                        // canvas it is 250 px wide.
                        calcWidth = (int)Math.Round((widthPercent * info.Width) / 100);
                    }
                    canvas.DrawRect(currentX, 0, calcWidth, info.Height, paint);
                    currentX += calcWidth;
                }
            }
        }
    }
}
