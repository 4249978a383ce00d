/*
 * Draws an hour ruler on a SkiaSharp canvas. SetRange stores a DateTimeRange and requests a
 * repaint. The paint handler splits the canvas width evenly among the entries returned by ByHours
 * and draws a tick and an HH:mm label for every entry after the first. A null range paints a grey
 * "no data" caption instead.
 */
using Lormenex.Mobile.Additional.Helpers;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;

namespace Lormenex.Mobile.WorkChart
{
    public class TimeRulerView : ContentView
    {
        private const int DIVISION_WIDTH = 5;
        private const int TEXT_SIZE = 36;
        private const int PADDING = 10;
        private const int HEIGHT = 16;
        private const int WIDTH = 1440;
        /// <summary>
        /// Replaced as a whole by SetRange and read only while painting.
        /// </summary>
        private DateTimeRange _range;
        private SKCanvasView _canvasView;

        public TimeRulerView()
        {
            HeightRequest = HEIGHT;
            WidthRequest = WIDTH;

            _range = new DateTimeRange();
            _canvasView = new SKCanvasView();
            _canvasView.PaintSurface += OnCanvasViewPaintSurface;
            Content = _canvasView;
        }

        public void SetRange(DateTimeRange range)
        {
            _range = range;
            _canvasView.InvalidateSurface();
        }

        private void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;
            canvas.Clear();
            SKPaint paint;

            if (_range.IsNull)
            {
                SKPaint noData = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = Color.FromHex("#595959").ToSKColor(),
                    TextSize = 12
                };
                canvas.DrawText("no data", new SKPoint(info.Width / 2, info.Height / 2), noData);
                return;
            }


            paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = Color.FromHex("#595959").ToSKColor(),
                TextSize = TEXT_SIZE
            };

            var byHours = _range.ByHours();
            var itemCount = byHours.Count;

            // Integer division sets the slot width. A 1440 px canvas with 24 entries gives 60 px
            // slots, so ticks land at 60, 120, ..., 1380.
            var elementWidth = info.Width / itemCount;
            var currentX = 0;

            // Starting at 1 means no tick is drawn at x = 0, so 24 entries produce 23 ticks and
            // labels.
            for (int i = 1; i < itemCount; i++)
            {
                string time = byHours[i].ToString("HH:mm");
                currentX += elementWidth;
                // Each tick hangs from the top and is a third of the canvas tall. The label
                // baseline sits PADDING below the start of the lower third and is shifted 41 px
                // left of its tick.
                canvas.DrawRect(currentX, 0, DIVISION_WIDTH, info.Height / 3, paint);
                canvas.DrawText(time,
                                new SKPoint(currentX - 41, info.Height - info.Height / 3 + PADDING),
                                paint);
            }
        }
    }
}
