/*
 * Track map that draws a bound list of LormenexTrackPoint values as one polyline and spaces arrow
 * pins along it according to zoom. Setting CarTrack clears earlier lines and arrows, rebuilds the
 * point lookup, fits the camera and places arrows. Every later zoom change removes all arrows and
 * places them again, with a gap taken from a zoom-to-distance table. Arrow pins carry their track
 * point as BindingContext, which marks them both for clearing and for clicks. Clicks on them go to
 * DirectionPinSelectedCommand; other clicks go to the base map's pin handling.
 */
using Maui.GoogleMaps;
using System.Windows.Input;

namespace Lormenex.Mobile.Core.Map
{
    public class LormenexTrackMap : LormenexMVVMMap
    {
        /// <summary>
        /// Maps the whole-number zoom level to the distance that must build up along the track
        /// before the next arrow; higher zoom gives denser arrows. Only levels 1 to 18 are listed.
        /// </summary>
        private readonly Dictionary<int, int> _skipDistance = new()
        {
            {1, 190000 },
            {2, 190000 },
            {3, 150000 },
            {4, 150000 },
            {5, 80000 },
            {6, 80000 },
            {7 ,30000 },
            {8 ,15000 },
            {9, 10000 },
            {10 , 5000 },
            {11, 3000 },
            {12, 1500 },
            {13, 900 },
            {14, 500 },
            {15, 200 },
            {16, 70 },
            {17, 50 },
            {18, 30 },
        };

        /// <summary>
        /// Track points keyed by position hash. When a position repeats, only the first point at it
        /// is kept.
        /// </summary>
        private Dictionary<int, LormenexTrackPoint> _polylineDots;

        public LormenexTrackMap() : base()
        {
            _polylineDots = new Dictionary<int, LormenexTrackPoint>();
            // The base constructor already subscribed its own handler. Removing it stops a click
            // from being handled twice, because this class's handler forwards non-arrow pins to
            // the base one.
            PinClicked -= base.LormenexPinClicked;
            PinClicked += LormenexPinClicked;

            ZoomChanged += LormenexTrackMapZoomChanged;
        }
        private void LormenexTrackMapZoomChanged(object? sender, double zoom)
        {
            ClearDirectionPins();
            SetDirectionPins(zoom);
        }

        private void SetDirectionPins(double zoom)
        {
            // A zero zoom, a zoom above 18 or an empty track places no arrows.
            if (zoom == 0 || zoom > 18 || _polylineDots.Values.Count == 0) return;
            List<LormenexTrackPoint> trackPoints = _polylineDots.Values.ToList();
            // Example: a zoom of 14.7 truncates to 14, which gives a gap of 500.
            int skipDistant = _skipDistance[(int)zoom];
            LormenexTrackPoint prevPoint = trackPoints[0];
            double currDist = 0;

            // The first point only starts the sum and never gets an arrow itself.
            for (int i = 1; i < trackPoints.Count; i++)
            {
                Position pos1 = new Position(prevPoint.Lat, prevPoint.Lon);
                Position pos2 = new Position(trackPoints[i].Lat, trackPoints[i].Lon);
                // The distance is multiplied by 1000 before it is compared with the table. The sum
                // runs from one arrow to the next: with a gap of 500 and steps of 200, it reaches
                // 600 on the third step, which gets the arrow, and then restarts at 0.
                currDist += MapExtentions.GetDistance(pos1, pos2, false) * 1000;
                if (currDist > skipDistant)
                {
                    AddDirectionPin(trackPoints[i]);
                    currDist = 0;
                }

                prevPoint = trackPoints[i];
            }
        }

        private void AddDirectionPin(LormenexTrackPoint trackPoint)
        {
            // Rotation is taken from the point's Direction, and the anchor centres the icon on the
            // point.
            Pins.Add(new Pin()
            {
                Position = new Position(trackPoint.Lat, trackPoint.Lon),
                Label = "",
                Anchor = new Microsoft.Maui.Graphics.Point(0.5, 0.5),
                Icon = PintypeHelper.ArrowDirection,
                Rotation = (float)trackPoint.Direction,
                BindingContext = trackPoint
            });
        }

        private void ClearDirectionPins()
        {
            // Any pin whose BindingContext is exactly a LormenexTrackPoint counts as an arrow and
            // is removed.
            List<Pin> pinsToDel = Pins.Where(val => val.BindingContext.GetType() == typeof(LormenexTrackPoint)).ToList();
            foreach (Pin pin in pinsToDel)
            {
                Pins.Remove(pin);
            }
        }


        protected new void LormenexPinClicked(object? sender, PinClickedEventArgs e)
        {
            // Only the exact LormenexTrackPoint type counts, as in ClearDirectionPins; a subclass
            // instance would go to the base handler.
            if (e.Pin.BindingContext != null &&
                e.Pin.BindingContext.GetType().Equals(typeof(LormenexTrackPoint)))
            {
                RaiseCommand(DirectionPinSelectedCommand, e.Pin.BindingContext as LormenexTrackPoint);
            }
            else
            {
                base.LormenexPinClicked(sender, e);
            }
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // In the shown code, this is the only path from a new CarTrack value to the drawn
            // polyline.
            if (propertyName.Equals("CarTrack"))
            {
                SetPolylineDots(CarTrack);
            }
        }

        private void SetPolylineDots(IList<LormenexTrackPoint> lines)
        {
            _polylineDots.Clear();
            // Polylines.Clear removes every polyline on the map, not just the previous track.
            Polylines.Clear();
            ClearDirectionPins();
            // Clearing comes first, so a null or empty track leaves the map with no track line and
            // no arrows.
            if (_polylineDots == null || lines == null || lines.Count == 0) return;

            Polyline polyline = new Polyline()
            {
                StrokeColor = Microsoft.Maui.Graphics.Colors.Blue,
                StrokeWidth = 2,
            };

            foreach (var item in lines)
            {
                Position position = new Position(item.Lat, item.Lon);
                polyline.Positions.Add(position);

                _polylineDots.TryAdd(position.GetHashCode(), item);
            }

            Polylines.Add(polyline);
            // The camera fits the whole track with padding 20 before arrows are placed for the
            // current zoom.
            MoveCamera(CameraUpdateFactory.NewBounds(Maui.GoogleMaps.Bounds.FromPositions(polyline.Positions), 20));
            SetDirectionPins(CurrentZoom);
        }


        private static readonly BindableProperty BindablePolylinesProperty = BindableProperty.Create("BindablePolylines",
            typeof(IList<Maui.GoogleMaps.Polyline>),
            typeof(LormenexTrackMap),
            null,
            BindingMode.OneWayToSource);

        public static readonly BindableProperty CarTrackProperty = BindableProperty.Create(nameof(CarTrack), typeof(IList<LormenexTrackPoint>), typeof(LormenexTrackMap), null, BindingMode.OneWay);
        public IList<LormenexTrackPoint> CarTrack
        {
            get
            {
                return (IList<LormenexTrackPoint>)GetValue(CarTrackProperty);
            }
            set
            {
                SetValue(CarTrackProperty, value);
            }
        }


        public static readonly BindableProperty DirectionPinSelectedCommandProperty = BindableProperty.Create(nameof(DirectionPinSelectedCommand), typeof(ICommand), typeof(LormenexTrackMap), null, BindingMode.OneWay);
        public ICommand DirectionPinSelectedCommand
        {
            get => (ICommand)GetValue(DirectionPinSelectedCommandProperty);
            set => SetValue(DirectionPinSelectedCommandProperty, value);
        }
    }

    /// <summary>
    /// One track sample: latitude, longitude, and a Direction that becomes the arrow pin's
    /// rotation.
    /// </summary>
    public class LormenexTrackPoint
    {
        public double Lat { get; set; }
        public double Lon { get; set; }
        public double Direction { get; set; }
        public LormenexTrackPoint(double lat, double lon, double dir)
        {
            Lat = lat;
            Lon = lon;
            Direction = dir;
        }
    }
}
