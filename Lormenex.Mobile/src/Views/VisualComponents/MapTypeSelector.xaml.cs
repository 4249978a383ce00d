/*
 * Lets the user pick a street, satellite or hybrid map with three tappable buttons and exposes the
 * choice as a two-way bindable MapType. Taps and outside binding updates both end in SetView,
 * which highlights the button for the current value and dims the others. The constructor builds
 * the XAML elements first and then forces the street type.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Views.BaseViews;
using Maui.GoogleMaps;

namespace Lormenex.Mobile.Views.VisualComponents;

public partial class MapTypeSelector : BaseContentView
{
    /// <summary>
    /// TwoWay means a tap that sets MapType is also written back to the bound source, and a change
    /// from the source reaches MapTypeChenged.
    /// </summary>
    public static readonly BindableProperty MapTypeProperty = BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(MapTypeSelector), default(MapType), propertyChanged: MapTypeChenged, defaultBindingMode: BindingMode.TwoWay);
    public MapType MapType
    {
        get { return (MapType)GetValue(MapTypeProperty); }
        set { SetValue(MapTypeProperty, value); }
    }

    private bool _isInit = false;

    public MapTypeSelector()
    {
        // Must run before Init, because SetView writes to the named XAML buttons and labels that
        // InitializeComponent creates.
        InitializeComponent();
        _isInit = true;
        // Overrides the enum default with Street, so the control starts with the map button
        // highlighted.
        Init();
    }

    private void Init()
    {
        SetStreetType();
    }

    private void TapGestureRecognizerTappedByMap(object sender, EventArgs e)
    {
        SetStreetType();
    }

    private void SetStreetType()
    {
        // The early return applies only while _isInit is false; the constructor sets it to true
        // before the first call.
        if (MapType == MapType.Street && !_isInit)
            return;

        // Setting a new value raises MapTypeChenged, which repaints before the explicit SetView
        // below.
        MapType = MapType.Street;
        SetView();
    }

    private void SetView()
    {
        // Each branch sets all six colors, so one button is highlighted at a time; a value
        // matching no branch leaves the colors unchanged.
        if (MapType == MapType.Street)
        {
            byMapBtn.BackgroundColor = ColorConstants.Instance["Primary"];
            bySateliteBtn.BackgroundColor = Colors.Transparent;
            byHybrydBtn.BackgroundColor = Colors.Transparent;
            lblMap.TextColor = ColorConstants.Instance["ButtonTextAtiveColor"];
            lblSattelite.TextColor = ColorConstants.Instance["ButtonTextUnativeColor"];
            lblHybryd.TextColor = ColorConstants.Instance["ButtonTextUnativeColor"];
        }

        if (MapType == MapType.Hybrid)
        {
            byHybrydBtn.BackgroundColor = ColorConstants.Instance["Primary"];
            byMapBtn.BackgroundColor = Colors.Transparent;
            bySateliteBtn.BackgroundColor = Colors.Transparent;
            lblMap.TextColor = ColorConstants.Instance["ButtonTextUnativeColor"];
            lblSattelite.TextColor = ColorConstants.Instance["ButtonTextUnativeColor"];
            lblHybryd.TextColor = ColorConstants.Instance["ButtonTextAtiveColor"];
        }

        if (MapType == MapType.Satellite)
        {
            byMapBtn.BackgroundColor = Colors.Transparent;
            bySateliteBtn.BackgroundColor = ColorConstants.Instance["Primary"];
            byHybrydBtn.BackgroundColor = Colors.Transparent;
            lblMap.TextColor = ColorConstants.Instance["ButtonTextUnativeColor"];
            lblSattelite.TextColor = ColorConstants.Instance["ButtonTextAtiveColor"];
            lblHybryd.TextColor = ColorConstants.Instance["ButtonTextUnativeColor"];
        }
    }

    private void TapGestureRecognizerTappedBySatelite(object sender, EventArgs e)
    {
        SetSatelliteType();
    }

    private void SetSatelliteType()
    {
        if (MapType == MapType.Satellite && !_isInit)
            return;

        MapType = MapType.Satellite;
        SetView();
    }

    private void TapGestureRecognizerTappedByHybryd(object sender, EventArgs e)
    {
        SetHybrydType();
    }

    private void SetHybrydType()
    {
        if (MapType == MapType.Hybrid && !_isInit)
            return;

        MapType = MapType.Hybrid;
        SetView();
    }

    private static void MapTypeChenged(BindableObject  bindable, object oldValue, object newValue)
    {
        var current = bindable as MapTypeSelector;
        if (current != null)
        {
            // Writing back the value MapType already holds raises no further change callback, so
            // this does not recurse.
            current.MapType = (MapType)newValue;
            current.SetView();
        }
    }
}
