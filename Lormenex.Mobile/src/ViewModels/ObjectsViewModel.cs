/*
 * Shows a paged, filterable and sortable list of vehicles, each with its latest reported state and
 * a reverse-geocoded address. Loading initializes the repositories in a fixed order and caches
 * each car's current state by car id. It then builds a filtered, ordered car sequence, and pages
 * of view objects are appended from that sequence on demand. The search, sort, status-filter and
 * group-filter commands rebuild or re-page that sequence after clearing the list. Background tasks
 * registered through the base class refresh addresses and current state, and Dispose unregisters
 * them and detaches the resume handler.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.ViewObjects;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.Views;
using Lormenex.Mobile.Views.PopupViews;
using SyroNex.VirtualizeListView;

namespace Lormenex.Mobile.ViewModels;

public class ObjectsViewModel : BasePageViewModel
{
    /// <summary>
    /// Page size for AddCarViews: each call appends at most this many view objects.
    /// </summary>
    private const int CARS_PER_PAGE = 20;

    private CarRepository _carRepository;

    /// <summary>
    /// Ids returned by RegisterBackgroundTask; Dispose unregisters each one.
    /// </summary>
    private List<Guid> _bgTasks;

    private CarCurrentStateRepository _carCurrentStateRepository;
    /// <summary>
    /// Latest state per car id, read by filtering, counting, view creation and geocoding. It is a
    /// concurrent dictionary because UpdateCurrentState writes to it from Task.Run while other
    /// methods read it.
    /// </summary>
    private ConcurrentDictionary<int, CarCurrentState> _carsCurrentState;

    private CarSensorRepository _carSensorRepository;

    private GeocodingRepository _geocodingRepository;

    private GroupsRepository _groupsRepository;

    private CarTypesRepository _carTypesRepository;

    public ObservableRangeCollection<CarViewObject> ObjectList
    {
        get => Get<ObservableRangeCollection<CarViewObject>>();
        set => Set(value);
    }

    /// <summary>
    /// Result of CreateFiltredCarsData, which ends in a deferred OrderBy query, so the ordering
    /// runs again each time AddCarViews enumerates it.
    /// </summary>
    IEnumerable<Car>? _filtredCars;

    public CarViewObject SelectedObject
    {
        get => Get<CarViewObject>();
        set => Set(value);
    }

    public Dictionary<CarCurrentStateFiltrationType, int> CarCurrentStateFiltrationTypeCount
    {
        get => Get<Dictionary<CarCurrentStateFiltrationType, int>>();
        set => Set(value);
    }

    public List<CarCurrentStateFiltrationType> CarCurrentStateFiltrationTypes
    {
        get => Get<List<CarCurrentStateFiltrationType>>();
        set => Set(value);
    }


    public string SortImageField
    {
        get => Get<string>();
        set => Set(value);
    }

    public string Title
    {
        get => Get<string>();
        set => Set(value);
    }

    public string NoDataTextField
    {
        get => Get<string>();
        set => Set(value);
    }

    public bool IsRefreshingField
    {
        get => Get(false);
        set => Set(value);
    }

    /// <summary>
    /// Number of views already shown, used by AddCarViews as the skip offset: with 40 shown, the
    /// next page is items 41 to 60.
    /// </summary>
    private int CarViewsCount => ObjectList?.Count() ?? 0;


    public ICommand SelectionChangedCommand => MakeAsyncCommand<CarViewObject>(SelectionChangedCommandMethod<CarViewObject>);
    public ICommand SortCommand => MakeAsyncCommand(SortCommandMethod);
    public ICommand SearchCommand => MakeAsyncCommand<string>(SearchCommandMethod<string>);

    public ICommand ThressholdCommand => MakeAsyncCommand(ThressholdCommandMethod);

    public ICommand
        ChangeCurrentStateFilterCommand =>
        MakeAsyncCommand<List<CarCurrentStateFiltrationType>>(ChangeCurrentStateFilterCommandMethod<List<CarCurrentStateFiltrationType>>);

    public ICommand SetCarFilterCommand => MakeAsyncCommand(SetCarFilterCommandMethod);

    public ICommand RefreshCommand => MakeAsyncCommand(RefreshCommandMethod);

    #region Parameters

    private bool _loaded = false;

    private string _filterString = String.Empty;
    private bool _ascOrder = true;

    #endregion

    public ObjectsViewModel()
    {
        _carRepository = new CarRepository();
        _carSensorRepository = new CarSensorRepository();
        _geocodingRepository =
            new GeocodingRepository(ConfigurationManager.MaxThreadCount, ConfigurationManager.MaxGeocodingPointPerTime);

        _carCurrentStateRepository = new CarCurrentStateRepository(true);

        _groupsRepository = new GroupsRepository();
        _carTypesRepository = new CarTypesRepository();

        ObjectList = new ObservableRangeCollection<CarViewObject>();
        // Concurrency level of twice the processor count, with an initial capacity of 101.
        _carsCurrentState = new(Environment.ProcessorCount * 2, 101);

        _bgTasks = new List<Guid>();

        _filtredCars = new List<Car>();

        // The "{count}" placeholder shows "(0)" until LoadData puts in the repository total.
        Title = AppResources.objects_page_header.Replace("{count}", "(0)");
        CoreEventManager.ResumeEvent += CoreEventManagerResumeEvent;
    }

    protected override async Task LoadDataAsync()
    {
        // Going offline only sets State; loading still continues below.
        if (!IsConnected)
        {
            State = MAUIVM.Core.BaseObjects.Enums.StateOfView.Offline;
        }

        NoDataTextField = Captions["data_loading"];

        _bgTasks.Add(RegisterBackgroundTask(45, UpdateGeocoding));

        // After LoadData finishes, one geocoding pass runs at once so addresses appear without
        // waiting for the background task.
        await DownloadData(LoadData, true, true);

        await UpdateGeocoding();
    }

    /// <summary>
    /// The order matters: sensors are attached before states are cached, and states are cached
    /// before filtering, because CarStatusFilter and the status counts read _carsCurrentState.
    /// Groups are initialized before IncludeGroups. _loaded is set first so that later page
    /// appearances refresh the data.
    /// </summary>
    private Task LoadData(CancellationToken token)
    {
        _loaded = true;

        _carSensorRepository.Init();
        // ToDictionary keys sensors by Id and throws if two sensors share an id.
        _carCurrentStateRepository.IncludeCarSensors(_carSensorRepository.ToDictionary(k => k.Id, v => v));

        InitializeObjectCurrentState();

        _groupsRepository.Init();

        _carTypesRepository.Init();


        _carRepository.Init();
        _carRepository.IncludeGroups(_groupsRepository);

        _filtredCars = CreateFiltredCarsData();

        CarCurrentStateFiltrationTypeCount =
            CreateCurrentStateStatusFilter(_filtredCars, CancellationToken);

        InitializeSortImage();

        AddCarViews();

        _bgTasks.Add(RegisterBackgroundTask(45, UpdateGeocoding));
        _bgTasks.Add(RegisterBackgroundTask(30, UpdateCurrentState));
        // The title counts every car in the repository, not only the filtered ones.
        Title = AppResources.objects_page_header.Replace("{count}", $"({_carRepository.Count()})").Trim();

        return Task.CompletedTask;
    }

    /// <summary>
    /// Keeps cars allowed by CarFilterManager, then applies the text search and the status filter,
    /// then orders by license plate in the direction given by _ascOrder.
    /// </summary>
    private IEnumerable<Car> CreateFiltredCarsData()
    {
        var cars = _carRepository.Where(val => CarFilterManager.GetState(val));
        cars = cars.Find(SearchPredicate).Find(CarStatusFilter);

        if (_ascOrder)
        {
            cars = cars.OrderBy(car => car.LicensePlate);
        }
        else
        {
            cars = cars.OrderByDescending(car => car.LicensePlate);
        }

        return cars;
    }

    private IEnumerable<CarViewObject> CreateCarViewObjects(IEnumerable<Car> cars)
    {
        return cars.Select(val =>
        {
            var cs = GerCurrentState(val.Id);
            return CreateCarViewObject(val, cs);
        });
    }

    /// <summary>
    /// An empty or whitespace filter matches every car. Otherwise the filter is wrapped in %
    /// wildcards for Like, matching the plate or the VIN anywhere, so "12" matches a plate "AB123".
    /// </summary>
    private bool SearchPredicate(Car car)
    {
        var state = true;
        if (!string.IsNullOrWhiteSpace(_filterString))
        {
            state = (car.LicensePlate.Like($"%{_filterString}%") ||
                     car.VIN.Like($"%{_filterString}%"));
        }

        return state;
    }


    /// <summary>
    /// None holds the total number of cars in the sequence. Every other key counts the cars whose
    /// state maps to it. A car that maps to two types raises both counts, so the other keys can sum
    /// to more than the total. A filtration type outside these seven keys would make
    /// result[filter]++ throw KeyNotFoundException.
    /// </summary>
    private Dictionary<CarCurrentStateFiltrationType, int> CreateCurrentStateStatusFilter(IEnumerable<Car> cars,
        CancellationToken cts)
    {
        Dictionary<CarCurrentStateFiltrationType, int> result = new Dictionary<CarCurrentStateFiltrationType, int>
        {
            { CarCurrentStateFiltrationType.None, 0 },
            { CarCurrentStateFiltrationType.NoData, 0 },
            { CarCurrentStateFiltrationType.Online, 0 },
            { CarCurrentStateFiltrationType.Offline, 0 },
            { CarCurrentStateFiltrationType.NoCoordinates, 0 },
            { CarCurrentStateFiltrationType.Moving, 0 },
            { CarCurrentStateFiltrationType.Parking, 0 }
        };
        result[CarCurrentStateFiltrationType.None] = cars.Count();
        foreach (var car in cars)
        {
            var cs = GerCurrentState(car.Id);
            var filters = CarFilterManager.GetFiltrationTypeByCurrentState(cs);
            foreach (var filter in filters)
            {
                result[filter]++;
            }
        }

        return result;
    }

    private Task ThressholdCommandMethod()
    {
        AddCarViews();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Evaluates the next page into a list to detect an empty page, which sets the "no_data"
    /// caption. That includes the case where earlier pages were already shown. The AddRange runs on
    /// the main thread because ObjectList is a bound collection.
    /// </summary>
    private void AddCarViews()
    {
        IEnumerable<CarViewObject> carViewObjects = CreateCarViewObjects(
            _filtredCars.Skip(CarViewsCount).Take(CARS_PER_PAGE));

        List<CarViewObject> list = carViewObjects.ToList();
        if (list.Count() == 0)
        {
            NoDataTextField = Captions["no_data"];
        }

        InvokeInMainThread(() =>
        {
            ObjectList.AddRange(carViewObjects);
            OnPropertyChanged(nameof(ObjectList));
        });
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, a car passes when the selection is null or is
    /// exactly [None]. Otherwise a non-empty selection passes cars having any selected type, and an
    /// empty non-null list passes no car.
    /// </summary>
    private bool CarStatusFilter(Car car)
    {
        var cs = GerCurrentState(car.Id);
        var filtrations = CarFilterManager.GetFiltrationTypeByCurrentState(cs);
        var result = false;
        if (CarCurrentStateFiltrationTypes != null && CarCurrentStateFiltrationTypes.Count == 1 &&
            CarCurrentStateFiltrationTypes.FirstOrDefault() == CarCurrentStateFiltrationType.None ||
            CarCurrentStateFiltrationTypes == null)
        {
            result = true;
        }
        else if (CarCurrentStateFiltrationTypes != null && CarCurrentStateFiltrationTypes.Count > 0)
        {
            result = filtrations.Any(val => CarCurrentStateFiltrationTypes.Contains(val));
        }

        return result;
    }

    /// <summary>
    /// Flips the direction, swaps the icon, rebuilds the sequence and shows its first page. The
    /// counts are not recomputed, because ordering does not change which cars are included.
    /// </summary>
    private Task SortCommandMethod()
    {
        _ascOrder = !_ascOrder;
        InitializeSortImage();
        ObjectList.Clear();

        _filtredCars = CreateFiltredCarsData();

        AddCarViews();

        return Task.CompletedTask;
    }

    private void InitializeSortImage()
    {
        if (_ascOrder)
        {
            SortImageField = ImageConstants.ORDER_ASC;
        }
        else
        {
            SortImageField = ImageConstants.ORDER_DESC;
        }
    }

    #region Элементы

    public async Task UpdateGeocoding()
    {
        await UpdateGeocoding(CancellationToken);
    }

    private async Task RefreshCommandMethod()
    {
        IsRefreshingField = true;
        await UpdateGeocoding(CancellationToken);
        IsRefreshingField = false;
    }

    /// <summary>
    /// Geocodes coordinates from every cached state, not only the listed cars, then updates only
    /// listed views that have a cached state. A car without coordinates or without a geocoding
    /// result gets no_address. The elapsed time is measured against DateTime.UtcNow, so
    /// LattestConnectionTime is treated as UTC.
    /// </summary>
    public async Task UpdateGeocoding(CancellationToken token)
    {
        var geocoding = await Geocoding(_carsCurrentState.Values.ToList(), token);

        foreach (var obj in ObjectList)
        {
            var cs = _carsCurrentState.ContainsKey(obj.Car.Id) ? _carsCurrentState[obj.Car.Id] : null;
            if (cs == null)
            {
                continue;
            }

            var addr = AppResources.no_address;
            if (cs.Coordinates != null && geocoding.ContainsKey(cs.Coordinates.Value))
            {
                addr = geocoding[cs.Coordinates.Value];
            }

            var lattestConnectionTime = !cs.LattestConnectionTime.HasValue
                ? (TimeSpan?)null
                : DateTime.UtcNow - cs.LattestConnectionTime.Value;

            // Each view update is marshalled to the main thread separately.
            InvokeInMainThread(() => { obj.SetCurrentState(lattestConnectionTime, cs.Mileage, cs.Velocity, addr, cs.EventType); });
        }
    }

    private async Task<Dictionary<GpsCoordinates, string>> Geocoding(
        List<CarCurrentState> carCurrentStates, CancellationToken token)
    {
        // States with a null Lon are skipped. A state with Lon but a null Lat would throw on the
        // (double) cast.
        return await _geocodingRepository.GetLocations(carCurrentStates.Where(val => val.Lon != null).Select(val =>
            new GpsCoordinates((double)val.Lon, (double)val.Lat, null)).ToList(), token);
    }

    /// <summary>
    /// A new search text changes which cars are included, so the sequence and the status counts are
    /// rebuilt before re-paging.
    /// </summary>
    private Task SearchCommandMethod<T>(string parameter)
    {
        _filterString = parameter;
        _filtredCars = CreateFiltredCarsData();

        CarCurrentStateFiltrationTypeCount =
            CreateCurrentStateStatusFilter(_filtredCars, CancellationToken);

        ObjectList.Clear();
        AddCarViews();

        return Task.CompletedTask;
    }

    /// <summary>
    /// Refreshes the state cache on every appearance. Once data has loaded, it also raises a list
    /// change and refreshes addresses through DownloadData. Favourite flags are synced in every
    /// case.
    /// </summary>
    public override async Task OnPageAppearing()
    {
        InitializeObjectCurrentState();
        if (_loaded)
        {
            OnPropertyChanged(nameof(ObjectList));
            await DownloadData(UpdateGeocoding, false, true);
        }

        UpdateFavourite();
    }

    /// <summary>
    /// Assigns IsFavourite only when it differs from FavouriteCarManager, so unchanged items get no
    /// setter call.
    /// </summary>
    private void UpdateFavourite()
    {
        foreach (var car in ObjectList)
        {
            var isFavourite = FavouriteCarManager.Instance[car.Car.Id];
            if (car.IsFavourite != isFavourite)
            {
                car.IsFavourite = isFavourite;
            }
        }
    }

    private async void CoreEventManagerResumeEvent(object? sender, EventArgs e)
    {
    }

    #endregion

    /// <summary>
    /// Runs on the thread pool and only refreshes the state cache. Listed views pick up the new
    /// state on the next UpdateGeocoding pass.
    /// </summary>
    private async Task UpdateCurrentState()
    {
        await Task.Run(() =>
        {
            _carCurrentStateRepository.IncludeCarSensors(_carSensorRepository.ToDictionary(k => k.Id, v => v));
            InitializeObjectCurrentState();
        });
    }

    /// <summary>
    /// The update delegate returns the repository entry, so the last entry per car id wins. Cached
    /// ids no longer in the repository are kept.
    /// </summary>
    private void InitializeObjectCurrentState()
    {
        foreach (var cs in _carCurrentStateRepository)
        {
            _carsCurrentState.AddOrUpdate(cs.CarId, cs, (k, v) => { return cs; });
        }
    }


    /// <summary>
    /// The same parameter dictionary is stored under the type name of the tabbed page's view model
    /// and of each tab's view model before navigating. The selection is cleared only after a valid
    /// navigation.
    /// </summary>
    public async Task SelectionChangedCommandMethod<T>(CarViewObject selectedObject)
    {
        if (selectedObject != null)
        {
            Dictionary<string, object?>? parameters = null;

            parameters = new Dictionary<string, object?>
            {
                { "Car", selectedObject.Car },
                { "favourite", FavouriteCarManager.Instance[selectedObject.Car.Id] },
            };

            ParametersService.Set(new ParametersInfo(typeof(SelectedCarTabbedViewModel).Name, parameters ?? new()));
            ParametersService.Set(new ParametersInfo(typeof(SelectedCarInfoTabViewModel).Name, parameters ?? new()));

            ParametersService.Set(new ParametersInfo(typeof(SelectedCarTrackTabViewModel).Name, parameters ?? new()));

            ParametersService.Set(new ParametersInfo(typeof(SelectedCarDashboardsTabViewModel).Name, parameters ?? new()));

            ParametersService.Set(new ParametersInfo(typeof(SelectedCarTimelineViewModel).Name, parameters ?? new()));

            ParametersService.Set(new ParametersInfo(typeof(SelectedCarEventHistoryViewModel).Name, parameters ?? new()));

            NavigationResult navResult = await NavigateTo<SelectedCarTabbedView>(parameters: parameters);
            if (navResult.IsValid)
            {
                SelectedObject = null;
            }
        }
    }

    /// <summary>
    /// Returns null when no state has been cached for the car.
    /// </summary>
    private CarCurrentState? GerCurrentState(int carId)
    {
        CarCurrentState? cs = null;
        if (_carsCurrentState.ContainsKey(carId))
        {
            return _carsCurrentState[carId];
        }

        return cs;
    }


    /// <summary>
    /// The icon and horizontal offset come from the car type. State is applied only when a last
    /// connection time exists, with the no_address placeholder until geocoding fills it in.
    /// </summary>
    public CarViewObject CreateCarViewObject(Car car, CarCurrentState? currentState)
    {
        var marginX = CarIconsXTranslateConstants.GetInstance().GetXTranslate(car.TypeId);

        CarViewObject result = new CarViewObject(car, CarIconRepository.GetCarIcon(car.TypeId), marginX,
            FavouriteCarManager.Instance[car.Id]);
        if (currentState is { LattestConnectionTime: not null })
        {
            var lattestConnectionTime__string = (DateTime.UtcNow - currentState.LattestConnectionTime.Value)
                .ToDurationStringWithDays();

            result.SetCurrentState(DateTime.UtcNow - currentState.LattestConnectionTime.Value, currentState.Mileage,
                currentState.Velocity, AppResources.no_address, currentState.EventType);
        }

        return result;
    }

    /// <summary>
    /// The parameter is not read. The existing sequence is cleared and re-paged, and the status
    /// counts are not recomputed.
    /// </summary>
    private Task ChangeCurrentStateFilterCommandMethod<T>(List<CarCurrentStateFiltrationType>? parameter)
    {
        ObjectList.Clear();
        AddCarViews();

        return Task.CompletedTask;
    }

    /// <summary>
    /// Passes the groups repository to the popup and, after it closes, rebuilds with the current
    /// CarFilterManager state and recounts.
    /// </summary>
    private async Task SetCarFilterCommandMethod()
    {
        await DialogTraits.OpenPopup<CarFilterView>(this,
            new() { { nameof(GroupsRepository), _groupsRepository } });
        _filtredCars = CreateFiltredCarsData();
        CarCurrentStateFiltrationTypeCount =
            CreateCurrentStateStatusFilter(_filtredCars, CancellationToken);
        ObjectList.Clear();
        AddCarViews();
    }

    /// <summary>
    /// Unregisters each background task and detaches the resume handler before the base class
    /// disposes.
    /// </summary>
    public override void Dispose()
    {
        _bgTasks.ForEach(val => UnregistredBackgroundTask(val));
        CoreEventManager.ResumeEvent -= CoreEventManagerResumeEvent;
        base.Dispose();
    }

    protected override void StateChanged(MAUIVM.Core.BaseObjects.Enums.StateOfView state)
    {
    }
}
