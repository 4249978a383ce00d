/*
 * Drives a fuel dashboard tab: it reads the car list, turns a set of date ranges into stacked fuel
 * columns, and shows the detail rows of a column the user taps. Every reload goes through
 * UpdateDashboardValues, which clears the chart and grid, collects the ids of cars the car filter
 * enables, asks DashboardManager2 for values at the day, week or month grain held in
 * NavigationTypeField, and hands them to SetFuelDashboards. Reloads come from the range-change
 * command, pull-to-refresh and the car filter's change event, which is subscribed only while the
 * page is visible. Chart and grid properties are replaced on the main thread.
 */
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Core.Dashboards;
using Lormenex.Mobile.Core.Enums;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.UI;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.Views.PopupViews;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Windows.Input;
using Kernel = LiveChartsCore.Kernel;
using SkiaSharp.Views.Maui;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.Painting.Effects;
using LiveChartsCore.Drawing;
using LiveChartsCore.Measure;
using LiveChartsCore;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.VisualElements;
using Lormenex.Mobile.Additional.Helpers;

using Talriza.PinView;
using SkiaSharp;
using System;

namespace Lormenex.Mobile.ViewModels
{
    public class DashboardsFuelTabViewModel : BasePageViewModel
    {
        /// <summary>
        /// Builds the per-period fuel values from the OLAP repository and the same car repository
        /// this view model filters for car ids.
        /// </summary>
        private Core.DashboardManager2 _dashboardManager2;
        private CarRepository _carRepository;
        private GroupsRepository _groupsRepository;
        private CarTypesRepository _carTypesRepository;

        /// <summary>
        /// Date ranges reused by pull-to-refresh and filter changes; the range-change command
        /// passes its own list and does not write this property.
        /// </summary>
        public List<DateTimeRange> Ranges
        {
            get { return Get<List<DateTimeRange>>(null); }
            set { Set(value); }
        }    

        /// <summary>
        /// How many periods the range control should offer; kept in step with NavigationTypeField
        /// by NavigationTypeChangedCommandMethod.
        /// </summary>
        public int PeriodsCountField
        {
            get { return Get<int>(0); }
            set { Set(value); }
        }

        /// <summary>
        /// Chooses the OlapPeriodType used in UpdateDashboardValues; a value other than ByDays,
        /// ByWeeks or ByMonthes makes that reload throw.
        /// </summary>
        public DateTimeRangeNavigationTypes NavigationTypeField
        {
            get { return Get(DateTimeRangeNavigationTypes.ByDay); }
            set { Set(value); }
        }


        public ObservableCollection<FuelDashboardValue> FuelInformationList
        {
            get { return Get<ObservableCollection<FuelDashboardValue>>(null); }
            set { Set(value); }
        }

        /// <summary>
        /// Detail rows for the tapped column; cleared in place on the main thread, but replaced as
        /// a whole collection by SetDataGridValues.
        /// </summary>
        public ObservableCollection<FuelDashboardDetailValue> FuelDetailedField
        {
            get { return Get<ObservableCollection<FuelDashboardDetailValue>>(null); }
            set { Set(value); }
        }

        /// <summary>
        /// Period counts per grain: 7 days, 7 weeks or 12 months.
        /// </summary>
        private const int DAYS_PRIOD_COUNT = 7;
        private const int WEEKS_PRIOD_COUNT = 7;
        private const int MONTHES_PRIOD_COUNT = 12;

        /// <summary>
        /// Starts empty and is replaced wholesale, never edited in place, so the chart sees a new
        /// array on each reload.
        /// </summary>
        public ISeries[] FuelSeries
        {
            get { return Get<ISeries[]>(null); }
            set { Set(value); }
        }

        public LiveChartsCore.SkiaSharpView.Axis[] FuelXAxes
        {
            get { return Get<Axis[]>(null); }
            set { Set(value); }
        }

        public LiveChartsCore.SkiaSharpView.Axis[] FuelYAxes
        {
            get { return Get<Axis[]>(null); }
            set { Set(value); }
        }

        /// <summary>
        /// Bound to the pull-to-refresh indicator; GridRefreshCommandMethod sets and resets it.
        /// </summary>
        public bool IsRefreshing
        {
            get { return Get(false); }
            set { Set(value); }
        }

        /// <summary>
        /// Creates the repositories and starts with empty series and X axes so the chart has
        /// something to bind before the first load.
        /// </summary>
        public DashboardsFuelTabViewModel()
        {
            _carRepository = new CarRepository();
            _dashboardManager2 = new Core.DashboardManager2(new OlapDataRepository(), _carRepository);

            _carTypesRepository = new CarTypesRepository();
            _groupsRepository = new GroupsRepository();

            FuelInformationList = new ObservableCollection<FuelDashboardValue>();
            FuelDetailedField = new ObservableCollection<FuelDashboardDetailValue>();

            FuelSeries = new ISeries[] { };
            FuelXAxes = new Axis[] { };

            // The single Y axis is built once and kept across reloads; MinLimit 0 pins the bottom
            // at zero, and the dash effect draws separators as 3-pixel dashes with 3-pixel gaps.
            FuelYAxes = new LiveChartsCore.SkiaSharpView.Axis[]
            {
                new LiveChartsCore.SkiaSharpView.Axis
                {
                    LabelsPaint = new LiveChartsCore.SkiaSharpView.Painting.SolidColorPaint (SkiaSharp.SKColors.DimGray),
                    TextSize = 12,
                    SeparatorsPaint = new LiveChartsCore.SkiaSharpView.Painting.SolidColorPaint
                    {
                        Color = SkiaSharp.SKColors.LightSlateGray,
                        StrokeThickness = 1,
                        PathEffect = new LiveChartsCore.SkiaSharpView.Painting.Effects.DashEffect([3,3],0),
                    },
                    MinLimit = 0
                }
            };
        }

        protected override Task LoadDataAsync()
        {
            // The cars are read before the period control asks for the first chart.
            _carRepository.Init();
            // Starts on the day grain, matching the 7-period count set just here.
            PeriodsCountField = DAYS_PRIOD_COUNT;
            NavigationTypeField = DateTimeRangeNavigationTypes.ByDays;
            _groupsRepository.Init();
            _carTypesRepository.Init();

            return Task.FromResult(0);
        }

        /// <summary>
        /// Each appearance adds one handler; the matching removal in OnPageDisappearing keeps
        /// handlers from piling up and stops filter changes from reloading a hidden page.
        /// </summary>
        public override Task OnPageAppearing()
        {
            CarFilterManager.OnChengeState += CarFilterService_OnChengeState;
            return Task.FromResult(0);
        }

        public override Task OnPageDisappearing()
        {
            CarFilterManager.OnChengeState -= CarFilterService_OnChengeState;
            return Task.FromResult(0);
        }

        #region Commands
        public ICommand CurrentRangesChangeCommand => MakeAsyncCommand<List<DateTimeRange>>(CurrentRangesChangedCommandMethod<List<DateTimeRange>>);
        public ICommand NavigationTypeChangedCommand => MakeAsyncCommand<DateTimeRangeNavigationTypes>(NavigationTypeChangedCommandMethod<DateTimeRangeNavigationTypes>);
        public ICommand DashboardClickCommand => MakeAsyncCommand<Kernel.ChartPoint>(DashboardClickCommandMethod<Kernel.ChartPoint>);
        public ICommand SetCarFilterCommand => MakeAsyncCommand(SetCarFilterCommandMethod);
        public ICommand GridRefreshCommand => MakeAsyncCommand(GridRefreshCommandMethod);

        /// <summary>
        /// The type parameter is not used; the list comes from the command argument.
        /// </summary>
        private async Task CurrentRangesChangedCommandMethod<T>(List<DateTimeRange> vals)
        {
            await UpdateDashboardValues(vals);
        }

        private async Task UpdateDashboardValues(List<DateTimeRange> ranges)
        {
            // Both clears are queued to the main thread without being awaited, so the old chart
            // and rows are gone even if the download below fails.
            ClearDashboards();
            ClearDataGrid();

            // The body runs inside the base class's DownloadData, which supplies
            // CancellationToken.
            await DownloadData(async _ =>
            {
                List<int> carIds = new();
                // Only cars whose filter state is true are sent; when none are, an empty id array
                // is still passed to the manager.
                foreach (var val in _carRepository.Where(val => CarFilterManager.GetState(val)))
                {
                    carIds.Add(val.Id);
                }

                // Each case differs only in the OlapPeriodType; for example ByWeeks asks for
                // week-level values, one per week in the ranges.
                switch (NavigationTypeField)
                {
                    case DateTimeRangeNavigationTypes.ByDays:
                        var valueDayies = await _dashboardManager2.CreateFuelDashboardData(carIds.ToArray(), ranges, OlapPeriodType.Day, CancellationToken);
                        SetFuelDashboards(valueDayies);
                        break;
                    case DateTimeRangeNavigationTypes.ByWeeks:
                        var valueWeeks = await _dashboardManager2.CreateFuelDashboardData(carIds.ToArray(), ranges, OlapPeriodType.Week, CancellationToken);
                        SetFuelDashboards(valueWeeks);
                        break;
                    case DateTimeRangeNavigationTypes.ByMonthes:
                        var valueMonthes = await _dashboardManager2.CreateFuelDashboardData(carIds.ToArray(), ranges, OlapPeriodType.Month, CancellationToken);
                        SetFuelDashboards(valueMonthes);
                        break;
                    default:
                        throw new ArgumentException("Тип навигации не поддерживается");
                }

            }, true, true);
        }

        /// <summary>
        /// Changes only the grain and period count; it loads nothing, so charts change only when a
        /// reload runs afterwards.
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
            else
            {
                throw new ArgumentException("Данный тип не поддерживается");
            }

            // The count is set before the type, so anything reacting to the type change already
            // sees the matching count; an unsupported value throws before either is touched.
            NavigationTypeField = val;

            return Task.FromResult(0);
        }

        /// <summary>
        /// The grid is emptied first, so a tap that carries no FuelDashboardValue, or a null point,
        /// leaves it empty.
        /// </summary>
        private async Task DashboardClickCommandMethod<T>(Kernel.ChartPoint val)
        {
            await ClearDataGrid();

            // The chart point's data source is the FuelDashboardValue the series was built from,
            // so its Detail list belongs to that column.
            if (val != null && val.Context.DataSource is FuelDashboardValue fuelDashboardValue && fuelDashboardValue != null)
            {
                await SetDataGridValues(fuelDashboardValue.Detail.Where(b => !b.IsEmpty).ToList());
            }
        }

        /// <summary>
        /// Clearing raises collection-change notifications, so it runs on the main thread and the
        /// caller can await its end.
        /// </summary>
        private async Task ClearDataGrid()
        {
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                FuelDetailedField.Clear();
            });
        }

        /// <summary>
        /// Swapping in empty arrays instead of null keeps the chart bindings valid while data
        /// downloads.
        /// </summary>
        private void ClearDashboards()
        {
            InvokeInMainThread(() =>
            {
                FuelSeries = new ISeries[] { };
                FuelXAxes = new Axis[] { };
            });
        }

        /// <summary>
        /// The finally block resets IsRefreshing even when the reload throws, so the refresh
        /// spinner never stays on.
        /// </summary>
        private async Task GridRefreshCommandMethod()
        {
            IsRefreshing = true;

            try
            {
                await UpdateDashboardValues(Ranges);
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// async void because it is an event handler; it reloads with the stored Ranges and the
        /// current filter.
        /// </summary>
        async void CarFilterService_OnChengeState()
        {
            await UpdateDashboardValues(Ranges);
        }
        #endregion

        /// <summary>
        /// Builds three stacked column series over the same list, so column i stacks movement
        /// consumption, idle consumption and drain for item i, in that order from the bottom.
        /// </summary>
        private void SetFuelDashboards(List<FuelDashboardValue> fuelDashboardValues)
        { 
            var tmpList = new List<LiveChartsCore.ISeries>();
            var tmpAxis = new List<LiveChartsCore.SkiaSharpView.Axis>();

            // With no values it returns before touching the properties, leaving the empty chart
            // set by ClearDashboards.
            if (fuelDashboardValues.Count == 0) return;

            {
                // Mapping uses the item index as X and the rounded litres as Y; Math.Round rounds
                // half to even, so 12.6 becomes 13, 12.5 becomes 12 and 13.5 becomes 14, and the
                // tooltip then shows that rounded value followed by the litre unit.
                tmpList.Add(new StackedColumnSeries<FuelDashboardValue>
                {
                    Name = "Расход в движении",
                    Values = fuelDashboardValues,
                    Fill = new SolidColorPaint(ColorConstants.Instance["FuelMovementConsumptionColor"].ToSKColor()),
                    XToolTipLabelFormatter = chartPoint => "",
                    YToolTipLabelFormatter = (chartPoint) => $"{chartPoint.Coordinate.PrimaryValue} л",
                    DataLabelsSize = 12,
                    DataPadding = new(0f, 0f),
                    DataLabelsPosition = DataLabelsPosition.Middle,
                    Mapping = (val, index) => new(index, Math.Round(val.MovementConsumption,0))
                });
            }

            {
                // Same shape as the first series, but stacks idle consumption on top of it.
                tmpList.Add(new StackedColumnSeries<FuelDashboardValue>
                {
                    Name = "Расход при Х/Х",
                    Values = fuelDashboardValues,
                    Fill = new SolidColorPaint(ColorConstants.Instance["FuelIdleConsumptionColor"].ToSKColor()),
                    XToolTipLabelFormatter = (chartPoint) => "",
                    YToolTipLabelFormatter = (chartPoint) => $"{chartPoint.Coordinate.PrimaryValue} л",
                    DataLabelsSize = 12,
                    DataPadding = new(0f, 0f),
                    DataLabelsPosition = DataLabelsPosition.Middle,
                    Mapping = (val, index) => new(index, Math.Round(val.IdleConsumption, 0))
                }); ;
            }

            {
                // Top segment of each stack: the drained amount, rounded the same way.
                tmpList.Add(new StackedColumnSeries<FuelDashboardValue>
                {
                    Name = "Слив",
                    Values = fuelDashboardValues,
                    Fill = new SolidColorPaint(ColorConstants.Instance["FuelDrainColor"].ToSKColor()),
                    XToolTipLabelFormatter = (chartPoint) => "",
                    YToolTipLabelFormatter = (chartPoint) => $"{chartPoint.Coordinate.PrimaryValue} л",
                    DataPadding = new(0f, 0f),
                    DataLabelsSize = 12,
                    DataLabelsPosition = DataLabelsPosition.Middle,
                    Mapping = (val, index) => new(index, Math.Round(val.Drain, 0))
                });
                ;
            }

            // Labels follow list order, so label i names column i; ForceStepToMin with MinStep 1
            // prints a label under every column instead of skipping some.
            tmpAxis.Add(new LiveChartsCore.SkiaSharpView.Axis
            {
                Labels = fuelDashboardValues.Select(val => val.Argument.ToString()).ToList(),
                TextSize = 10,
                LabelsRotation = 0,
                ForceStepToMin = true,
                MinStep = 1
            });


            // Series and axis lists are built off the UI thread and only assigned on the main
            // thread, so the chart swaps to the new data in one step.
            InvokeInMainThread(() =>
            {
                FuelSeries = tmpList.ToArray();
                FuelXAxes = tmpAxis.ToArray();
            });
        }

        /// <summary>
        /// Replaces the whole collection instead of filling the cleared one, so the grid rebinds to
        /// the new rows in a single property change.
        /// </summary>
        private async Task SetDataGridValues(List<FuelDashboardDetailValue> objectDashboardValues)
        {
            await Task.Run(() =>
            {
                FuelDetailedField = objectDashboardValues.ToObservableCollection();
            });
        }

        #region PopupCommands
        /// <summary>
        /// The groups repository reaches the popup under the key "GroupsRepository"; the popup's
        /// result is not read.
        /// </summary>
        private async Task SetCarFilterCommandMethod()
        {
            await DialogTraits.OpenPopup<CarFilterView, object>(this, new Dictionary<string, object>
            {
                ["GroupsRepository"] = _groupsRepository
            });

            // Raised after the popup closes whatever the user chose; while the page is visible
            // this leads to CarFilterService_OnChengeState and a full reload.
            CarFilterManager.RaiseChangeState();
        }
        #endregion

        protected override void StateChanged(StateOfView state)
        {
        }
    }
}
