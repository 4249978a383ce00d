/*
 * Shows a clustered Google map whose pins come from ItemsSource and reports map events to bound
 * commands. The constructor wires three handlers. A property-change handler rebuilds a
 * position-keyed lookup of CurrentLocation items and fits the camera to them. A pin-click handler
 * finds the item behind the clicked pin through that lookup and passes it to PinSelectedCommand,
 * and a one-shot camera-idle handler runs MapReadyCommand. Camera position changes are also
 * compared with the last seen zoom to raise ZoomChanged, and setting CurrentMapRegion moves the
 * camera to the given bounds.
 */
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Windows.Input;
using Maui.GoogleMaps;
using Maui.GoogleMaps.Clustering;

namespace Lormenex.Mobile.Core.Map;

public class LormenexMVVMClusterMap : ClusteredMap
{

    public LormenexMVVMClusterMap(
        )
    {
        _currLocations = new ConcurrentDictionary<long, CurrentLocation>();
        CameraIdled += LormenexMVVMMapCameraIdled;
        PropertyChanged += LormenexMVVMMapPropertyChanged;
        PinClicked += LormenexPinClicked;
    }

    /// <summary>
    /// Maps the hash code of each item's Position to that item; filled by ItemsourceChanged and
    /// read on pin clicks, so a pin resolves to an item only when its position hashes the same.
    /// </summary>
    private ConcurrentDictionary<long, CurrentLocation> _currLocations = null;

    public static readonly BindableProperty PinSelectedCommandProperty
       = BindableProperty.Create(
           nameof(PinSelectedCommand),
           typeof(ICommand),
           typeof(LormenexMVVMMap), null,
           BindingMode.OneWay);

    public ICommand PinSelectedCommand
    {
        get => (ICommand)GetValue(PinSelectedCommandProperty);
        set => SetValue(PinSelectedCommandProperty, value);
    }

    public static readonly BindableProperty MapReadyCommandProperty
        = BindableProperty.Create(
            nameof(MapReadyCommand),
            typeof(ICommand),
            typeof(LormenexMVVMMap), null,
            BindingMode.OneWay);

    public ICommand MapReadyCommand
    {
        get => (ICommand)GetValue(MapReadyCommandProperty);
        set => SetValue(MapReadyCommandProperty, value);
    }

    public static readonly BindableProperty CurrentMapRegionProperty
       = BindableProperty.Create(
           nameof(CurrentMapRegion),
           typeof(Bounds),
           typeof(LormenexMVVMMap), null,
           propertyChanged: CurrentMapRegionChenged);

    public Bounds CurrentMapRegion
    {
        get => (Bounds)GetValue(CurrentMapRegionProperty);
        internal set => SetValue(CurrentMapRegionProperty, value);
    }

    /// <summary>
    /// Starts at 0, so the first camera move to any nonzero zoom raises ZoomChanged; for example 0
    /// to 12 raises it, while a later pan that stays at 12 does not.
    /// </summary>
    protected double _prevZoom = 0;

    public event EventHandler<double>? ZoomChanged;

    public double CurrentZoom => CameraPosition.Zoom;

    private void LormenexMVVMMapPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case "IEnumerable":
                ItemsourceChanged(ItemsSource);
                break;
            case "CameraPosition" :
                {
                    double currentZoom = CurrentZoom;

                    if (_prevZoom != currentZoom)
                    {
                        OnZoomChanged(currentZoom);
                    }

                    _prevZoom = currentZoom;
                    break;
                }
            default:
                break;
        }
    }

    private void LormenexPinClicked(object? sender, PinClickedEventArgs e)
    {
        // сикам пикнувший пин для предачи в ViewModel
        e.Handled = false;
        CurrentLocation? currentLocation = GetLocationObjectByPosition(e.Pin.Position);

        RaiseCommand(PinSelectedCommand, currentLocation);
    }

    private CurrentLocation? GetLocationObjectByPosition(Position position)
    {
        var positionHash = position.GetHashCode();

        if (_currLocations.ContainsKey(positionHash))
        {
            return _currLocations[positionHash];
        }

        return null;

    }

    protected void ItemsourceChanged(System.Collections.IEnumerable itemsSource)
    {
        if (itemsSource == null)
        {
            return;
        }

        // Cleared only after the null check, so a null source keeps the previous lookup, while an
        // empty source clears it and leaves the camera where it is.
        _currLocations.Clear();

        List<Position> tempPositions = new();

        foreach (var item in itemsSource)
        {
            tempPositions.Add((item as CurrentLocation).Position);
            var positionHash = (item as CurrentLocation).Position.GetHashCode();
            // When two items share a position only the first is kept, so a click on that spot
            // always reports the first item.
            if (!_currLocations.ContainsKey(positionHash))
                _currLocations.TryAdd((item as CurrentLocation).Position.GetHashCode(), item as CurrentLocation);
        }

        if (tempPositions.Count > 0)
        {
            // Fits all item positions, duplicates included, into view with 20 of padding.
            MoveCamera(CameraUpdateFactory.NewBounds(Maui.GoogleMaps.Bounds.FromPositions(tempPositions), 20));
        }

    }

    private void LormenexMVVMMapCameraIdled(object? sender, CameraIdledEventArgs e)
    {
        // Unsubscribing on the first idle makes MapReadyCommand run at most once per map instance.
        CameraIdled -= LormenexMVVMMapCameraIdled;
        RaiseCommand(MapReadyCommand);
    }

    private void OnZoomChanged(double zoom)
    {
        ZoomChanged?.Invoke(this, zoom);
    }


    private static void CurrentMapRegionChenged(BindableObject bindable,
                             object oldValue, object newValue)
    {
        var map = bindable as LormenexMVVMClusterMap;
        var newRegion = newValue as Bounds;

        // A null or non-Bounds value is ignored, leaving the camera unchanged.
        if (map != null && newRegion != null)
        {
            map.MoveCamera(CameraUpdateFactory.NewBounds(newRegion, 20));
        }
    }

    protected void RaiseCommand(ICommand command, object? parameter = null)
    {
        // Skips a null command and any command whose CanExecute rejects the parameter.
        if (command?.CanExecute(parameter) == true)
        {
            command.Execute(parameter);
        }
    }
}
