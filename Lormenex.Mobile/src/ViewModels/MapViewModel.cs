/*
 * Shows the current positions of the user's cars as clustered pins on a map and keeps them
 * refreshed. Loading initializes the repositories, downloads car states, fetches each filtered
 * car's current state concurrently and builds pins into the private _locations buffer. The bound
 * Locations collection is then replaced on the main thread. The refresh, filter and search
 * commands rerun that same pipeline, and search then narrows the result by plate or VIN. Clicking
 * a pin opens an info popup; if the popup returns a valid result, the page passes the selected car
 * to several detail view models and navigates to the tabbed car view.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Map;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Additional;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.PopupResult;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.Views;
using Lormenex.Mobile.Views.PopupViews;
using Microsoft.Maui.Graphics;
using Maui.GoogleMaps;
using Lormenex.Mobile.Additional.Helpers;

namespace Lormenex.Mobile.ViewModels
{
   public class MapViewModel : BasePageViewModel
   {
      private CarRepository _carRepository;
      private CarCurrentStateRepository _carCurrentStateRepository;
      private CarSensorRepository _carSensorRepository;
      private GroupsRepository _groupsRepository;
      private CarTypesRepository _carTypesRepository;

      public ObservableCollection<CurrentLocation> Locations { get => Get<ObservableCollection<CurrentLocation>>(default); set => Set(value); }
      public Bounds MapRegionField { get => Get<Bounds>(default); set => Set(value); }
      public MapType MapTypeField { get => Get<MapType>(default); set => Set(value); }
      public ICommand PinClickCommand => MakeAsyncCommand<CurrentLocation>(PinClickCommandMethod);
      public ICommand SetCarFilterCommand => MakeAsyncCommand(SetCarFilterCommandMethod);
      public ICommand UpdateCarStateCommand => MakeAsyncCommand(UpdateCarStateCommandMethod);
      public ICommand MapReadyCommand => MakeAsyncCommand(MapReadyCommandMethod);
      /// <summary>
      /// Working buffer that each load rebuilds. The bound Locations is replaced with a new
      /// collection built from it, rather than edited item by item.
      /// </summary>
      private List<CurrentLocation>? _locations;
      /// <summary>
      /// Fits the visible region around every pin in _locations when the map becomes ready. This
      /// uses the last loaded pins, not the search-filtered Locations. When there are no pins, the
      /// region is left unchanged.
      /// </summary>
      private async Task MapReadyCommandMethod()
      {
         InvokeInMainThread(() =>
         {
            if (_locations != null)
            {
               if (_locations.Count>0)
               {
                  MapRegionField = Bounds.FromPositions(_locations.Select(val=>val.Position));
               }
            }
         });
      }
      public ClusterOptions ClusterOptionField { get => Get<ClusterOptions>(default); set => Set(value); }
      public ICommand SearchCommand => MakeAsyncCommand<string>(SearchCommandMethod<string>);
      public ICommand MapTypeChangedCommand => MakeAsyncCommand<MapType>(MapTypeChangedCommandMethod<MapType>);
      public MapViewModel()
      {
         _carCurrentStateRepository = new CarCurrentStateRepository(false);
         _carRepository = new CarRepository();
         _carSensorRepository = new();
         _groupsRepository = new();
         _carTypesRepository = new();
         Locations = new();
         _locations = new();
         ClusterOptionField = new()
         {
            Algorithm = ClusterAlgorithm.GridBased,
            EnableBuckets = true,
         };

         // Each cluster-size threshold pairs by index with the color in the same position, so both
         // arrays must keep the same length (five here).
         ClusterOptionField.SetBuckets(new int[] { 10, 20, 50, 100, 500 }, new Color[] {
                                                                                            Color.FromArgb("#FFBF00"),
                                                                                            Color.FromArgb("#008CFF"),
                                                                                            Color.FromArgb("#FF0000"),
                                                                                            Color.FromArgb("#FF00F2"),
                                                                                            Color.FromArgb("#B700FF")});
      }
      public override Task OnPageAppearing()
      {
         // Restores the map type saved by MapTypeChangedCommandMethod each time the page appears.
         MapTypeField = RuntimeParametersManager.GetValue<MapType>("MapType");
         return base.OnPageAppearing();
      }
      protected override async Task LoadDataAsync()
      {
         await base.LoadDataAsync();
         // Repositories are initialized before downloading because pin building enumerates
         // _carRepository and indexes it by car id.
         _carSensorRepository.Init();
         _groupsRepository.Init();
         _carTypesRepository.Init();
         _carRepository.Init();
         await DownloadData(LoadCarPins, true, true);
      }
      /// <summary>
      /// Full refresh: bulk-download the states, rebuild _locations from the filtered cars, then
      /// publish a copy to the UI on the main thread.
      /// </summary>
      private async Task LoadCarPins(CancellationToken token)
      {
         await _carCurrentStateRepository.Download(token);
         await SetCarPointInMap(token);
         InvokeInMainThread(() =>
         {
            Locations = new(_locations!);
         });
      }
      private async Task SetCarPointInMap(CancellationToken token)
      {
         ConcurrentBag<CarCurrentState?> carCurrentStates = await GetObjectsCurrentState(token);
         CreateObjectsPositionMarkers(carCurrentStates);
      }
      private void CreateObjectsPositionMarkers(ConcurrentBag<CarCurrentState?> carCurrentStates)
      {
         // Cleared on every run, so pins of cars that are now filtered out or were loaded earlier
         // do not remain.
         _locations!.Clear();
         foreach (CarCurrentState? currentInfo in carCurrentStates.Where(val => val != null))
         {
            // States without both latitude and longitude produce no pin.
            if (currentInfo.Lat != null && currentInfo.Lon != null)
            {
               // A car counts as lost only when the seconds since its last connection exceed the
               // configured limit. With 400 s against a limit of 300, 400 - 300 > 0 gives lost;
               // exactly 300 is not lost, and a missing time is never lost. A missing direction is
               // passed on as 0.
               bool isLost = currentInfo.TimeFromLastConnection.HasValue ? currentInfo.TimeFromLastConnection.Value.TotalSeconds - ConfigurationManager.CarLostConnetionTime > 0 : false;
               CurrentLocation point = new CurrentLocation()
               {
                  Icon = PintypeHelper.GetPinImageType(isLost, _carRepository[currentInfo.CarId].LicensePlate, currentInfo.IsVelocity, currentInfo.Direction == null ? 0 : currentInfo.Direction.Value),
                  Name = _carRepository[currentInfo.CarId].LicensePlate,
                  Position = new Position(currentInfo.Lat.Value, currentInfo.Lon.Value),
                  Anchor = new Point(0.5, 1),
                  ObjectLocationId = currentInfo.CarId,
               };
               _locations.Add(point);
            }
         }
      }
      /// <summary>
      /// Builds one delegate per car that passes CarFilterManager and runs them through
      /// BackgroundWorker.Work. Results come back in a ConcurrentBag, so their order does not
      /// follow the car order. Entries may be null; CreateObjectsPositionMarkers skips those.
      /// </summary>
      private async Task<ConcurrentBag<CarCurrentState?>> GetObjectsCurrentState(CancellationToken cts)
      {
         List<Func<CancellationToken, Task<CarCurrentState?>>> funcList = new List<Func<CancellationToken, Task<CarCurrentState?>>>();
         foreach (var car in _carRepository.Where(val => CarFilterManager.GetState(val)))
         {
            // The lambda parameter named CancellationToken shadows the view model property. Each
            // call uses the token supplied by the worker.
            funcList.Add(async CancellationToken => { return await _carCurrentStateRepository.GetCarCurrentState(car.Id, CancellationToken); });
         }
         BackgroundWorker backgroundWorker = new BackgroundWorker();
         ConcurrentBag<CarCurrentState?>? carAggregatedDataRecords = await backgroundWorker.Work(funcList, 256, cts);
         return carAggregatedDataRecords;
      }
      public async Task PinClickCommandMethod(CurrentLocation selectedPin)
      {
         if (selectedPin != null)
         {
            // Fetches the clicked car's state again instead of using pin data. If no state is
            // returned, no popup opens.
            CarCurrentState? result = await _carCurrentStateRepository.GetCarCurrentState(selectedPin.ObjectLocationId, CancellationToken);
            if (result == null)
               return;

            var parameters = new Dictionary<string, object>()
            {
               ["Car"] = _carRepository[result.CarId],
               ["CarCurrentInfoMapOverlay"] = new CarCurrentInfoMapOverlay(result.CarId, result.Coordinates, result.Velocity, result.IsIgnitionOn, result.LattestConnectionTime, result),
               ["CarSensorRepository"] = _carSensorRepository,

            };
            var popupResult = await this.OpenPopup<StandartMapPinCarInfoView, DialogResult<StandartMapPinCarInfoDialogResult>>(parameters);
            // The same parameter dictionary is registered under each of the six detail view model
            // names before navigating. It carries the car chosen in the popup and its favourite
            // flag, so every tab starts from that car.
            if (popupResult.IsValid)
            {
               var parameter = new Dictionary<string, object>() { ["Car"] = popupResult.Value.SelectedCar, ["favourite"] = FavouriteCarManager.Instance[popupResult.Value.SelectedCar.Id] };
               ParametersService.Set(new ParametersInfo(nameof(SelectedCarTabbedViewModel), parameter));
               ParametersService.Set(new ParametersInfo(nameof(SelectedCarInfoTabViewModel), parameter));
               ParametersService.Set(new ParametersInfo(nameof(SelectedCarTrackTabViewModel), parameter));
               ParametersService.Set(new ParametersInfo(nameof(SelectedCarDashboardsTabViewModel), parameter));
               ParametersService.Set(new ParametersInfo(nameof(SelectedCarTimelineViewModel), parameter));
               ParametersService.Set(new ParametersInfo(nameof(SelectedCarEventHistoryViewModel), parameter));
               await this.NavigateTo<SelectedCarTabbedView>(parameters : parameter, closeOpen: true);
            }
         }
      }
      private async Task SetCarFilterCommandMethod()
      {
         // After the filter popup closes, pins are rebuilt for the newly filtered cars. The bulk
         // Download step that LoadCarPins performs first is not repeated.
         await this.OpenPopup<CarFilterView>(new Dictionary<string, object>() { ["GroupsRepository"] = _groupsRepository });
         await SetCarPointInMap(CancellationToken);
         InvokeInMainThread(() =>
         {
            Locations = new(_locations!);
         });
      }
      private async Task UpdateCarStateCommandMethod()
      {
         await DownloadData(LoadCarPins, true, true);
      }
      private async Task SearchCommandMethod<T>(string value)
      {
         await DownloadData(LoadCarPins, true, true);
         // Search runs a full reload first, then matches _locations against the pattern %value% by
         // license plate and, separately, by VIN.
         var searchedCarsRegNumber = _locations!.Like(b => _carRepository[b.ObjectLocationId].LicensePlate, $"%{value}%").Select(val => val);
         var searchedCarsVin = _locations!.Like(d => _carRepository[d.ObjectLocationId].VIN, $"%{value}%").Select(val => val);
         // The UI swap goes through DownloadData with a task that is already complete, so it runs
         // as another load step after the matching. Union removes duplicates, so a car that
         // matches both plate and VIN appears once.
         await DownloadData(CancellationToken =>
         {
            InvokeInMainThread(() =>
            {
               Locations.Clear();
               Locations = new(searchedCarsRegNumber.Union(searchedCarsVin).Distinct());
            });
            return Task.FromResult(0);
         }, true, true);
      }
      private Task MapTypeChangedCommandMethod<T>(MapType value)
      {
         // Map type changes reported while the page is not appeared are not stored.
         if (IsAppeared)
            RuntimeParametersManager.SetValue("MapType", value);
         return Task.FromResult(0);
      }
      protected override void StateChanged(MAUIVM.Core.BaseObjects.Enums.StateOfView state)
      {
      }
   }
}
