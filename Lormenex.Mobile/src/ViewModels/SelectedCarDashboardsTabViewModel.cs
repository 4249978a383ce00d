/*
 * Shows mileage, fuel-use and per-100-km consumption charts for one car passed in as the "Car"
 * navigation parameter. LoadDataAsync starts the screen in day mode with seven periods, and
 * NavigationTypeChangedCommand switches between day, week and month modes.
 * CurrentRangesChangeCommand clears the charts and fetches mileage and fuel values for the car
 * over the given ranges, at the granularity of the current mode. It then builds LiveCharts series
 * and X axes from those values and assigns them on the main thread. The car must be set before the
 * ranges command runs, because that command reads _car.Id.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Core.Dashboards;
using Lormenex.Mobile.Core.Enums;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using CommunityToolkit.Mvvm.Input;
using LiveChartsCore;
using LiveChartsCore.Drawing;
using LiveChartsCore.Defaults;
using LiveChartsCore.Kernel;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.Measure;
using LiveChartsCore.Motion;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Drawing;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.Painting;
using Microsoft.Maui.Controls;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using static SkiaSharp.HarfBuzz.SKShaper;
using Color = Microsoft.Maui.Graphics.Color;

namespace Lormenex.Mobile.ViewModels
{
    public class SelectedCarDashboardsTabViewModel : BasePageViewModel
    {
        /// <summary>
        /// Number of periods shown in each navigation mode. NavigationTypeChangedCommandMethod
        /// copies the matching value into PeriodsCountField.
        /// </summary>
        private const int DAYS_PRIOD_COUNT = 7;
        private const int WEEKS_PRIOD_COUNT = 7;
        private const int MONTHES_PRIOD_COUNT = 12;


        /// <summary>
        /// Set from the "Car" navigation parameter in OnSetNavigationParams. The ranges command
        /// dereferences it, so it is null until navigation parameters arrive.
        /// </summary>
        private Car _car;
        /// <summary>
        /// Mileage and fuel data are fetched through two separate manager instances, and both share
        /// _carRepository.
        /// </summary>
        private DashboardManager2 _dashboardManager2Mileage;
        private DashboardManager2 _dashboardManager2Fuel;
        /// <summary>
        /// Created in the constructor but initialised only in LoadDataAsync, before any data
        /// request is expected.
        /// </summary>
        private CarRepository _carRepository;

        public List<DateTimeRange>? Ranges { get => Get<List<DateTimeRange>?>(); set => Set(value); }
        public int PeriodsCountField { get => Get<int>(); set => Set(value); }//количество периодов, для которых отображается информация на дашбоардах. Прим. - 1 день, 5 лет.

        public ObservableCollection<MileageDashboardValue> MileageInformationList { get => Get<ObservableCollection<MileageDashboardValue>>(); set => Set(value); }

        public ObservableCollection<FuelDashboardValue> FuelInformationList { get => Get<ObservableCollection<FuelDashboardValue>>(); set => Set(value); }


        /// <summary>
        /// Read by CurrentRangesChangedCommandMethod to choose the OLAP period type, so it must be
        /// set before ranges are requested.
        /// </summary>
        public DateTimeRangeNavigationTypes NavigationTypeField { get => Get<DateTimeRangeNavigationTypes>(); set => Set(value); }

        /// <summary>
        /// The chart properties are only ever replaced with new arrays, never edited in place;
        /// every change goes through the property setter.
        /// </summary>
        public ISeries[] MileageSeries { get => Get<ISeries[]>(); set => Set(value); }
        public Axis[] MileageXAxes { get => Get<Axis[]>(); set => Set(value); }

        public ISeries[] FuelSeries { get => Get<ISeries[]>(); set => Set(value); }
        public ISeries[] ConsumptionPer100KMSeries { get => Get<ISeries[]>(); set => Set(value); }
        public Axis[] FuelXAxes { get => Get<Axis[]>(); set => Set(value); }
        public Axis[] ConsumptionPer100KMXAxes { get => Get<Axis[]>(); set => Set(value); }
        /// <summary>
        /// The single Y axis is built once in the constructor and shared by the charts.
        /// ClearDashboards and the Set* methods never replace it.
        /// </summary>
        public Axis[] YAxes { get => Get<Axis[]>(); set => Set(value); }


        /// <summary>
        /// The view passes in the selected date ranges, and the view model handles them in
        /// CurrentRangesChangedCommandMethod.
        /// </summary>
        public ICommand CurrentRangesChangeCommand => MakeAsyncCommand<List<DateTimeRange>>(CurrentRangesChangedCommandMethod<List<DateTimeRange>>);
        public ICommand NavigationTypeChangedCommand => MakeAsyncCommand<DateTimeRangeNavigationTypes>(NavigationTypeChangedCommandMethod<DateTimeRangeNavigationTypes>);



        /// <summary>
        /// Starts every series and axis property as an empty array, so bindings see no data rather
        /// than null before the first load.
        /// </summary>
        public SelectedCarDashboardsTabViewModel()
        {
            _carRepository = new CarRepository();

            MileageSeries = new ISeries[0];
            MileageXAxes = new Axis[0];

            FuelSeries = new ISeries[0];
            FuelXAxes = new Axis[0];

            ConsumptionPer100KMXAxes = new Axis[0];
            ConsumptionPer100KMSeries = new ISeries[0];

            // MinLimit 0 anchors the value axis at zero. The separator lines are drawn dashed, 3
            // units on and 3 off.
            YAxes = new Axis[]
                {
                new Axis
                {
                    LabelsPaint = new SolidColorPaint(SKColors.DimGray),
                    TextSize = 12,
                    SeparatorsPaint = new SolidColorPaint(SKColors.LightSlateGray)
                    {
                        StrokeThickness = 1,
                        PathEffect = new LiveChartsCore.SkiaSharpView.Painting.Effects.DashEffect(new float[]{ 3, 3 })
                    },
                    MinLimit = 0
                }
            };


            _dashboardManager2Mileage = new DashboardManager2(new OlapDataRepository(), _carRepository);
            _dashboardManager2Fuel = new DashboardManager2(new OlapDataRepository(), _carRepository);
            MileageInformationList = new ObservableCollection<MileageDashboardValue>();
            FuelInformationList = new ObservableCollection<FuelDashboardValue>();
        }

        /// <summary>
        /// Sets up the repository and default day mode with DAYS_PRIOD_COUNT periods. No async work
        /// is done, so a completed task is returned.
        /// </summary>
        protected override Task LoadDataAsync()
        {
            base.LoadDataAsync();
            _carRepository.Init();

            PeriodsCountField = DAYS_PRIOD_COUNT;
            NavigationTypeField = DateTimeRangeNavigationTypes.ByDays;

            return Task.CompletedTask;
        }

        public override void OnSetNavigationParams()
        {
            // The car is read before the base call runs.
            _car = GetParameter<Car>("Car");
            base.OnSetNavigationParams();
        }

        /// <summary>
        /// Reloads all three charts for the given ranges. Old charts are cleared first, so stale
        /// data is not shown while loading.
        /// </summary>
        private async Task CurrentRangesChangedCommandMethod<T>(List<DateTimeRange> ranges)
        {
            ClearDashboards();

            // Inside the delegate, the mileage and fuel requests run one after the other. Each
            // request passes a one-element id array holding only the current car.
            await DownloadData(async (x) =>
            {
                var tmpMileageList = new List<MileageDashboardValue>();
                var tmpFuelList = new List<FuelDashboardValue>();

                // Maps the navigation mode to the OLAP period; for example, ByWeeks requests
                // OlapPeriodType.Week data for both lists. Any other mode throws ArgumentException
                // inside the delegate.
                switch (NavigationTypeField)
                {
                    case DateTimeRangeNavigationTypes.ByDays:
                        tmpMileageList = await _dashboardManager2Mileage.CreateMileageDashboardData(new int[] { _car.Id }, ranges, OlapPeriodType.Day, CancellationToken);
                        tmpFuelList = await _dashboardManager2Fuel.CreateFuelDashboardData(new int[] { _car.Id }, ranges, OlapPeriodType.Day, CancellationToken);
                        break;
                    case DateTimeRangeNavigationTypes.ByWeeks:
                        tmpMileageList = await _dashboardManager2Mileage.CreateMileageDashboardData(new int[] { _car.Id }, ranges, OlapPeriodType.Week, CancellationToken);
                        tmpFuelList = await _dashboardManager2Fuel.CreateFuelDashboardData(new int[] { _car.Id }, ranges, OlapPeriodType.Week, CancellationToken);

                        break;
                    case DateTimeRangeNavigationTypes.ByMonthes:
                        tmpMileageList = await _dashboardManager2Mileage.CreateMileageDashboardData(new int[] { _car.Id }, ranges, OlapPeriodType.Month, CancellationToken);
                        tmpFuelList = await _dashboardManager2Fuel.CreateFuelDashboardData(new int[] { _car.Id }, ranges, OlapPeriodType.Month, CancellationToken);
                        break;
                    default:
                        throw new ArgumentException("Тип навигации не поддерживается");
                }

                // Both fuel charts are built from the same fuel list, so their columns line up
                // with the same labels.
                SetMileageDashboards(tmpMileageList);
                SetFuelDashboards(tmpFuelList);
                SetConsumptionPer100km(tmpFuelList);
            }, true, true);
        }

        /// <summary>
        /// Sets the period count before the mode; for example, ByMonthes sets PeriodsCountField to
        /// 12 and then NavigationTypeField. An unsupported value throws before either property
        /// changes.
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

            NavigationTypeField = val;
            // Returns an already-finished task, because no asynchronous work is done.
            return Task.FromResult(0);
        }


        private void ClearDashboards()
        {
            // The reset runs on the main thread because these properties are bound to the view.
            // YAxes is left untouched.
            InvokeInMainThread(() =>
            {
                MileageSeries = new ISeries[0];
                MileageXAxes = new Axis[0];
                FuelSeries = new ISeries[0];
                FuelXAxes = new Axis[0];
                ConsumptionPer100KMSeries = new ISeries[0];
                ConsumptionPer100KMXAxes = new Axis[0];
            });
        }


        /// <summary>
        /// Метод разбивает входящий список на разные dashboard-ы и сразу же загружает их в UI-потоке.
        /// </summary>
        private void SetMileageDashboards(List<MileageDashboardValue> mileageDashboardValues)
        {
            // The series and axis are built on the calling thread. An empty input returns early,
            // which leaves the empty arrays set by ClearDashboards.
            var tmpList = new List<ISeries>();
            var tmpAxis = new List<Axis>();

            if (mileageDashboardValues.Count == 0)
            {
                return;
            }

            // One column per entry. For seven daily values there are seven columns, and a point's
            // tooltip reads as its value followed by " км", with an empty X label.
            tmpList.Add(new ColumnSeries<double>
            {
                Values = mileageDashboardValues.Select(val => val.Mileage).ToObservableCollection(),
                Fill = new SolidColorPaint(ColorConstants.Instance["StandartDashboardColor"].ToSKColor()),
                XToolTipLabelFormatter = (chartPoint) => "",
                YToolTipLabelFormatter = (chartPoint) => $"{ chartPoint.Coordinate.PrimaryValue} км",
                DataLabelsSize = 12,
                DataPadding = new LvcPoint(0, 0),
                DataLabelsPosition = DataLabelsPosition.Bottom
            });
            // Labels come from each entry's Argument and pair with columns by index.
            // ForceStepToMin with MinStep 1 makes the axis step one label at a time instead of
            // skipping labels.
            tmpAxis.Add(new Axis
            {
                Labels = mileageDashboardValues.Select(val => val.Argument.ToString()).ToList(),
                TextSize = 10,
                LabelsRotation = 0,
                LabelsAlignment = Align.End,
                ForceStepToMin = true,
                MinStep = 1
            });

            // Only the final assignment is marshalled to the main thread.
            InvokeInMainThread(() =>
            {
                MileageSeries = tmpList.ToArray();
                MileageXAxes = tmpAxis.ToArray();
            });
        }
        private void SetFuelDashboards(List<FuelDashboardValue> fuelDashboardValues)
        {
            var tmpList = new List<ISeries>();
            var tmpAxis = new List<Axis>();

            if (fuelDashboardValues.Count == 0)
            {
                return;
            }

            // The three series stack in the order added: movement, idle, then drain. The (int)
            // casts truncate liters, so 12.9 is shown as 12.
            tmpList.Add(new StackedColumnSeries<int>
            {
                Name = "Расход в движении",
                Values = fuelDashboardValues.Select(val => (int)val.MovementConsumption).ToObservableCollection(),
                Fill = new SolidColorPaint(ColorConstants.Instance["FuelMovementConsumptionColor"].ToSKColor()),
                XToolTipLabelFormatter = (chartPoint) => "",
                YToolTipLabelFormatter = (chartPoint) => $"{chartPoint.Coordinate.PrimaryValue} л",
                DataLabelsSize = 12,
                DataPadding = new LvcPoint(0, 0),
                DataLabelsPosition = DataLabelsPosition.Bottom

            });

            // Second stack segment: idle consumption, truncated to whole liters the same way.
            tmpList.Add(new StackedColumnSeries<int>
            {
                Name = "Расход при Х/Х",
                Values = fuelDashboardValues.Select(val => (int)val.IdleConsumption).ToObservableCollection(),
                Fill = new SolidColorPaint(ColorConstants.Instance["FuelIdleConsumptionColor"].ToSKColor()),
                XToolTipLabelFormatter = (chartPoint) => "",
                YToolTipLabelFormatter = (chartPoint) => $"{chartPoint.Coordinate.PrimaryValue} л",
                DataLabelsSize = 12,
                DataPadding = new LvcPoint(0, 0),
                DataLabelsPosition = DataLabelsPosition.Bottom
            });

            // Top stack segment: drain amounts, also truncated to whole liters.
            tmpList.Add(new StackedColumnSeries<int>
            {
                Name = "Слив",
                Values = fuelDashboardValues.Select(val => (int)val.Drain).ToObservableCollection(),
                Fill = new SolidColorPaint(ColorConstants.Instance["FuelDrainColor"].ToSKColor()),
                XToolTipLabelFormatter = (chartPoint) => "",
                YToolTipLabelFormatter = (chartPoint) => $"{chartPoint.Coordinate.PrimaryValue} л",
                DataPadding = new LvcPoint(0, 0),
                DataLabelsSize = 12,
                DataLabelsPosition = DataLabelsPosition.Bottom
            });

            // A single axis labels all three stacked series, one label per entry in input order.
            tmpAxis.Add(new Axis
            {
                Labels = fuelDashboardValues.Select(val => val.Argument.ToString()).ToList(),
                TextSize = 12,
                LabelsRotation = 0
            });

            InvokeInMainThread(() =>
            {
                FuelSeries = tmpList.ToArray();
                FuelXAxes = tmpAxis.ToArray();
            });
        }

        private void SetConsumptionPer100km(List<FuelDashboardValue> fuelDashboardValues)
        {
            var tmpList = new List<ISeries>();
            var tmpAxis = new List<Axis>();

            if (fuelDashboardValues.Count == 0)
            {
                return;
            }

            // A single series, kept as double so fractional values survive. Its colour is a fixed
            // hex value instead of a ColorConstants entry.
            tmpList.Add(new StackedColumnSeries<double>
            {
                Name = "Расход на 100 км",
                Values = fuelDashboardValues.Select(val => val.ConsumptionPer100km).ToObservableCollection(),
                Fill = new SolidColorPaint(SkiaSharp.Views.Maui.Extensions.ToSKColor(Color.FromHex("#A2A2D0"))),
                XToolTipLabelFormatter = (chartPoint) => "",
                YToolTipLabelFormatter = (chartPoint) => $"{chartPoint.Coordinate.PrimaryValue} л",
                DataLabelsSize = 12,
                DataPadding = new LvcPoint(0, 0),
                DataLabelsPosition = DataLabelsPosition.Bottom
            });

            // Labels match those of the fuel chart, because both come from the same list.
            tmpAxis.Add(new Axis
            {
                Labels = fuelDashboardValues.Select(val => val.Argument.ToString()).ToList(),
                TextSize = 12,
                LabelsRotation = 0
            });

            // Assigned on the main thread like the other charts.
            InvokeInMainThread(() =>
            {
                ConsumptionPer100KMSeries = tmpList.ToArray();
                ConsumptionPer100KMXAxes = tmpAxis.ToArray();
            });
        }

        protected override void StateChanged(MAUIVM.Core.BaseObjects.Enums.StateOfView state)
        {
        }
    }
}
