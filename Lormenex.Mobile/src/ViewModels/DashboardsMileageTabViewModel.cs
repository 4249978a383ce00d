/*
 * Builds a mileage bar chart and a detail grid for the cars chosen in the car filter, over a set
 * of date ranges grouped by day, week or month. Range changes from the period control and car
 * filter changes both go through UpdateDashboardValues. That method queries DashboardManager2 and
 * hands the sorted results to SetMileageDashboards, which publishes the series and X axis on the
 * main thread. Tapping a column fills the grid with that column's non-empty detail rows. The
 * filter event is subscribed only between page appearing and disappearing, so filter changes
 * reload the chart only while the page is shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Lormenex.Mobile.Additional;
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using LiveChartsCore;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.Painting.Effects;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core.Enums;
using System.Collections.Generic;
using Lormenex.Mobile.Models.Entitys;
using System.Linq;
using Lormenex.Mobile.Core.Dashboards;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using System.Threading;
using System.Threading.Tasks;
using LiveChartsCore.SkiaSharpView.Drawing;
using LiveChartsCore.Kernel;
using LiveChartsCore.Kernel.Drawing;
using LiveChartsCore.Drawing;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Views.PopupViews;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.Core.Additional;

namespace Lormenex.Mobile.ViewModels
{
    public class DashboardsMileageTabViewModel : BasePageViewModel
    {
        /// <summary>
        /// Number of periods the range control is told to show for each navigation type;
        /// NavigationTypeChangedCommandMethod and LoadDataAsync copy them into PeriodsCountField.
        /// </summary>
        private const int DAYS_PRIOD_COUNT = 7;
        private const int WEEKS_PRIOD_COUNT = 7;
        private const int MONTHES_PRIOD_COUNT = 12;

        private DashboardManager2 _dashboardManager2;

        private CarRepository _carRepository;
        private GroupsRepository _groupsRepository;
        private CarTypesRepository _carTypesRepository;

        /// <summary>
        /// Read by the car filter handler when it reloads; the range command passes its own list
        /// and does not write this property.
        /// </summary>
        public List<DateTimeRange> Ranges { get => Get<List<DateTimeRange>>(null); set => Set(value); }
        public int PeriodsCountField { get => Get(0); set => Set(value); }
        public DateTimeRangeNavigationTypes NavigationTypeField { get => Get(DateTimeRangeNavigationTypes.ByDay); set => Set(value); }

        #region Inotify
        public ObservableCollection<MileageDashboardValue> MileageInformationList { get => Get<ObservableCollection<MileageDashboardValue>>(null); set => Set(value); }
        public ObservableCollection<MileageDashboardDetailValue> MileageDetailedField { get => Get<ObservableCollection<MileageDashboardDetailValue>>(null); set => Set(value); }
        public ISeries[] MileageSeries { get => Get<ISeries[]>(null); set => Set(value); }
        public Axis[] MileageXAxes { get => Get<Axis[]>(null); set => Set(value); }
        public Axis[] MileageYAxes { get => Get<Axis[]>(null); set => Set(value); }
        public bool IsRefreshing { get => Get(false); set => Set(value); }
        #endregion

        #region Commands
        public ICommand CurrentRangesChangeCommand { get => MakeAsyncCommand((List<DateTimeRange> vals) => CurrentRangesChangedCommandMethod<List<DateTimeRange>>(vals)); }
        public ICommand NavigationTypeChangedCommand { get => MakeAsyncCommand((DateTimeRangeNavigationTypes vals) => NavigationTypeChangedCommandMethod<DateTimeRangeNavigationTypes>(vals)); }
        public ICommand DashboardClickCommand { get => MakeAsyncCommand((ChartPoint val) => DashboardClickCommandMethod<ChartPoint>(val)); }
        public ICommand SetCarFilterCommand { get => MakeAsyncCommand(() => SetCarFilterCommandMethod()); }
        public ICommand GridRefreshCommand { get => MakeAsyncCommand(() => GridRefreshCommandMethod()); }
        #endregion

        /// <summary>
        /// The same CarRepository instance is handed to DashboardManager2 and used later to pick
        /// the filtered car ids, so both work on one set of cars.
        /// </summary>
        public DashboardsMileageTabViewModel()
        {
            _carRepository = new CarRepository();
            _groupsRepository = new GroupsRepository();
            _carTypesRepository = new CarTypesRepository();


            _dashboardManager2 = new DashboardManager2(new OlapDataRepository(), _carRepository);

            MileageInformationList = new ObservableCollection<MileageDashboardValue>();
            MileageDetailedField = new ObservableCollection<MileageDashboardDetailValue>();

            MileageSeries = new ISeries[] { };
            MileageXAxes = new Axis[] { };
            // The Y axis is built once and never replaced; MinLimit 0 keeps the value axis
            // starting at zero, and the separators are drawn as 3-on, 3-off dashes.
            MileageYAxes = new Axis[]
            {
                new Axis
                    {
                        LabelsPaint = new SolidColorPaint(SKColors.DimGray),
                        TextSize = 12,
                        SeparatorsPaint = new SolidColorPaint(SKColors.LightSlateGray)
                        {
                            StrokeThickness = 1,
                            PathEffect = new DashEffect(new float[] { 3, 3 })
                        },
                        MinLimit = 0
                    }
            };
        }

        /// <summary>
        /// Starts in day mode with a count of 7, so the first chart covers seven daily periods.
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

        /// <summary>
        /// Subscribing on appearing and unsubscribing on disappearing keeps the static filter event
        /// from calling into this page while it is hidden.
        /// </summary>
        public override Task OnPageAppearing() { CarFilterManager.OnChengeState += CarFilterService_OnChengeState; return Task.FromResult(0); }
        public override Task OnPageDisappearing() { CarFilterManager.OnChengeState -= CarFilterService_OnChengeState; return Task.FromResult(0); }

        private async Task CurrentRangesChangedCommandMethod<T>(List<DateTimeRange> vals)
        {
            await this.UpdateDashboardValues(vals);
        }

        /// <summary>
        /// Both the chart and the grid are cleared before the download starts, so a failed or empty
        /// query leaves them blank rather than showing old values.
        /// </summary>
        private async Task UpdateDashboardValues(List<DateTimeRange> ranges)
        {
            ClearDashboards();
            ClearDataGrid();
            await DownloadData(async _ =>
            {
                // The ranges are widened on the left before the query. After the results are
                // sorted by start date, the earliest one is dropped by Skip(1), so only the later
                // periods are charted.
                var tempR = ranges.ExpandRangesLeft(1, 1);

                List<int> carsId = new List<int>();

                // Only cars for which CarFilterManager.GetState returns true are included; if none
                // pass, an empty id array is sent to the query.
                foreach (var item in _carRepository.Where(val => CarFilterManager.GetState(val)))
                {
                    carsId.Add(item.Id);
                }

                // Each case differs only in the OlapPeriodType passed to the query; a navigation
                // type outside the three handled ones throws inside the download callback.
                switch (NavigationTypeField)
                {
                    case DateTimeRangeNavigationTypes.ByWeeks:
                        var mileageDashboardValues = await _dashboardManager2.CreateMileageDashboardData(carsId.ToArray(), tempR, OlapPeriodType.Week, CancellationToken);
                        SetMileageDashboards(mileageDashboardValues.OrderBy(val => val.Range.DateFrom).Skip(1).ToList());
                        break;
                    case DateTimeRangeNavigationTypes.ByMonthes:
                        var monthValues = await _dashboardManager2.CreateMileageDashboardData(carsId.ToArray(), tempR, OlapPeriodType.Month, CancellationToken);
                        SetMileageDashboards(monthValues.OrderBy(val => val.Range.DateFrom).Skip(1).ToList());
                        break;
                    case DateTimeRangeNavigationTypes.ByDays:
                        var dayValues = await _dashboardManager2.CreateMileageDashboardData(carsId.ToArray(), tempR, OlapPeriodType.Day, CancellationToken);
                        SetMileageDashboards(dayValues.OrderBy(val => val.Range.DateFrom).Skip(1).ToList());
                        break;
                    default:
                        throw new ArgumentException("Тип навигации не поддерживается");
                }
            }, withChecedBlock: true, showError: true);
        }

        /// <summary>
        /// Sets the period count before the navigation type, and loads no data itself. For an
        /// unsupported value it throws before either field changes, so the previous mode stays in
        /// effect.
        /// </summary>
        private Task NavigationTypeChangedCommandMethod<T>(DateTimeRangeNavigationTypes val)
        {
            if (val == DateTimeRangeNavigationTypes.ByDays)
            {
                PeriodsCountField = DAYS_PRIOD_COUNT;
            }
            else if (val == DateTimeRangeNavigationTypes.ByWeeks)
            {
                // Weeks use their own count, WEEKS_PRIOD_COUNT, which is 7 like the day count.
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

            NavigationTypeField = val;
            return Task.FromResult(0);
        }

        private async Task DashboardClickCommandMethod<T>(ChartPoint val)
        {
            // The grid is cleared first, so tapping empty space or a point whose data source is
            // not a MileageDashboardValue leaves the grid empty.
            await ClearDataGrid();

            if (val == null) return;
            if (val.Context.DataSource is not MileageDashboardValue mileageValue) return;

            // Detail rows marked IsEmpty are filtered out before they reach the grid.
            await SetDataGridValues(mileageValue.Detail.Where(b => !b.IsEmpty).ToList());
        }

        #region Views logic
        /// <summary>
        /// Assigns new empty arrays on the main thread instead of clearing the current ones, so the
        /// bound chart sees a property change.
        /// </summary>
        private void ClearDashboards()
        {
            InvokeInMainThread(() =>
                {
                    MileageSeries = new ISeries[] { };
                    MileageXAxes = new Axis[] { };
                });
        }
        private async Task ClearDataGrid()
        {
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                MileageDetailedField.Clear();
            });
        }
        #endregion

        /// <summary>
        /// Only raises the refresh flag; nothing in this method reloads data or sets IsRefreshing
        /// back to false.
        /// </summary>
        private Task GridRefreshCommandMethod()
        {
             IsRefreshing = true;
             return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the series and axis off the UI thread and assigns them together on the main
        /// thread. Value i maps to X index i, and X label i comes from the same list position, so
        /// each column lines up with its label.
        /// </summary>
        private void SetMileageDashboards(List<MileageDashboardValue> mileageDashboardValues)
        {
            List<ISeries> tmpList = new List<ISeries>();
            List<Axis> tmpAxis = new List<Axis>();

            tmpList.Add(new StackedColumnSeries<MileageDashboardValue>
            {
                Values = mileageDashboardValues,
                Fill = new SolidColorPaint(ColorConstants.Instance["StandartDashboardColor"].ToSKColor()),
                XToolTipLabelFormatter = chartPoint => "",
                YToolTipLabelFormatter = (chartPoint) => $"{chartPoint.Coordinate.PrimaryValue} км",
                Rx = 5,
                Ry = 5,
                DataLabelsSize = 12,
                DataPadding = new LvcPoint(0, 0),
                Mapping = (val, index) => new LiveChartsCore.Kernel.Coordinate(index, Math.Round(val.Mileage, 0))
            });

            tmpAxis.Add(new Axis
            {
                Labels = mileageDashboardValues.Select(val => val.Argument.ToString()).ToList(),
                TextSize = 10,
                LabelsRotation = 0,
                ForceStepToMin = true,
                MinStep = 1,
            });

            InvokeInMainThread(() =>
            {
                MileageSeries = tmpList.ToArray();
                MileageXAxes = tmpAxis.ToArray();
            });
        }

        /// <summary>
        /// Replaces the whole collection instead of filling the existing one, so the grid is
        /// rebound to a new instance through the property setter.
        /// </summary>
        private async Task SetDataGridValues(List<MileageDashboardDetailValue> objectDashboardValues)
        {
            await Task.Run(() =>
            {
                MileageDetailedField = objectDashboardValues.ToObservableCollection();
            });
        }

        /// <summary>
        /// An async void event handler: it reloads using the Ranges property, and the caller does
        /// not wait for the reload to finish.
        /// </summary>
        private async void CarFilterService_OnChengeState()
        {
            await UpdateDashboardValues(Ranges);
        }

        private async Task SetCarFilterCommandMethod()
        {
            // After the popup returns, the filter change event is raised whatever the popup did.
            // While the page is subscribed, that triggers a full reload through
            // CarFilterService_OnChengeState.
            await this.OpenPopup<CarFilterView, object>(new Dictionary<string, object> { { "GroupsRepository", _groupsRepository } });

            CarFilterManager.RaiseChangeState();
        }

        /// <summary>
        /// State changes of the view are deliberately ignored by this page.
        /// </summary>
        protected override void StateChanged(Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums.StateOfView state) { }
    }
}
