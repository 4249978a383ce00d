// Stand-in for LiveChartsCore.SkiaSharpView.Maui's CartesianChart: keeps its series, axes and point command, draws nothing, and takes presses on its points.
using System.Windows.Input;
using LiveChartsCore.Kernel;
using LiveChartsCore.Kernel.Events;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.SkiaSharpView.SKCharts;

namespace LiveChartsCore.SkiaSharpView.Maui;

public class CartesianChart : ContentView
{
    public static readonly BindableProperty SeriesProperty =
        BindableProperty.Create(nameof(Series), typeof(IEnumerable<ISeries>), typeof(CartesianChart));

    public static readonly BindableProperty XAxesProperty =
        BindableProperty.Create(nameof(XAxes), typeof(IEnumerable<ICartesianAxis>), typeof(CartesianChart));

    public static readonly BindableProperty YAxesProperty =
        BindableProperty.Create(nameof(YAxes), typeof(IEnumerable<ICartesianAxis>), typeof(CartesianChart));

    public static readonly BindableProperty ChartPointPointerDownCommandProperty =
        BindableProperty.Create(nameof(ChartPointPointerDownCommand), typeof(ICommand), typeof(CartesianChart));

    /// <summary>
    /// Raised when a point is pressed (SendChartPointPointerDown).
    /// </summary>
    public event ChartPointHandler ChartPointPointerDown;

    public IEnumerable<ISeries> Series
    {
        get => (IEnumerable<ISeries>)GetValue(SeriesProperty);
        set => SetValue(SeriesProperty, value);
    }

    public IEnumerable<ICartesianAxis> XAxes
    {
        get => (IEnumerable<ICartesianAxis>)GetValue(XAxesProperty);
        set => SetValue(XAxesProperty, value);
    }

    public IEnumerable<ICartesianAxis> YAxes
    {
        get => (IEnumerable<ICartesianAxis>)GetValue(YAxesProperty);
        set => SetValue(YAxesProperty, value);
    }

    public ICommand ChartPointPointerDownCommand
    {
        get => (ICommand)GetValue(ChartPointPointerDownCommandProperty);
        set => SetValue(ChartPointPointerDownCommandProperty, value);
    }

    /// <summary>
    /// Whether a press on a point does anything: a handler or a command takes it.
    /// </summary>
    public bool PointsPressable => ChartPointPointerDown != null || ChartPointPointerDownCommand != null;

    /// <summary>
    /// The points of the series as an off-screen chart of the same series and axes lays them out;
    /// each point's Context.DataSource is the value it was made from.
    /// </summary>
    public IEnumerable<ChartPoint> ChartPoints()
    {
        var chart = new SKCartesianChart { Series = Series ?? [], XAxes = XAxes ?? [], YAxes = YAxes ?? [], Width = 400, Height = 400 };
        chart.GetImage().Dispose();
        return chart.Series.SelectMany(series => series.Fetch(chart.CoreChart)).ToList();
    }

    /// <summary>
    /// A press on a point: raises ChartPointPointerDown and runs ChartPointPointerDownCommand with it.
    /// </summary>
    public void SendChartPointPointerDown(ChartPoint point)
    {
        ChartPointPointerDown?.Invoke(point.Context.Chart, point);
        if (ChartPointPointerDownCommand?.CanExecute(point) == true)
            ChartPointPointerDownCommand.Execute(point);
    }
}
