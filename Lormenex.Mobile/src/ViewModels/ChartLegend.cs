/*
 * Plain data holder that pairs a display text with a MAUI Graphics color.
 */
using Microsoft.Maui.Graphics;

namespace Lormenex.Mobile.ViewModels
{
    public class ChartLegend
    {
        public string Text { get; set; }

        public Color Color { get; set; }
    }
}
