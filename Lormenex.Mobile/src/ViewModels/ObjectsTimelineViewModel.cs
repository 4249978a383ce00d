/*
 * Shows, for one selected day, a time-line chart and totals for each vehicle, loaded page by page.
 * The groups, car types and cars repositories are initialised first, and the cars are sorted by
 * license plate. After that, pages of cars that pass CarFilterManager are fetched in parallel and
 * appended to WorkChartList on the main thread. The field _position counts the filtered cars
 * already shown and is the offset for the next page. Changing the date or the filter, or
 * refreshing, resets it and reloads the first page.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Controls.UserDialogs.Maui;
using Microsoft.Maui.Graphics;
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.MAUIVM;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Core.ViewModelObject.Constants.Keys;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.MAUIVM.ViewModels.BaseViewModels;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.ViewObjects;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.Views;
using Lormenex.Mobile.Views.PopupViews;
using Lormenex.Mobile.Views.PopupViews.Calendar;
using Lormenex.Mobile.WorkChart;
using SyroNex.VirtualizeListView;
using System.Collections.Concurrent;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Additional;

namespace Lormenex.Mobile.ViewModels;

public class ObjectsTimelineViewModel : BasePageViewModel
{
    /// <summary>
    /// The first page loads 15 cars and each later page loads 7.
    /// </summary>
    private const int TIMELINE_COUNT_PER_LOAD_START = 15;
    private const int TIMELINE_COUNT_PER_LOAD_NEXT = 7;


    /// <summary>
    /// The selected day, from midnight to its last second in local time, used for every event and
    /// aggregate query.
    /// </summary>
    private DateTimeRange _range;
    private CarRepository _carRepository;
    private GroupsRepository _groupsRepository;
    private CarTypesRepository _carTypesRepository;
    private CarsEventHistoryRepository _carsEventHistoryRepository;
    private CarAggregatedDataRepository _carAggregatedDataRepository;

    private List<Car> _cars;
    /// <summary>
    /// The number of filtered cars already added to WorkChartList, used as the Skip offset for the
    /// next page.
    /// </summary>
    private int _position = 0;
    public ObjectsTimelineViewModel()
    {
        _cars = new List<Car>();
        WorkChartList = new ObservableRangeCollection<WorkChartViewObject>();
        // AddDays(1).AddSeconds(-1) gives the last second of the day, so for a day D the range
        // runs from D 00:00:00 to D 23:59:59.
        _range = new DateTimeRange(DateTime.Now.Date, DateTime.Now.Date.AddDays(1).AddSeconds(-1));
        // Runs from one year back to the end of today, and is passed to the calendar popup as
        // "NavigationBorder".
        BorderRange = new DateTimeRange(DateTime.Now.Date.AddYears(-1), DateTime.Now.Date.AddDays(1).AddSeconds(-1));
        CurrentDate = DateTime.Now.Date;

        _carRepository = new();

        _groupsRepository = new();

        _carTypesRepository = new();

        _carsEventHistoryRepository = new();

        _carAggregatedDataRepository = new();
    }

    /// <summary>
    /// LoadData is awaited first so that _cars is filled before the first page of timelines is
    /// requested.
    /// </summary>
    protected override async Task LoadDataAsync()
    {
        await DownloadData(LoadData,true);
        await DownloadData(DownloadTimelinesStart);
    }

    private Task LoadData(CancellationToken token)
    {
        // Groups are initialised before IncludeGroups receives the groups repository.
        _groupsRepository.Init();
        _carTypesRepository.Init();
        _carRepository.Init(); 
        _carRepository.IncludeGroups(_groupsRepository);
        
        _cars = _carRepository
            .OrderBy(val => val.LicensePlate)
            .ToList();

        // The work is synchronous, so an already completed task is returned.
        return Task.FromResult(true);
    }
    private async Task DownloadTimelinesStart(CancellationToken cancellationToken)
    {
        await DownloadTimelines(TIMELINE_COUNT_PER_LOAD_START,  cancellationToken);
    }
    private async Task DownloadTimelinesNext(CancellationToken cancellationToken)
    {
        await DownloadTimelines(TIMELINE_COUNT_PER_LOAD_NEXT,  cancellationToken);
    }
    /// <summary>
    /// Skip uses _position, which is counted over the
    /// filtered list, so the filter must not change between pages without resetting _position to 0.
    /// </summary>
    private async Task DownloadTimelines(int pageSize ,CancellationToken cancellationToken)
    {
        // The filter is applied again on each page, so _position counts filtered cars. For
        // example, with _position 15 and a page size of 7, filtered cars 16 to 22 are taken.
        var cars = _cars
            .Where(val => CarFilterManager.GetState(val))
            .Skip(_position)
            .Take(pageSize)
            .ToList();


        List<Task> tasks = new List<Task>();

        // The tasks below add to this bag from thread-pool threads at the same time, and the bag
        // loses their order.
        var workChartViews = new ConcurrentBag<WorkChartViewObject>();
       
        foreach (var car in cars)
        {
            // Each car's queries run as a separate thread-pool task, so a page's cars are fetched
            // at the same time.
            var t = Task.Run(async () =>
            {
                
            var element = await GetWorkChartViewObject(car,cancellationToken);
            workChartViews.Add(element);
            });
            tasks.Add(t);
        }

        // If any car's fetch throws, WhenAll rethrows and none of this page's results are added.
        await Task.WhenAll(tasks);
            
        // WorkChartList is changed only on the main thread. Results are re-sorted by license plate
        // because the bag's order depends on task completion.
        InvokeInMainThread(() =>
        {
            List<WorkChartViewObject> list = new List<WorkChartViewObject>();
            foreach (var workChartViewObject in workChartViews.OrderBy(val => val.LicensePlate))
            {
                // Items that Contains reports as already present are skipped, and only the items
                // that are added advance _position.
                if (!WorkChartList.Contains(workChartViewObject))
                {
                    list.Add(workChartViewObject);
                    _position++;
                }
            }
            WorkChartList.AddRange(list);
        });
    }


    /// <summary>
    /// Rebuilds the day range from the chosen date and restarts paging from the first car.
    /// </summary>
    private async Task CurrentDateChangeCommandMethod<T>(DateTime dt)
    {
        _range = new DateTimeRange(dt.Date, dt.Date.AddDays(1).AddSeconds(-1));
        _position = 0;
        await UpdateCommandMethod();
    }

    /// <summary>
    /// Opens the calendar with the current date and the allowed range, and assigns CurrentDate only
    /// when the popup returns a valid result.
    /// </summary>
    private async Task DaySelectedCommandMethod()
    {
        var valueBag = new Dictionary<string, object>
        {
            { nameof(CurrentDate), CurrentDate },
            { "NavigationBorder", BorderRange },
        };

        var result = await this.OpenPopup<SelectionCalendarView, DialogResult<DateTime?>>(valueBag);

        if (result.IsValid)
        {
            CurrentDate = result.Value.Value;
        }
    }
    /// <summary>
    /// Both queries convert the local day to UTC with ConfigurationManager.Offset. The events are
    /// then reduced to moving, idle and parking with a non-null range. Their durations are summed
    /// per type, so moving events of 30 and 45 minutes give a MovingTime of 75 minutes. The
    /// aggregated record supplies mileage and speeds.
    /// </summary>
    private async Task<WorkChartViewObject> GetWorkChartViewObject(Car car, CancellationToken cancellationToken)
    {
        var eventTypes = new List<EventType> { EventType.Moving, EventType.Idle, EventType.Parking };
            
        var carEvents = await _carsEventHistoryRepository.GetCarEvents(car.Id,
            _range.DateFrom.ToUtcTimeZone(ConfigurationManager.Offset),
            _range.DateTo.ToUtcTimeZone(ConfigurationManager.Offset), eventTypes,
            cancellationToken);

        var carAggregatedDataRecord = await _carAggregatedDataRepository
                                              .GetCarAggregatedData(car.Id,
                                                  _range.DateFrom.ToUtcTimeZone(ConfigurationManager.Offset),
                                                  _range.DateTo.ToUtcTimeZone(ConfigurationManager.Offset)
                                                  , cancellationToken);

            
        // This query is deferred and is enumerated twice, once by MakeTimelines and once by the
        // loop below.
        var motionEvents = carEvents
            .Where(val =>
                !val.Range.IsNull &&
                (val.EventType == EventType.Moving
                 || val.EventType == EventType.Idle
                 || val.EventType == EventType.Parking));

        WorkChartViewObject wObject = new WorkChartViewObject(car);
        var timelines = MakeTimelines(car, motionEvents);

        
        wObject.TimeLine = timelines.ToObservableCollection();

        foreach (var ev in motionEvents)
        {
            if (ev.EventType == EventType.Moving)
            {
                wObject.MovingTime += ev.Range.Duration;
            }

            if (ev.EventType == EventType.Idle)
            {
                // Idle durations add to StopTime.
                wObject.StopTime += ev.Range.Duration;
            }

            if (ev.EventType == EventType.Parking)
            {
                wObject.ParkingTime += ev.Range.Duration;
            }
        }
        wObject.Range = _range;
        wObject.Race = carAggregatedDataRecord.Mileage;
        wObject.MaxSpeed = carAggregatedDataRecord.MaxSpeed;
        wObject.AverageSpeed = carAggregatedDataRecord.AverageSpeed;
        wObject.FuelConsumption = carAggregatedDataRecord.FuelConsumption;
        return wObject;
    }

    /// <summary>
    /// Paging stops once _position reaches the number of all loaded cars.
    /// </summary>
    private async Task RemainingItemsThresholdReachedCommandMethod()
    {
        if (_position >= _cars.Count) return;
        await DownloadData(DownloadTimelinesNext, false, true);
    }
    private async Task UpdateCommandMethod()
    {
        // _position is reset before anything is reloaded, so Skip starts again from the first
        // filtered car.
        _position = 0; 

        // Each item's timeline is emptied before the list itself is cleared.
        WorkChartList.ForEach(val => val.TimeLine.Clear());
        WorkChartList.Clear();
            
        await DownloadData(DownloadTimelinesStart,true);
    }

    /// <summary>
    /// Passes the groups repository to the filter popup. The list is reloaded after the popup
    /// closes whatever it returns, because the filter may have changed and _position counts over
    /// the filtered list.
    /// </summary>
    private async Task SetCarFilterCommandMethod()
    {
        var valueBag = new Dictionary<string, object>
        {
            { nameof(GroupsRepository), _groupsRepository }
        };

        await this.OpenPopup<CarFilterView, object>(valueBag);

        await UpdateCommandMethod();
    }

    private async Task CarLicensePlateCommandMethod<T>(Car car)
    {
        // Holds the car and its favourite flag from FavouriteCarManager.
        Dictionary<string, object> valuesPair = new()
        {
            { nameof(Car), car },
            { "favourite", FavouriteCarManager.Instance[car.Id]}
        };

        // The same dictionary is registered under the name of each of the six detail view models
        // before navigation, so each tab can read the selected car.
        ParametersService.Set(new ParametersInfo(nameof(SelectedCarTabbedViewModel), valuesPair ?? new()));
        ParametersService.Set(new ParametersInfo(nameof(SelectedCarInfoTabViewModel), valuesPair ?? new()));
        ParametersService.Set(new ParametersInfo(nameof(SelectedCarTrackTabViewModel), valuesPair ?? new()));
        ParametersService.Set(new ParametersInfo(nameof(SelectedCarDashboardsTabViewModel), valuesPair ?? new()));
        ParametersService.Set(new ParametersInfo(nameof(SelectedCarTimelineViewModel), valuesPair ?? new()));
        ParametersService.Set(new ParametersInfo(nameof(SelectedCarEventHistoryViewModel), valuesPair ?? new()));
        await this.NavigateTo<SelectedCarTabbedView>(VMNavigationMode.Default, valuesPair);
    }
    /// <summary>
    /// Builds one element per event, with the range converted from UTC back to user time using the
    /// same offset and colored by event type.
    /// </summary>
    private List<TimelineElement<object>> MakeTimelines(Car car, IEnumerable<CarEvent> motionEvents)
    {
        List<TimelineElement<object>> list = new List<TimelineElement<object>>();
        foreach (var e in motionEvents)
        {
            var ele = new TimelineElement<object>(car,
                new DateTimeRange(e.Range.DateFrom.ToUserTimeZone(ConfigurationManager.Offset),
                    e.Range.DateTo.ToUserTimeZone(ConfigurationManager.Offset)),
                GetColor(e.EventType));
            list.Add(ele);
        }

        return list;
    }
    /// <summary>
    /// The two NoGPS types share one color, and any other type falls through to Transparent.
    /// </summary>
    private Color GetColor(EventType eventType)
    {
        switch (eventType)
        {
            case EventType.Moving:
                return ColorConstants.Instance["MotionColor"];
            case EventType.Idle:
                return ColorConstants.Instance["IdleColor"];
            case EventType.Parking:
                return ColorConstants.Instance["ParkingColor"];
            case EventType.NoGPSIgnitionOff:
                return ColorConstants.Instance["NoGPSColor"];
            case EventType.NoGPSIgnitionOn:
                return ColorConstants.Instance["NoGPSColor"];
        }
        return Colors.Transparent;
    }

    /// <summary>
    /// This page does nothing on view state changes.
    /// </summary>
    protected override void StateChanged(StateOfView state)
    {
    }

    /// <summary>
    /// Stored through the base class Get and Set, like the two properties below.
    /// </summary>
    public ObservableRangeCollection<WorkChartViewObject> WorkChartList
    {
        get => Get<ObservableRangeCollection<WorkChartViewObject>>();
        set => Set(value);
    }
    public DateTime CurrentDate
    {
        get => Get<DateTime>();
        set => Set(value);
    }

    public DateTimeRange BorderRange
    {
        get => Get<DateTimeRange>();
        set => Set(value);
    }
    
    /// <summary>
    /// Requests the next page of 7 cars, and does nothing once _position has reached the total
    /// number of cars.
    /// </summary>
    public ICommand RemainingItemsThresholdReachedCommand =>
        MakeAsyncCommand(RemainingItemsThresholdReachedCommandMethod);
    public ICommand UpdateCommand =>
        MakeAsyncCommand(UpdateCommandMethod);
    public ICommand SetCarFilterCommand =>
        MakeAsyncCommand(SetCarFilterCommandMethod);
    public ICommand CarLicensePlateCommand =>
        MakeAsyncCommand<Car>(CarLicensePlateCommandMethod<Car>);
    /// <summary>
    /// Receives the newly chosen date, rebuilds the range and reloads the list.
    /// </summary>
    public ICommand CurrentDateChangeCommand => 
        MakeAsyncCommand<DateTime>(CurrentDateChangeCommandMethod<DateTime>);
    public ICommand DaySelectedCommand =>
        MakeAsyncCommand(DaySelectedCommandMethod);
}
