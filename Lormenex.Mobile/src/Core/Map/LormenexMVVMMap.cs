/*
 * Map control that turns a bound collection of CurrentLocation items into a lookup keyed by
 * position hash, fits the camera around them and raises bound commands. An ItemsSource change
 * rebuilds the lookup and moves the camera. A pin click maps the pin's position back to its
 * CurrentLocation through the same hash and passes it to PinSelectedCommand. The first camera-idle
 * event raises MapReadyCommand. Camera-position changes raise ZoomChanged only when the zoom
 * differs from the last one seen.
 */
using Maui.GoogleMaps;
using System.Collections;
using System.Collections.Concurrent;
using System.Windows.Input;

namespace Lormenex.Mobile.Core.Map
{
    public class LormenexMVVMMap : MvvmMap
    {
        /// <summary>
        /// Keyed by Position.GetHashCode(). ItemsourceChanged fills it and
        /// GetLocationObjectByPosition reads it, so both must hash positions the same way.
        /// </summary>
        private ConcurrentDictionary<long, CurrentLocation> _currLocations;

        public LormenexMVVMMap() : base()
        {
            _currLocations = new ConcurrentDictionary<long, CurrentLocation>();

            CameraIdled += LormenexMVVMMapCameraIdled;

            InfoWindowTemplate = null;
            PropertyChanged += LormenexMVVMMapPropertyChanged;

            PinClicked += LormenexPinClicked;
        }

        private void LormenexMVVMMapPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A property change named "IEnumerable" is what triggers the rebuild from ItemsSource.
            if (e.PropertyName.Equals("IEnumerable"))
            {
                ItemsourceChanged(ItemsSource);
            }
            else if (e.PropertyName.Equals("CameraPosition"))
            {
                double zoom = CurrentZoom;
                // _prevZoom starts at 0, so the first camera change with a non-zero zoom raises
                // ZoomChanged. After that, only a real change in zoom does.
                if (_prevZoom != zoom)
                {
                    OnZoomChanged(zoom);
                }

                _prevZoom = zoom;
            }
        }

        protected void ItemsourceChanged(IEnumerable itemsSource)
        {
            // A null source keeps the previous lookup. Any other source, even an empty one, clears
            // it first.
            if (itemsSource == null) return;
            _currLocations.Clear();

            List<Position> resPos = new List<Position>();
            foreach (var item in itemsSource)
            {
                // Each item is read as CurrentLocation, and its position is collected for the
                // camera fit.
                resPos.Add((item as CurrentLocation).Position);
                int hash = (item as CurrentLocation).Position.GetHashCode();
                // When two items share a position hash, only the first is kept, so a click on that
                // position resolves to the first item.
                if (!_currLocations.ContainsKey(hash)) _currLocations.TryAdd((item as CurrentLocation).Position.GetHashCode(), item as CurrentLocation);
            }

            // An empty source moves no camera. Otherwise the camera fits all positions with
            // padding 20.
            if (resPos.Count > 0)
            {
                MoveCamera(CameraUpdateFactory.NewBounds(Maui.GoogleMaps.Bounds.FromPositions(resPos), 20));
            }
        }


        private void LormenexMVVMMapCameraIdled(object? sender, CameraIdledEventArgs e)
        {
            // Unsubscribing before raising the command means MapReadyCommand is raised at most
            // once per map instance.
            CameraIdled -= LormenexMVVMMapCameraIdled;
            RaiseCommand(MapReadyCommand);
        }

        protected void LormenexPinClicked(object? sender, PinClickedEventArgs e)
        {
            // loc is null when the clicked pin's position hash was not in ItemsSource; the command
            // still receives that null.
            var loc = GetLocationObjectByPosition(e.Pin.Position);
            RaiseCommand(PinSelectedCommand, loc);
        }

        public static readonly BindableProperty PinSelectedCommandProperty = BindableProperty.Create(nameof(PinSelectedCommand), typeof(ICommand), typeof(LormenexMVVMMap), null, BindingMode.OneWay);
        public ICommand PinSelectedCommand
        {
            get => (ICommand)GetValue(PinSelectedCommandProperty);
            set => SetValue(PinSelectedCommandProperty, value);
        }

        public static readonly BindableProperty MapReadyCommandProperty = BindableProperty.Create(nameof(MapReadyCommand), typeof(ICommand), typeof(LormenexMVVMMap), null, BindingMode.OneWay);
        public ICommand MapReadyCommand
        {
            get => (ICommand)GetValue(MapReadyCommandProperty);
            set => SetValue(MapReadyCommandProperty, value);
        }
        public static readonly BindableProperty CurrentMapRegionProperty = BindableProperty.Create(nameof(CurrentMapRegion), typeof(Bounds), typeof(LormenexMVVMMap), null, BindingMode.OneWay, propertyChanged: CurrentMapRegionChenged);
        public Bounds CurrentMapRegion
        {
            get
            {
                return (Bounds)GetValue(CurrentMapRegionProperty);
            }
            // The setter is internal, but a binding that sets the value still goes through
            // CurrentMapRegionChenged and moves the camera.
            internal set
            {
                SetValue(CurrentMapRegionProperty, value);
            }
        }

        /// <summary>
        /// Read from CameraPosition on each access and never cached.
        /// </summary>
        public double CurrentZoom { get => CameraPosition.Zoom; }

        private static void CurrentMapRegionChenged(BindableObject bindable, object oldValue, object newValue)
        {
            LormenexMVVMMap map = bindable as LormenexMVVMMap;
            Bounds res = (Bounds)newValue;

            // A null region, or a bindable that is not this map type, is ignored.
            if (map != null && res != null)
            {
                map.MoveCamera(CameraUpdateFactory.NewBounds(res, 20));
            }
        }

        private CurrentLocation GetLocationObjectByPosition(Position position)
        {
            int hash = position.GetHashCode();
            if (_currLocations.ContainsKey(hash))
            {
                return _currLocations[hash];
            }
            return null;
        }

        public event EventHandler<double> ZoomChanged;
        protected double _prevZoom = 0;

        private void OnZoomChanged(double zoom)
        {
            ZoomChanged?.Invoke(this, zoom);
        }

        protected void RaiseCommand(ICommand command, object parameter = null)
        {
            // Null commands, and commands whose CanExecute returns false, are skipped without
            // notice.
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
