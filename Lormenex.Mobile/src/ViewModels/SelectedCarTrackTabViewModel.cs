/*
 * Shows a selected car's track history on a map for a chosen period. On load it reads the car from
 * the navigation parameters, sets the range to the current day in the user's time zone with a
 * one-year navigation limit, and caches the car's current state. A period change clears the map,
 * loads track records, indexes them by position, then draws start, end and stop pins plus a track
 * line. If fewer than two positions come back, it draws a single current-state pin or shows a
 * toast. Pin taps look up the same position index to open a popup with the matching record.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using CommunityToolkit.Mvvm.Input;
using Maui.GoogleMaps;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.Views.PopupViews;
using Lormenex.Mobile.Views.PopupViews.Calendar;
using Lormenex.Mobile.Core.Map;
using Lormenex.Mobile.Additional.Extentions;
using System.Threading;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Additional.Helpers.Extentions;

namespace Lormenex.Mobile.ViewModels
{
    public class SelectedCarTrackTabViewModel : BasePageViewModel
    {
        Car _car;
        CarCurrentState _currentState;       

        CarTrackHistoryRepository _carTrackHistoryRepository;
        CarCurrentStateRepository _carCurrentStateRepository;

        /// <summary>
        /// Maps each distinct coordinate to the first record seen there. It is filled in RecordDate
        /// order, and its Keys list is later read back as the ordered track and pin sequence. Pin
        /// clicks use it to find the record behind a pin.
        /// </summary>
        Dictionary<Position, CarTrackRecord> _trackRecordByPosition;

        /// <summary>
        /// Same start as NavigationBorderField but ends one minute earlier (at 23:59:59), because
        /// it is passed to the calendar popup rather than to the bound range container.
        /// </summary>
        DateTimeRange _navigationBorder;

        public ObservableCollection<CurrentLocation> Locations { get => Get<ObservableCollection<CurrentLocation>>();  set => Set(value); }

        public ObservableCollection<LormenexTrackPoint> CarTrackField { get => Get<ObservableCollection<LormenexTrackPoint>>();  set => Set(value); }

        public MapType MapTypeField { get => Get<MapType>();  set => Set(value); }

        public MapSpan MapRegionField { get => Get<MapSpan>();  set => Set(value); }

        public DateTimeRangeContainer CurrentRangeField { get => Get<DateTimeRangeContainer>();  set => Set(value); }

        public DateTimeRangeContainer NavigationBorderField { get => Get<DateTimeRangeContainer>();  set => Set(value); }

        #region Commands

        /// <summary>
        /// Each get builds a new command through MakeAsyncCommand. The type argument only fixes the
        /// parameter type the map control passes in.
        /// </summary>
        public ICommand DirectionPinClickCommand => MakeAsyncCommand<LormenexTrackPoint>(DirectionPinClickCommandMethod<LormenexTrackPoint>);
        public ICommand PinClickCommand => MakeAsyncCommand<CurrentLocation>(PinClickCommandMethod<CurrentLocation>);

        public ICommand PickDateCommand => MakeAsyncCommand(PickDateCommandMethod);        
        public ICommand MapTypeChangedCommand => MakeAsyncCommand<MapType>(MapTypeChangedCommandMethod<MapType>);
        public ICommand PeriodChangedCommand => MakeAsyncCommand<DateTimeRangeContainer>(PeriodChangedCommandMethod<DateTimeRangeContainer>);

        #endregion

        public SelectedCarTrackTabViewModel()
        {            
            Locations                 = new ObservableCollection<CurrentLocation>();            
            CarTrackField         = new ObservableCollection<LormenexTrackPoint>();

            _trackRecordByPosition = new Dictionary<Position, CarTrackRecord>();    
            
            // Built here because it needs no car; the track history repository is created in
            // LoadDataAsync once the car id is known.
            _carCurrentStateRepository = new CarCurrentStateRepository(false);
        }

        public override Task OnPageAppearing()
        {
            // Restores the last map type on every appearance; MapTypeChangedCommandMethod is what
            // stores it.
            MapTypeField = RuntimeParametersManager.GetValue<MapType>("MapType");

            return base.OnPageAppearing();
        }

        public override void OnSetNavigationParams()
        {
            // Must run before LoadDataAsync, which dereferences _car.Id.
            _car = GetParameter<Car>("Car");

            base.OnSetNavigationParams();
        }

        protected async override Task LoadDataAsync()
        {
            await base.LoadDataAsync();

            _carTrackHistoryRepository = new CarTrackHistoryRepository(_car.Id);

            // For user-local day D, to is D 23:59:59 and from is D 00:00:00. The containers add a
            // minute, so they end at 00:00:59 on D+1.
            var to   = DateTime.UtcNow.ToUserTimeZone(ConfigurationManager.Offset).Date.AddDays(1).AddSeconds(-1);
            var from = DateTime.UtcNow.ToUserTimeZone(ConfigurationManager.Offset).Date;

            CurrentRangeField     = new DateTimeRangeContainer(from, to.AddMinutes(1));
               // The navigation limit goes back one year from the start of today, e.g. from D
               // minus one year 00:00:00 to D 23:59:59.
               _navigationBorder = new DateTimeRange(from.AddYears(-1), to);
               NavigationBorderField = new DateTimeRangeContainer(from.AddYears(-1), to.AddMinutes(1));                        

              // Fetched once per load; UpdateTrackOnMap reuses this cached state as its fallback
              // and does not refresh it.
              _currentState = await _carCurrentStateRepository.GetCarCurrentState(_car.Id, CancellationToken);
        }

        /// <summary>
        /// Rebuilds all map objects for one range, passing the given cancellation token through to
        /// the repository query.
        /// </summary>
        async Task UpdateTrackOnMap(DateTimeRange dateTimeRange, CancellationToken arg)
        {
            ClearMapObjects();

            var eventTypes = new List<EventType>()
            {
                EventType.Parking,
            };            
           
            // Requested with the Parking event type. Records are sorted by date before indexing so
            // the track and start/end pins follow time order.
            var trackRecords = await _carTrackHistoryRepository.GetTrack(dateTimeRange, eventTypes, arg);

            //Add to dict for get track record by position to pin
            trackRecords.OrderBy(val => val.RecordDate).ToList().ForEach(val =>
            {
                // Records sharing an exact Lat/Lon with an earlier one are dropped, so a car
                // standing still adds one point, not many.
                AddTrackRecordToPosition(new Position(val.Lat, val.Lon), val);
            });

            var positions = _trackRecordByPosition.Keys.ToList();

            // A track needs at least two distinct positions. With zero or one, the code falls back
            // to the car's current position.
            if (positions.Count > 1)
            {   
                //Print pins
                PrintStatusPinsToMap(positions);

                //Print track
                PrintTrackToMap(positions);
            }
            else
            {
                // The current-state pin is only drawn if the car has coordinates and last
                // connected before the range end. Otherwise the user gets a "no history data"
                // toast.
                if (_currentState != null && _currentState.Coordinates.HasValue && _currentState.LattestConnectionTime.HasValue && _currentState.LattestConnectionTime.Value < dateTimeRange.DateTo)
                {
                    PrintCurrentState(_currentState);
                }
                else
                {
                    DialogTraits.ShowToast(this, LocalizedStrings["no_history_data"]);
                }
            }
        }

        void PrintCurrentState(CarCurrentState currentState)
        {
            // True when the seconds since the last connection exceed CarLostConnetionTime. For
            // example, 600 s against a limit of 300 gives true; a missing time gives false.
            var isLostLink = _currentState.TimeFromLastConnection.HasValue ? _currentState.TimeFromLastConnection.Value.TotalSeconds - ConfigurationManager.CarLostConnetionTime > 0 : false;

            // Anchored at its right edge, like the route end pin. The icon depends on link loss,
            // plate, motion and heading, with a missing direction treated as 0.
            var endPin = new CurrentLocation
            {
                Position  = new Position(currentState.Lat!.Value, currentState.Lon!.Value),
                Anchor    = new Microsoft.Maui.Graphics.Point(1.0, 0.5),
                Name      = string.Empty,
                Icon      = PintypeHelper.GetPinImageType(isLostLink, _car.LicensePlate, _currentState.IsVelocity, _currentState.Direction == null ? 0 : _currentState.Direction.Value)
            };

            // Added to the existing collection rather than replacing it; ClearMapObjects has
            // already emptied it.
            InvokeInMainThread(() =>
            {
                Locations.Add(endPin);
            });
        }

        /// <summary>
        /// ObjectLocationId tags pins as 0 start, 1 end, 2 stop. PinClickCommandMethod reads these
        /// ids. Pins are built off-thread and published as a single new collection.
        /// </summary>
        private void PrintStatusPinsToMap(List<Position> positions)
        {
            //Get first and last coord and print start and end pin on map
            var tmpLocations = new List<CurrentLocation>();

            var startPin = new CurrentLocation
            {
                Position  = positions.FirstOrDefault(),
                Name      = string.Empty,
                Anchor    = new Microsoft.Maui.Graphics.Point(0, 0.5),
                Icon      = PintypeHelper.RouteFrom,
                ObjectLocationId = 0
            };

            var endPin = new CurrentLocation
            {
                Position  = positions.LastOrDefault(),                
                Name      = string.Empty,
                Anchor    = new Microsoft.Maui.Graphics.Point(1.0, 0.5),
                Icon      = PintypeHelper.RouteTo,
                ObjectLocationId = 1
            };
              
            tmpLocations.Add(startPin);
            tmpLocations.Add(endPin);

            //Parking pins
            foreach (var position in positions)
            {
                // Positions come from the dictionary's own keys, so this lookup always finds a
                // record.
                var record = _trackRecordByPosition[position];

                if (record.RecordType == CarTrackRecordType.Stop)
                {
                    var stopPin = new CurrentLocation
                    {
                        Position = position,
                        Anchor   = new Microsoft.Maui.Graphics.Point(0, 0.5),
                        Icon     = PintypeHelper.Parking,
                        Name     = string.Empty,
                        ObjectLocationId = 2
                    };

                    tmpLocations.Add(stopPin);
                }
            }
            
            InvokeInMainThread(() =>
            {
                Locations = tmpLocations.ToObservableCollection();
            });
        }

        /// <summary>
        /// The index is cleared at once on the calling thread, while bound collections are reset on
        /// the main thread. A pin tapped in between finds no record and does nothing.
        /// </summary>
        private void ClearMapObjects()
        {
            _trackRecordByPosition.Clear();

            InvokeInMainThread(() =>
            {
                Locations.Clear();
                CarTrackField = new ObservableCollection<LormenexTrackPoint>();
            });
        }

        private void PrintTrackToMap(List<Position> positions)
        {
            var tmp = new List<LormenexTrackPoint>();
            // Points keep the key order, i.e. time order. A record with no Degrees gets heading 0.
            positions.ForEach(position =>
            {
                var record = _trackRecordByPosition[position];
                tmp.Add(new LormenexTrackPoint(position.Latitude, position.Longitude, record.Degrees.GetValueOrDefault()));
            });

            InvokeInMainThread(() =>
            {
                CarTrackField = tmp.ToObservableCollection();
            });
        }

        /// <summary>
        /// The track point's Lat/Lon is turned back into a Position, so a popup opens only if the
        /// coordinates match a stored key exactly.
        /// </summary>
        async Task DirectionPinClickCommandMethod<T>(LormenexTrackPoint directionPin)
        {
            if (directionPin != null && _trackRecordByPosition.ContainsKey(new Position(directionPin.Lat, directionPin.Lon)))
            {
                var record = _trackRecordByPosition[new Position(directionPin.Lat, directionPin.Lon)];

                await this.OpenPopup<CarTrackPinInfoView>(new Dictionary<string, object>
                {
                    {"Car", _car},
                    {"CarTrackRecord", record }
                });
            }
        }   

        async Task PinClickCommandMethod<T>(CurrentLocation pin)
        {
            if (pin != null && _trackRecordByPosition.ContainsKey(pin.Position))
            {
                var record = _trackRecordByPosition[pin.Position];

                // Start, end and stop pins all open the same event popup with the record at that
                // position. Pins with other ids, such as the current-state pin, do nothing.
                if(pin.ObjectLocationId == 0 || pin.ObjectLocationId == 1)
                {
                    await this.OpenPopup<CarTrackEventView>(new Dictionary<string, object>
                    {
                        {"Car", _car},
                        {"CarTrackRecord", record }
                    });
                }
                else
                {
                    if(pin.ObjectLocationId == 2)
                    {
                        await this.OpenPopup<CarTrackEventView>(new Dictionary<string, object>
                        {
                            {"Car", _car},
                            {"CarTrackRecord", record }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only the first record per position. Later duplicates are skipped, and any
        /// exception from the insert is swallowed so indexing continues.
        /// </summary>
        void AddTrackRecordToPosition(Position position, CarTrackRecord record)
        {
            try
            {
                if (!_trackRecordByPosition.ContainsKey(position))
                {
                    _trackRecordByPosition.Add(position, record);
                }
            }
            catch (System.Exception)
            {
            }
        }

        async Task PickDateCommandMethod()
        {
            // The calendar opens on the current range's start day with full-day times and is
            // limited to the one-year navigation range.
            var result = await this.OpenPopup<SelectionDateTimeCalendarView, DialogResult<DateTimeRange?>>(new Dictionary<string, object>()
            {
                { "CurrentDate",    CurrentRangeField.DateTimeRange.DateFrom.Date },
                { "TimeFrom",       CurrentRangeField.DateTimeRange.DateFrom.StartOfDate().TimeOfDay },
                { "TimeTo",         CurrentRangeField.DateTimeRange.DateFrom.EndOfDate().TimeOfDay },
                { "NavigationBorder", _navigationBorder },
            });          

            // A dismissed or invalid result leaves the current range unchanged.
            if (result.IsValid)
            {
                CurrentRangeField = new DateTimeRangeContainer(result.Value!.Value);
            }
        }

        Task MapTypeChangedCommandMethod<T>(MapType value)
        {
            // Values are stored only while the page is shown, so map type changes raised at other
            // times do not overwrite the saved value.
            if (IsAppeared)
                RuntimeParametersManager.SetValue<MapType>("MapType", value);

            return Task.FromResult(0);
        }

        async Task PeriodChangedCommandMethod<T>(DateTimeRangeContainer value)
        {
            ClearMapObjects();

            // Runs the reload through DownloadData, which supplies the cancellation token given to
            // UpdateTrackOnMap. UpdateTrackOnMap clears the map objects again before querying.
            await DownloadData(async(x) => await UpdateTrackOnMap(value.DateTimeRange, x), true, true);
        }

        /// <summary>
        /// Overridden with an empty body, so view state changes trigger nothing in this tab.
        /// </summary>
        protected override void StateChanged(StateOfView state)
        {
           
        }
    }
}
