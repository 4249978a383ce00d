// Stand-in for LiveChartsCore.SkiaSharpView.Maui's PieChart: keeps its series and draws nothing.
namespace LiveChartsCore.SkiaSharpView.Maui;

public class PieChart : ContentView
{
    public static readonly BindableProperty SeriesProperty =
        BindableProperty.Create(nameof(Series), typeof(IEnumerable<ISeries>), typeof(PieChart));

    public IEnumerable<ISeries> Series
    {
        get => (IEnumerable<ISeries>)GetValue(SeriesProperty);
        set => SetValue(SeriesProperty, value);
    }
}
