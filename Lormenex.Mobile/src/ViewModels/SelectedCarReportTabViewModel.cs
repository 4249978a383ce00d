/*
 * Builds a one-day summary report for one car and exposes it as a list of label/value rows for
 * binding. The car comes in as a navigation parameter. A page load or a date change runs
 * LoadCarEventAggrigate through DownloadData. That method initializes the event data manager for
 * the day's window converted to UTC, loads the day's OLAP period and fuel-consumption data, and
 * has SetViewData format each metric into a display string. The finished list replaces EventsInfo
 * through InvokeInMainThread. The event window (_range) and CurrentDate are kept separately: the
 * event queries read _range, while the OLAP queries and lookup read CurrentDate.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Views.PopupViews;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using SyroNex.TabView;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO.Packaging;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Lormenex.Mobile.Additional.Helpers.Extentions;
using System.Collections.ObjectModel;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.Views.PopupViews.Calendar;

namespace Lormenex.Mobile.ViewModels
{
    /// <summary>
    /// Отчёт за один день - модель представления 
    /// </summary>
    public class SelectedCarReportTabViewModel : BasePageViewModel
    {
        // Content
        private const int MAX_DAY_IN_PERIOD_COUNT = 7;

        /// <summary>
        /// Must be set by OnSetNavigationParams before any load, because loading reads _car and
        /// _car.Id.
        /// </summary>
        private Car _car;
        /// <summary>
        /// Local day window from midnight to the last second of that day; it is converted to UTC
        /// before querying event history.
        /// </summary>
        private DateTimeRange _range;
        /// <summary>
        /// Event types passed to the data manager on each Initialize; the duration, fill and drain
        /// rows in SetViewData are built for these types.
        /// </summary>
        private List<EventType> _currentEventTypes;

        private CarsEventHistoryRepository _carsEventHistoryRepository;
        private CarEventDataManager _carEventDataManager;
        private OlapDataRepository _olapDataRepository;

        /// <summary>
        /// Falls back to the current date and time if never set, but the constructor sets it to
        /// today's midnight; its Date part is the key for loading and looking up the OLAP period.
        /// </summary>
        public DateTime CurrentDate
        {
            get => Get(DateTime.Now, nameof(CurrentDate));
            set => Set(value, nameof(CurrentDate));
        }

        /// <summary>
        /// One year back to the end of today; passed to the calendar popup as its navigation
        /// limits.
        /// </summary>
        public DateTimeRange BorderRange
        {
            get => Get<DateTimeRange>(default, nameof(BorderRange));
            set => Set(value, nameof(BorderRange));
        }

        /// <summary>
        /// Гос. номер автомобиля
        /// </summary>
        public string CarLicencePlate
        {
            get => Get<string>(null, nameof(CarLicencePlate));
            set => Set(value, nameof(CarLicencePlate));
        }

        /// <summary>
        /// Список событий
        /// </summary>
        public ObservableCollection<DataValue> EventsInfo
        {
            get => Get<ObservableCollection<DataValue>>(null, nameof(EventsInfo));
            set => Set(value, nameof(EventsInfo));
        }

        /// <summary>
        /// One report row: a display label and an already formatted value string.
        /// </summary>
        public class DataValue
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }
        /// <summary>
        /// Текущая дата фильтрации изменена
        /// </summary>
        public ICommand CurrentDateChangeCommand => MakeAsyncCommand<DateTime>(CurrentDateChangeCommandMethod<DateTime>);
        
        /// <summary>
        /// Выбор дня в календаре
        /// </summary>
        public ICommand DaySelectedCommand => MakeAsyncCommand(DaySelectedCommandMethod);


        public SelectedCarReportTabViewModel()
        {
            _currentEventTypes = new List<EventType>()
            {
                EventType.Moving,
                EventType.Parking,
                EventType.Idle,
                EventType.NoData,
                EventType.NoGPSIgnitionOn,
                EventType.Fill,
                EventType.Drain,
            };

            // AddDays(1).AddSeconds(-1) gives an inclusive end at 23:59:59 of the same day, so a
            // day D spans D 00:00:00 to D 23:59:59.
            _range = new DateTimeRange(DateTime.Now.Date, DateTime.Now.Date.AddDays(1).AddSeconds(-1));
            BorderRange = new DateTimeRange(DateTime.Now.Date.AddYears(-1),
                DateTime.Now.Date.AddDays(1).AddSeconds(-1));
            CurrentDate = DateTime.Now.Date;

            EventsInfo = new ObservableCollection<DataValue>();

            _carsEventHistoryRepository = new CarsEventHistoryRepository();
            _carEventDataManager = new CarEventDataManager(_carsEventHistoryRepository);
            _olapDataRepository = new OlapDataRepository();
        }

        /// <summary>
        /// Приём параметра навигации - выбранный автомобиль
        /// </summary>
        public override void OnSetNavigationParams()
        {
            // Reads the "Car" parameter and copies its plate into the bound property.
            _car = GetParameter<Car>("Car");
            CarLicencePlate = _car.LicensePlate;
        }

        /// <summary>
        /// Событие на загрузку страницы
        /// </summary>
        /// <returns></returns>
        public override async Task OnPageLoading()
        {
            await base.OnPageLoading();

            await Task.Delay(100);

            await DownloadData(LoadCarEventAggrigate, true, true);
        }

        /// <summary>
        /// Формирование данных для OLAP запросов
        /// </summary>
        /// <param name="cts"></param>
        private async Task LoadCarEventAggrigate(CancellationToken cts)
        {
            // Initialize must complete before SetViewData, because SetViewData reads the mileage,
            // speeds and durations from this manager's state; both ends of the window are shifted
            // to UTC using the configured offset.
            await _carEventDataManager.Initialize(_car, _range.DateFrom.ToUtcTimeZone(ConfigurationManager.Offset), _range.DateTo.ToUtcTimeZone(ConfigurationManager.Offset), _currentEventTypes,
                token: cts);
            var fuelIndicators = new OlapIndicators[]
            {
                OlapIndicators.FuelConsumptionPer100Km
            };


            // The period is loaded under CurrentDate.Date.ToRange(), and SetViewData looks it up
            // with the same expression, so the two must stay identical for the fuel row to find
            // its data.
            await _olapDataRepository.LoadOlapPeriods(CurrentDate.Date.ToRange(), OlapPeriodType.Day, cts:cts);
            await _olapDataRepository.LoadOlapData(new int[] { _car.Id }, fuelIndicators, cts: cts);

            // An ArgumentNullException raised while building rows leaves the report empty instead
            // of failing; any other exception is rethrown to the caller.
            try
            {
                // The list is built first and only then assigned in a single step through
                // InvokeInMainThread, so the bound collection is replaced as a whole rather than
                // filled row by row.
                List<DataValue> tmpVals = SetViewData();
                InvokeInMainThread(() => { EventsInfo = tmpVals.ToObservableCollection(); });
            }
            catch (ArgumentNullException)
            {
                InvokeInMainThread(() => { EventsInfo = new ObservableCollection<DataValue>(); });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Сборка данных для отображения
        /// </summary>
        private List<DataValue> SetViewData()
        {
            // Always produces twelve rows in a fixed order: mileage, max speed, average speed,
            // moving, idle, parking, no-GPS with ignition on, no data, fill, drain, engine hours
            // and fuel per 100 km.
            List<DataValue> values = new List<DataValue>();

            var mileage = _carEventDataManager.GetMileage();
            var mileageStr = string.Empty;
            // A null mileage shows "-", any value below 1 (including zero or negative) shows " < 1
            // км", and anything else is rounded to whole km; 0.4 gives " < 1 км" and 12.6 gives
            // "13 км", while Math.Round's default midpoint-to-even rule turns 12.5 into "12 км".
            if (mileage != null && mileage < 1)
            {
                mileageStr = " < 1 км";
            }
            else
            {
                mileageStr = mileage != null ? $"{Math.Round(mileage.Value, 0)} км" : "-";
            }

            var key = new DataValue() { Key = "Пробег", Value = mileageStr };
            values.Add(key);

            // Same three-way scheme as mileage: null gives "-", below 1 gives " < 1 км/ч",
            // otherwise whole km/h.
            var maxSpeed = _carEventDataManager.GetMaxSpeed();
            var maxSpeedStr = string.Empty;
            if (maxSpeed != null && maxSpeed < 1)
            {
                maxSpeedStr = " < 1 км/ч";
            }
            else
            {
                maxSpeedStr = maxSpeed != null
                    ? $"{Math.Round(maxSpeed.Value, 0)} км/ч"
                    : "-";
            }

            key = new DataValue() { Key = "Макс. скорость", Value = maxSpeedStr };
            values.Add(key);

            var avgSpeed = _carEventDataManager.GetAverageSpeed();
            var avgSpeedStr = string.Empty;
            if (avgSpeed != null && avgSpeed < 1)
            {
                avgSpeedStr = " < 1 км/ч";
            }
            else
            {
                avgSpeedStr = avgSpeed != null
                    ? $"{Math.Round(avgSpeed.Value, 0)} км/ч"
                    : "-";
            }

            key = new DataValue() { Key = "Средняя скорость", Value = avgSpeedStr };
            values.Add(key);

            // Durations are not nullable, so there is no "-" case; anything under one minute, zero
            // included, shows " < 1 мин" and longer spans go through ToReportDurationString.
            var motionTime = _carEventDataManager.GetMotionTime();
            var motionTimeStr = string.Empty;
            if (motionTime.TotalMinutes < 1)
            {
                motionTimeStr = " < 1 мин";
            }
            else
            {
                motionTimeStr = motionTime.ToReportDurationString();
            }

            // Unlike the fixed labels above, the label comes from Dictionary, looked up by the
            // name that GetNameByType returns for the event type.
            key = new DataValue()
            {
                Key = Dictionary[CarsEventHistoryRepository.GetNameByType(EventType.Moving)], Value = motionTimeStr
            };
            values.Add(key);

            var idleTime = _carEventDataManager.GetIdleTime();
            var idleTimeStr = string.Empty;
            if (idleTime.TotalMinutes < 1)
            {
                idleTimeStr = " < 1 мин";
            }
            else
            {
                idleTimeStr = idleTime.ToReportDurationString();
            }

            key = new DataValue()
            {
                Key = Dictionary[CarsEventHistoryRepository.GetNameByType(EventType.Idle)], Value = idleTimeStr
            };
            values.Add(key);

            var parkingTime = _carEventDataManager.GetParkingTime();
            var parkingTimeStr = string.Empty;
            if (parkingTime.TotalMinutes < 1)
            {
                parkingTimeStr = " < 1 мин";
            }
            else
            {
                parkingTimeStr = parkingTime.ToReportDurationString();
            }

            key = new DataValue()
            {
                Key = Dictionary[CarsEventHistoryRepository.GetNameByType(EventType.Parking)], Value = parkingTimeStr
            };
            values.Add(key);

            var noCoordinateIgnitionOnTime = _carEventDataManager.GetNoCoordinateIgnitionOnTime();
            var noCoordinateIgnitionOnTimeStr = string.Empty;
            if (noCoordinateIgnitionOnTime.TotalMinutes < 1)
            {
                noCoordinateIgnitionOnTimeStr = " < 1 мин";
            }
            else
            {
                noCoordinateIgnitionOnTimeStr = noCoordinateIgnitionOnTime.ToReportDurationString();
            }

            key = new DataValue()
            {
                Key = Dictionary[CarsEventHistoryRepository.GetNameByType(EventType.NoGPSIgnitionOn)],
                Value = noCoordinateIgnitionOnTimeStr
            };
            values.Add(key);

            var noDataTime = _carEventDataManager.GetNoDataTime();
            var noDataTimeStr = string.Empty;
            if (noDataTime.TotalMinutes < 1)
            {
                noDataTimeStr = " < 1 мин";
            }
            else
            {
                noDataTimeStr = noDataTime.ToReportDurationString();
            }

            key = new DataValue()
            {
                Key = Dictionary[CarsEventHistoryRepository.GetNameByType(EventType.NoData)], Value = noDataTimeStr
            };
            values.Add(key);

            // Fill and drain have no "< 1" case: null gives "-", otherwise whole litres, so 0.3
            // shows "0 л".
            var filling = _carEventDataManager.GetFilling();
            key = new DataValue()
            {
                Key = Dictionary[CarsEventHistoryRepository.GetNameByType(EventType.Fill)],
                Value = filling != null ? $"{Math.Round(filling.Value, 0)} л" : "-"
            };
            values.Add(key);

            var draining = _carEventDataManager.GetDraining();
            key = new DataValue()
            {
                Key = Dictionary[CarsEventHistoryRepository.GetNameByType(EventType.Drain)],
                Value = draining != null ? $"{Math.Round(draining.Value, 0)} л" : "-"
            };
            values.Add(key);

            // Engine hours are never null and keep two decimals, so 3.456 becomes 3.46.
            var workingHours = _carEventDataManager.GetWorkingHours();
            key = new DataValue()
            {
                Key = "Моточасы",
                Value = $"{Math.Round(workingHours, 2)} ч"
            };
            values.Add(key);

            // Null when no OLAP period was loaded for this date; otherwise the period's Id,
            // together with the car Id and indicator, selects the fuel value.
            var olapPeriods = _olapDataRepository[CurrentDate.Date.ToRange()];
            bool isCarFuelConsumption=false;
            
            if (olapPeriods!=null)
            {
                var carFuelConsumption =
                    _olapDataRepository[olapPeriods.Id, _car.Id, OlapIndicators.FuelConsumptionPer100Km];
                if (carFuelConsumption!=null)
                {
                    isCarFuelConsumption = true;
                    key = new DataValue()
                    {
                        Key = "Расход топлива на 100 км.",
                        Value = $"{Math.Round(carFuelConsumption.Value, 2)} л"
                    };
                    values.Add(key);
                }
            }

            // Guarantees the fuel row exists with "-" when either the period or the car's value is
            // missing, so the row count does not vary.
            if (!isCarFuelConsumption)
            {
                key = new DataValue()
                {
                    Key = "Расход топлива на 100 км.",
                    Value = $"-"
                };
                values.Add(key);
            }


            return values;
        }

        /// <summary>
        /// Обработка при изменении диапазона дат для отчёта
        /// </summary>
        /// <param name="dt"></param>
        private async Task CurrentDateChangeCommandMethod<T>(DateTime dt)
        {
            // Only _range moves to the chosen day; the OLAP load and lookup use CurrentDate, so
            // they cover this day only if CurrentDate holds the same date.
            _range = new DateTimeRange(dt.Date, dt.Date.AddDays(1).AddSeconds(-1));

            await DownloadData(LoadCarEventAggrigate, true, true);
        }

        private async Task DaySelectedCommandMethod()
        {
            // The popup receives the current date and time as its starting date and BorderRange as
            // its limits, and it returns a nullable date.
            var dialog = await Lormenex.Mobile.MAUIVM.Dialogs.DialogTraits.OpenPopup<SelectionCalendarView, DialogResult<DateTime?>>(this, new Dictionary<string, object>() { { "CurrentDate", DateTime.Now }, { "NavigationBorder", BorderRange } });
            // Only a valid result changes CurrentDate; the null-forgiving Value! relies on a valid
            // result always carrying a date.
            if (dialog.IsValid)
            { 
                CurrentDate = dialog.Value!.Value; 
            }
        }

        /// <summary>
        /// No state-specific handling is done for this view.
        /// </summary>
        protected override void StateChanged(StateOfView state)
        {
        }
    }
}
