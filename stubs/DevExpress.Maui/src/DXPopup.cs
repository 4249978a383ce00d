// Stand-in for DevExpress.Maui.Controls' DXPopup: content shown only while the popup is open, placed against a target view.
namespace DevExpress.Maui.Controls;

public enum PopupHorizontalAlignment
{
    Center
}

public class DXPopup : ContentView
{
    /// <summary>
    /// Opening only makes the view visible where it sits in the layout in this stub; DevExpress's
    /// DXPopup shows its content above the page.
    /// </summary>
    public static readonly BindableProperty IsOpenProperty =
        BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(DXPopup), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((DXPopup)bindable).IsVisible = (bool)newValue);

    /// <summary>
    /// The placement, corner and shadow settings are only stored in this stub, whereas DevExpress's
    /// DXPopup positions and draws the popup with them.
    /// </summary>
    public static readonly BindableProperty PlacementTargetProperty =
        BindableProperty.Create(nameof(PlacementTarget), typeof(View), typeof(DXPopup));

    public static readonly BindableProperty PlacementProperty =
        BindableProperty.Create(nameof(Placement), typeof(Core.Placement), typeof(DXPopup));

    public static readonly BindableProperty HorizontalAlignmentProperty =
        BindableProperty.Create(nameof(HorizontalAlignment), typeof(PopupHorizontalAlignment), typeof(DXPopup));

    public static readonly BindableProperty CornerRadiusProperty =
        BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(DXPopup));

    public static readonly BindableProperty ShadowRadiusProperty =
        BindableProperty.Create(nameof(ShadowRadius), typeof(double), typeof(DXPopup));

    public static readonly BindableProperty ShadowColorProperty =
        BindableProperty.Create(nameof(ShadowColor), typeof(Color), typeof(DXPopup));

    public DXPopup()
    {
        IsVisible = false;
    }

    public bool IsOpen
    {
        get => (bool)GetValue(IsOpenProperty);
        set => SetValue(IsOpenProperty, value);
    }

    public View PlacementTarget
    {
        get => (View)GetValue(PlacementTargetProperty);
        set => SetValue(PlacementTargetProperty, value);
    }

    public Core.Placement Placement
    {
        get => (Core.Placement)GetValue(PlacementProperty);
        set => SetValue(PlacementProperty, value);
    }

    public PopupHorizontalAlignment HorizontalAlignment
    {
        get => (PopupHorizontalAlignment)GetValue(HorizontalAlignmentProperty);
        set => SetValue(HorizontalAlignmentProperty, value);
    }

    public CornerRadius CornerRadius
    {
        get => (CornerRadius)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    public double ShadowRadius
    {
        get => (double)GetValue(ShadowRadiusProperty);
        set => SetValue(ShadowRadiusProperty, value);
    }

    public Color ShadowColor
    {
        get => (Color)GetValue(ShadowColorProperty);
        set => SetValue(ShadowColorProperty, value);
    }
}
