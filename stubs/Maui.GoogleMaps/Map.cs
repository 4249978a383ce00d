// Stand-in for Maui.GoogleMaps: the map keeps pins, lines, camera and items, and draws nothing.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Maui.GoogleMaps;

public enum MapType
{
    Street,
    Satellite,
    Hybrid,
    Terrain,
    None
}

public enum PinType
{
    Generic,
    Place,
    SavedPin,
    SearchResult
}

public class Pin : BindableObject
{
    public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(Position), typeof(Pin), default(Position));
    public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin), default(string));
    public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(BitmapDescriptor), typeof(Pin), default(BitmapDescriptor));
    public static readonly BindableProperty AnchorProperty = BindableProperty.Create(nameof(Anchor), typeof(Point), typeof(Pin), new Point(0.5, 1));
    public static readonly BindableProperty TypeProperty = BindableProperty.Create(nameof(Type), typeof(PinType), typeof(Pin), PinType.Generic);
    public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(float), typeof(Pin), 0f);

    public Position Position { get => (Position)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
    public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
    public BitmapDescriptor Icon { get => (BitmapDescriptor)GetValue(IconProperty); set => SetValue(IconProperty, value); }
    public Point Anchor { get => (Point)GetValue(AnchorProperty); set => SetValue(AnchorProperty, value); }
    public PinType Type { get => (PinType)GetValue(TypeProperty); set => SetValue(TypeProperty, value); }
    public float Rotation { get => (float)GetValue(RotationProperty); set => SetValue(RotationProperty, value); }
}

public class Polyline
{
    public Color StrokeColor { get; set; }
    public float StrokeWidth { get; set; }
    public IList<Position> Positions { get; } = new List<Position>();
}

public class UiSettings
{
    public bool TiltGesturesEnabled { get; set; } = true;
    public bool IndoorLevelPickerEnabled { get; set; } = true;
}

public class PinClickedEventArgs : EventArgs
{
    public PinClickedEventArgs(Pin pin) => Pin = pin;

    public Pin Pin { get; }
    public bool Handled { get; set; }
}

public class MapClickedEventArgs : EventArgs
{
    public MapClickedEventArgs(Position point) => Point = point;

    public Position Point { get; }
}

public class CameraIdledEventArgs : EventArgs
{
    public CameraIdledEventArgs(CameraPosition position) => Position = position;

    public CameraPosition Position { get; }
}

public class Map : View
{
    /// <summary>Registered under the name "IEnumerable", the name the app listens for.</summary>
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("IEnumerable", typeof(IEnumerable), typeof(Map), null, propertyChanged: (b, o, n) => ((Map)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));
    public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Map), null, propertyChanged: (b, o, n) => ((Map)b).CreateItemPins());
    public static readonly BindableProperty ItemTemplateSelectorProperty = BindableProperty.Create(nameof(ItemTemplateSelector), typeof(DataTemplateSelector), typeof(Map), null, propertyChanged: (b, o, n) => ((Map)b).CreateItemPins());
    public static readonly BindableProperty MapTypeProperty = BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);
    public static readonly BindableProperty ScrollGesturesEnabledProperty = BindableProperty.Create(nameof(ScrollGesturesEnabled), typeof(bool), typeof(Map), true);
    public static readonly BindableProperty ZoomControlsEnabledProperty = BindableProperty.Create(nameof(ZoomControlsEnabled), typeof(bool), typeof(Map), true);
    /// <summary>
    /// In this stub the camera moves, and CameraIdled is raised, as soon as a non-null value is
    /// set, even before any map is shown; in the library it is applied when the native map is
    /// created.
    /// </summary>
    public static readonly BindableProperty InitialCameraUpdateProperty = BindableProperty.Create(nameof(InitialCameraUpdate), typeof(CameraUpdate), typeof(Map), null, propertyChanged: (b, o, n) => { if (n != null) ((Map)b).MoveCamera((CameraUpdate)n); });
    public static readonly BindableProperty SelectedPinProperty = BindableProperty.Create(nameof(SelectedPin), typeof(Pin), typeof(Map), null, BindingMode.TwoWay);
    public static readonly BindableProperty CameraPositionProperty = BindableProperty.Create(nameof(CameraPosition), typeof(CameraPosition), typeof(Map), new CameraPosition(default, 0));

    private readonly List<Pin> _itemPins = new();

    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
    public DataTemplateSelector ItemTemplateSelector { get => (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); set => SetValue(ItemTemplateSelectorProperty, value); }
    public MapType MapType { get => (MapType)GetValue(MapTypeProperty); set => SetValue(MapTypeProperty, value); }
    public bool ScrollGesturesEnabled { get => (bool)GetValue(ScrollGesturesEnabledProperty); set => SetValue(ScrollGesturesEnabledProperty, value); }
    public bool ZoomControlsEnabled { get => (bool)GetValue(ZoomControlsEnabledProperty); set => SetValue(ZoomControlsEnabledProperty, value); }
    public CameraUpdate InitialCameraUpdate { get => (CameraUpdate)GetValue(InitialCameraUpdateProperty); set => SetValue(InitialCameraUpdateProperty, value); }
    public Pin SelectedPin { get => (Pin)GetValue(SelectedPinProperty); set => SetValue(SelectedPinProperty, value); }
    public CameraPosition CameraPosition { get => (CameraPosition)GetValue(CameraPositionProperty); private set => SetValue(CameraPositionProperty, value); }

    public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();
    public IList<Polyline> Polylines { get; } = new ObservableCollection<Polyline>();
    public UiSettings UiSettings { get; } = new();

    public event EventHandler<PinClickedEventArgs> PinClicked;
    public event EventHandler<MapClickedEventArgs> MapClicked;
    public event EventHandler<CameraIdledEventArgs> CameraIdled;

    /// <summary>The camera lands at once, so the map is idle right after it moves.</summary>
    public void MoveCamera(CameraUpdate update)
    {
        CameraPosition = new CameraPosition(update.Target, update.Zoom);
        CameraIdled?.Invoke(this, new CameraIdledEventArgs(CameraPosition));
    }

    /// <summary>A tap on a pin: selects it unless a handler marks the tap handled.</summary>
    public bool SendPinClicked(Pin pin)
    {
        var args = new PinClickedEventArgs(pin);
        PinClicked?.Invoke(this, args);
        if (!args.Handled)
        {
            SelectedPin = pin;
        }
        return args.Handled;
    }

    public void SendMapClicked(Position point)
    {
        SelectedPin = null;
        MapClicked?.Invoke(this, new MapClickedEventArgs(point));
    }

    private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
    {
        if (oldValue is INotifyCollectionChanged oldCollection)
        {
            oldCollection.CollectionChanged -= ItemsSourceCollectionChanged;
        }
        if (newValue is INotifyCollectionChanged newCollection)
        {
            newCollection.CollectionChanged += ItemsSourceCollectionChanged;
        }
        CreateItemPins();
    }

    private void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => CreateItemPins();

    /// <summary>Each item gets a pin made from its template, with the item as binding context.</summary>
    private void CreateItemPins()
    {
        foreach (var pin in _itemPins)
        {
            Pins.Remove(pin);
        }
        _itemPins.Clear();
        if (ItemsSource == null || (ItemTemplate == null && ItemTemplateSelector == null))
        {
            return;
        }
        foreach (var item in ItemsSource)
        {
            var template = ItemTemplateSelector?.SelectTemplate(item, this) ?? ItemTemplate;
            var pin = (Pin)template.CreateContent();
            pin.BindingContext = item;
            _itemPins.Add(pin);
            Pins.Add(pin);
        }
    }
}

public class MvvmMap : Map
{
    public static readonly BindableProperty InfoWindowTemplateProperty = BindableProperty.Create(nameof(InfoWindowTemplate), typeof(DataTemplate), typeof(MvvmMap), null);

    public DataTemplate InfoWindowTemplate { get => (DataTemplate)GetValue(InfoWindowTemplateProperty); set => SetValue(InfoWindowTemplateProperty, value); }
}
