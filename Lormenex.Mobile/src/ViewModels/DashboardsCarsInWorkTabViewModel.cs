/*
 * Drives a dashboard tab that charts how many cars are in work per day, week or month and lists
 * per-car details for a clicked column. A period control feeds date ranges through
 * CurrentRangesChangeCommand into UpdateDashboardValues. That method filters cars by
 * CarFilterManager, asks DashboardManager2 for values at the OLAP granularity matching
 * NavigationTypeField, and rebuilds the series and X axis on the main thread. Clicking a column
 * fills CarsInWorkDetailedField from that point's Detail. While the page is shown, filter changes,
 * including the one raised after the filter popup closes, run the same reload using Ranges.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Core.Dashboards;
using Lormenex.Mobile.Core.Enums;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.Views.PopupViews;
using CommunityToolkit.Mvvm.Input;
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.Drawing;
using LiveChartsCore.Kernel;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.Painting.Effects;
using LiveChartsCore.VisualElements;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using Realms;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lormenex.Mobile.ViewModels;

public class DashboardsCarsInWorkTabViewModel : BasePageViewModel
{
    /// <summary>
    /// Number of periods offered for each navigation mode; LoadDataAsync and
    /// NavigationTypeChangedCommandMethod copy one of these into PeriodsCountField.
    /// </summary>
    private const int DAYS_PRIOD_COUNT = 7;
    private const int WEEKS_PRIOD_COUNT = 7;
    private const int MONTHES_PRIOD_COUNT = 12;

    /// <summary>
    /// Shares the _carRepository instance held by this view model, which LoadDataAsync initializes.
    /// </summary>
    private DashboardManager2 _dashboardManager2;
    private CarRepository _carRepository;
    private GroupsRepository _groupsRepository;
    private CarTypesRepository _carTypesRepository;

    /// <summary>
    /// Ranges used for a filter-triggered reload; CarFilterService_OnChengeState passes this list
    /// to UpdateDashboardValues.
    /// </summary>
    public List<DateTimeRange> Ranges { get => Get<List<DateTimeRange>>(default, nameof(Ranges)); set => Set(value, nameof(Ranges)); }

    public int PeriodsCountField { get => Get<int>(default, nameof(PeriodsCountField)); set => Set(value, nameof(PeriodsCountField)); }

    public object? SelectedColumnField { get => Get<object>(null, nameof(SelectedColumnField)); set => Set(value, nameof(SelectedColumnField)); }


    public DateTimeRangeNavigationTypes NavigationTypeField { get => Get<DateTimeRangeNavigationTypes>(DateTimeRangeNavigationTypes.ByDay, nameof(NavigationTypeField)); set => Set(value, nameof(NavigationTypeField)); }

    public ObservableCollection<CarInWorkDashboardValue> ObjectsInWorkInformationList { get => Get<ObservableCollection<CarInWorkDashboardValue>>(null, nameof(ObjectsInWorkInformationList)); set => Set(value,nameof(ObjectsInWorkInformationList)); }

    public ObservableCollection<CarInWorkDashboardDetailValue> CarsInWorkDetailedField { get => Get<ObservableCollection<CarInWorkDashboardDetailValue>>(null, nameof(CarsInWorkDetailedField)); set => Set(value, nameof(CarsInWorkDetailedField)); }

    public ISeries[] ObjectInWorkSeries { get => Get<ISeries[]>(default, nameof(ObjectInWorkSeries)); set => Set(value, nameof(ObjectInWorkSeries)); }
    public Axis[] ObjectInWorkXAxes { get => Get<Axis[]>(default, nameof(ObjectInWorkXAxes)); set => Set(value, nameof(ObjectInWorkXAxes)); }
    public Axis[] ObjectInWorkYAxes { get => Get<Axis[]>(default, nameof(ObjectInWorkYAxes)); set => Set(value, nameof(ObjectInWorkYAxes)); }

    public bool IsRefreshing { get => Get(false, nameof(IsRefreshing)); set => Set(value, nameof(IsRefreshing)); }


    public ICommand CurrentRangesChangeCommand => MakeAsyncCommand<List<DateTimeRange>>(CurrentRangesChangedCommandMethod<List<DateTimeRange>>);
    public ICommand NavigationTypeChangedCommand => MakeAsyncCommand<DateTimeRangeNavigationTypes>(NavigationTypeChangedCommandMethod<DateTimeRangeNavigationTypes>);
    public ICommand DashboardClickCommand => MakeAsyncCommand<ChartPoint>(DashboardClickCommandMethod<ChartPoint>);
    public ICommand SetCarFilterCommand => MakeAsyncCommand(SetCarFilterCommandMethod);
    public ICommand GridRefreshCommand => MakeAsyncCommand(GridRefreshCommandMethod);
    


    public DashboardsCarsInWorkTabViewModel()
    {
        _carRepository = new CarRepository();
        _groupsRepository = new GroupsRepository();
        _carTypesRepository = new CarTypesRepository();
        _dashboardManager2 =  new DashboardManager2(new OlapDataRepository(), _carRepository);
        ObjectsInWorkInformationList = new ObservableCollection<CarInWorkDashboardValue>();
        CarsInWorkDetailedField = new ObservableCollection<CarInWorkDashboardDetailValue>();

        

        ObjectInWorkSeries = Array.Empty<ISeries>();
        ObjectInWorkXAxes = Array.Empty<Axis>();
        // A single Y axis starting at zero with dashed grid lines is built once here.
        // ClearDashboards and SetObjectInWorkDashboards replace only the series and X axes.
        ObjectInWorkYAxes = new Axis[]
        {
            new()
            {
                LabelsPaint = new SolidColorPaint(SKColors.DimGray),
                TextSize = 12,
                SeparatorsPaint = new SolidColorPaint(SKColors.LightSlateGray)
                    {
                        StrokeThickness = 1,
                        PathEffect = new DashEffect(new float[] { 3, 3 })
                    },
                MinLimit = 0,

            }
        };
    }


    /// <summary>
    /// Selects the daily view with seven periods. Groups and car types are also initialized; the
    /// filter popup receives _groupsRepository.
    /// </summary>
    protected override Task LoadDataAsync()
    {
        // The cars are read before the period control asks for the first chart.
        _carRepository.Init();
        PeriodsCountField = DAYS_PRIOD_COUNT;
        NavigationTypeField = DateTimeRangeNavigationTypes.ByDays;
        _groupsRepository.Init();
        _carTypesRepository.Init();
        return Task.FromResult(0);
    }

    public override Task OnPageAppearing()
    {
        // Subscribed only while the page is shown, so filter changes reload this chart only then.
        // Each appearing must be matched by a disappearing, or the handler runs once per extra
        // subscription.
        CarFilterManager.OnChengeState  += CarFilterService_OnChengeState;
        return Task.FromResult(0);
    }

    public override Task OnPageDisappearing()
    {
        CarFilterManager.OnChengeState -= CarFilterService_OnChengeState;
        return Task.FromResult(0);
    }



    private async Task CurrentRangesChangedCommandMethod<T>(List<DateTimeRange> vals)
    {
        await UpdateDashboardValues(vals);
    }


    /// <summary>
    /// Clears the chart and the grid before loading, so old values do not sit next to the new
    /// ranges. Inside the DownloadData callback, only cars for which CarFilterManager.GetState
    /// returns true are queried. The navigation mode picks the OLAP period: ByWeeks gives Week,
    /// ByMonthes gives Month and ByDays gives Day. Results are sorted by range start so columns run
    /// left to right in time. Any other mode throws.
    /// </summary>
    private async Task UpdateDashboardValues(List<DateTimeRange> ranges)
    {
        List<string> stringRanges = ranges.Select(x=>x.ToString()).ToList();
        ClearDashboards();
        await ClearDataGrid();
        await DownloadData(async _ =>
        {
            var carIds = _carRepository.Where(val => CarFilterManager.GetState(val)).Select(val => val.Id).ToList();
            switch (NavigationTypeField)
            {
                case DateTimeRangeNavigationTypes.ByWeeks:
                    {
                        var measurementValues = await _dashboardManager2.CreateCarsInWorkDashboardData(carIds.ToArray(),ranges, OlapPeriodType.Week, CancellationToken);
                        SetObjectInWorkDashboards(measurementValues.OrderBy(val => val.Range.DateFrom).ToList());
                    }
                    break;
                case DateTimeRangeNavigationTypes.ByMonthes:
                    {
                        var measurementValues = await _dashboardManager2.CreateCarsInWorkDashboardData(carIds.ToArray(), ranges, OlapPeriodType.Month, CancellationToken);
                        SetObjectInWorkDashboards(measurementValues.OrderBy(val => val.Range.DateFrom).ToList());
                    }
                    break;
                case DateTimeRangeNavigationTypes.ByDays:
                    {
                        var measurementValues = await _dashboardManager2.CreateCarsInWorkDashboardData(carIds.ToArray(), ranges, OlapPeriodType.Day, CancellationToken);
                        SetObjectInWorkDashboards(measurementValues.OrderBy(val => val.Range.DateFrom).ToList());
                    }
                    break;
                default:
                    throw new ArgumentException("Тип навигации не поддерживается");
            }
        },refresh:true,getText:true);
    }
    /// <summary>
    /// Sets the period count before the mode: ByMonthes gives PeriodsCountField 12, while ByWeeks
    /// and ByDays give 7. An unsupported value throws before NavigationTypeField changes, so the
    /// previous mode is kept.
    /// </summary>
    private Task NavigationTypeChangedCommandMethod<T>(DateTimeRangeNavigationTypes val)
    {
        if (val == DateTimeRangeNavigationTypes.ByDays)
        {
            PeriodsCountField = DAYS_PRIOD_COUNT;
        }
        else if (val == DateTimeRangeNavigationTypes.ByWeeks)
        {
            PeriodsCountField = WEEKS_PRIOD_COUNT;
        }
        else if (val == DateTimeRangeNavigationTypes.ByMonthes)
        {
            PeriodsCountField = MONTHES_PRIOD_COUNT;
        }
        else throw new ArgumentException("Данный тип не поддерживается");

        NavigationTypeField = val;
        return Task.FromResult(0);
    }
    /// <summary>
    /// Clears the grid on every click. When the clicked point carries a CarInWorkDashboardValue,
    /// only its detail rows whose IsEmpty is false are shown. A null point or another data source
    /// leaves the grid empty.
    /// </summary>
    private async Task DashboardClickCommandMethod<T>(ChartPoint? val)
    {
        await ClearDataGrid();
        if (val != null)
        {
            CarInWorkDashboardValue? currentValue = val.Context.DataSource as CarInWorkDashboardValue;
            if (currentValue != null)
            {
                await SetDataGridValues(currentValue.Detail.Where(b=>!b.IsEmpty).ToList());
            }
        }
    }

    /// <summary>
    /// Posted through InvokeInMainThread without awaiting, so the empty arrays may be applied after
    /// this method returns.
    /// </summary>
    private void ClearDashboards()
    {
            InvokeInMainThread(() =>
        {
            ObjectInWorkSeries = Array.Empty<ISeries>();
            ObjectInWorkXAxes = Array.Empty<Axis>();
        });
    }
    /// <summary>
    /// Awaited so the collection is empty before SetDataGridValues assigns new rows.
    /// </summary>
    private async Task ClearDataGrid()
    {
        await MainThread.InvokeOnMainThreadAsync(() => 
        {
            CarsInWorkDetailedField.Clear();
        });
    }
    /// <summary>
    /// Only raises IsRefreshing; no data is reloaded here.
    /// </summary>
    private Task GridRefreshCommandMethod()
    {
        IsRefreshing = true;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Builds one stacked column series and its X axis, then publishes both on the main thread.
    /// Mapping uses the list index as X and the count rounded to a whole number as Y: a value of
    /// 3.6 at index 2 becomes column 2 with height 4. Math.Round uses banker's rounding, so 2.5
    /// becomes 2. The tooltip hides the X label and shows the count with its unit. Axis labels come
    /// from Argument in the same order, so label i names column i.
    /// </summary>
    private void SetObjectInWorkDashboards(List<CarInWorkDashboardValue> objectDashboardValues)
    {
        List<ISeries> tmpList = new() { };
        List<Axis> tmpAxis = new() { };

        tmpList.Add(new StackedColumnSeries<CarInWorkDashboardValue>()
        {
            Values = objectDashboardValues,
            Fill = new SolidColorPaint(ColorConstants.Instance["StandartDashboardColor"].ToSKColor()),
            XToolTipLabelFormatter = (chartPoint) => "",
            YToolTipLabelFormatter = (chartPoint) => $"{chartPoint.Coordinate.PrimaryValue} шт",
            Rx = 5,
            Ry = 5,
            DataLabelsSize = 12,
            DataPadding = new LvcPoint(0, 0),
            Mapping = (val, index) => new Coordinate(index, Math.Round(val.ObjectsInWorkCount, 0)),
        });
        tmpAxis.Add(new Axis
        {
            Labels = objectDashboardValues.Select(val => val.Argument.ToString()).ToList(),
            TextSize = 10,
            LabelsRotation = 0,
            ForceStepToMin = true,
            MinStep = 1,
        });
        
        InvokeInMainThread(() =>
        {
            ObjectInWorkSeries = tmpList.ToArray();
            ObjectInWorkXAxes = tmpAxis.ToArray();
        });
    }

    /// <summary>
    /// Replaces the whole collection rather than adding rows, so the grid binds to a new
    /// ObservableCollection. The assignment runs on a thread-pool thread through Task.Run.
    /// </summary>
    private async Task SetDataGridValues(List<CarInWorkDashboardDetailValue> objectDashboardValues)
    {
        await Task.Run(() =>
        {
            CarsInWorkDetailedField = objectDashboardValues.ToObservableCollection();
        }); 
    }

    /// <summary>
    /// Reloads with the list held in Ranges, so a filter change keeps the displayed periods.
    /// </summary>
    private async void CarFilterService_OnChengeState()
    { 
            await UpdateDashboardValues(Ranges);
        
    }
    /// <summary>
    /// Opens the filter popup with the groups repository under the key "GroupsRepository" and waits
    /// for it to close. It then raises the filter change, which reloads the chart through the
    /// handler subscribed while the page is shown.
    /// </summary>
    private async Task SetCarFilterCommandMethod()
    {
        await this.OpenPopup<CarFilterView, object>(new Dictionary<string, object> { { nameof(GroupsRepository), _groupsRepository } });
        CarFilterManager.RaiseChangeState();
    }

    protected override void StateChanged(MAUIVM.Core.BaseObjects.Enums.StateOfView state)
    {
        
    }
}
