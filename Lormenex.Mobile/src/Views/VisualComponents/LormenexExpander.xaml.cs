/*
 * A collapsible section control: a header caption with a tappable image above a list of content
 * views. Each bindable property has a static change callback that pushes the new value into the
 * header, caption label or expander element created by InitializeComponent. Each time the Items
 * property is assigned, the collection is rebuilt into a vertical stack of child views. A null or
 * empty collection shows a fixed placeholder label instead. The constructor assigns an empty
 * collection, so a new instance starts with the placeholder.
 */
using System.Collections.ObjectModel;
using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;

namespace Lormenex.Mobile.Views.VisualComponents;

public partial class LormenexExpander : BaseContentView
{
    /// <summary>
    /// The new color is applied to the header element only, not to the whole view.
    /// </summary>
    public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(
        nameof(BackgroundColor),
        typeof(Color), typeof(LormenexExpander),
        defaultValue: Colors.Gray,
        propertyChanged: BackgroundColorChenged);
    public Color BackgroundColor
    {
        get => (Color)GetValue(BackgroundColorProperty);
        set => SetValue(BackgroundColorProperty, value);
    }
    
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
        nameof(TextColor),
        typeof(Color), typeof(LormenexExpander),
        defaultValue: Colors.Black,
        propertyChanged: TextColorChenged);
    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }
    
    /// <summary>
    /// Mirrors the expander's IsExpanded state and can be set either from a binding or by the tap
    /// handler.
    /// </summary>
    public static readonly BindableProperty IsExpandProperty = BindableProperty.Create(
        nameof(IsExpand),
        typeof(bool), typeof(LormenexExpander),
        defaultValue: false,
        propertyChanged: IsExpandChenged);
    public bool IsExpand
    {
        get => (bool)GetValue(IsExpandProperty);
        set => SetValue(IsExpandProperty, value);
    }
    
    public static readonly BindableProperty TextProperty = BindableProperty.Create(
        nameof(Text),
        typeof(string), typeof(LormenexExpander),
        defaultValue: string.Empty,
        propertyChanged: TextChenged);
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
    
    /// <summary>
    /// Only assigning a new collection rebuilds the body. No CollectionChanged handler is attached,
    /// so adding or removing items in place leaves the shown views unchanged.
    /// </summary>
    public static readonly BindableProperty ItemsProperty = BindableProperty.Create(
        nameof(Items),
        typeof(ObservableCollection<ContentView>), typeof(LormenexExpander),
        defaultValue: null,
        propertyChanged: ItemsChenged);
    public ObservableCollection<ContentView> Items
    {
        get => (ObservableCollection<ContentView>)GetValue(ItemsProperty);
        set => SetValue(ItemsProperty, value);
    }
    
    public LormenexExpander ()
    {
        InitializeComponent ();
        // This must run after InitializeComponent because the Items callback writes to the
        // expander element. Assigning a fresh empty collection here makes the placeholder appear.
        Items = new ObservableCollection<ContentView>();
    }
    
    /// <summary>
    /// Each change callback casts the sender to this control and does nothing for any other object.
    /// </summary>
    private static void BackgroundColorChenged(BindableObject bindable, object oldValue, object newValue)
    {
        var crl = bindable as LormenexExpander;
        if (crl != null)
        {
            crl.header.BackgroundColor = (Color)newValue;
        }
    }
    
    private static void TextColorChenged(BindableObject bindable, object oldValue, object newValue)
    {
        var crl = bindable as LormenexExpander;
        if (crl != null)
        {
            crl.TextColor = (Color)newValue;
            crl.lblCaption.TextColor = (Color)newValue;
        }
    }
    
    private static void IsExpandChenged(BindableObject bindable, object oldValue, object newValue)
    {
        var crl = bindable as LormenexExpander;
        if (crl != null)
        { 
            crl.IsExpand = (bool)newValue;
            crl.expander.IsExpanded = crl.IsExpand;
        }
    }
    
    private static void TextChenged(BindableObject bindable, object oldValue, object newValue)
    {
        var crl = bindable as LormenexExpander;
        if (crl != null)
        {
            // A null value stays null through the conditional call, so the caption is cleared
            // instead of throwing.
            crl.Text = newValue?.ToString();
            crl.lblCaption.Text = newValue?.ToString();
        }
    }
    
    private static void ItemsChenged(BindableObject bindable, object oldValue, object newValue)
    {
        var crl = bindable as LormenexExpander;
        if (crl != null)
        {
            crl.Items = (ObservableCollection<ContentView>)newValue;
            // Clears the old body so that both branches start with no content.
            crl.expander.Content = null;
            if (crl.Items != null && crl.Items.Count > 0)
            {
                var _stkl = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Vertical
                };
                
                // The template yields a ContentView whose Content is bound to the Content of its
                // binding context. Setting each item as that context makes the wrapper show what
                // the item holds. For example, three items give three wrappers in the stack, in
                // collection order.
                DataTemplate _dtTemplate = new DataTemplate(() =>
                {
                    var _cvView = new ContentView();
                    _cvView.SetBinding(ContentView.ContentProperty, nameof(ContentView.Content));
                    return _cvView;
                });
                
                foreach (var item in crl.Items)
                {
                    var _sherchild = (View)_dtTemplate.CreateContent();
                    var _citemChild = item as ContentView;
                    _sherchild.BindingContext = item;
                    _stkl.Children.Add(_sherchild);
                }
                
                crl.expander.Content = null;
                crl.expander.Content = _stkl;
            }
            else
            {
                // This branch runs for a null collection or one with zero items. A centered label
                // with a 128-unit height request fills the body.
                var _vslNodata = new VerticalStackLayout()
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Start,
                };
                
                var _lblNodata = new Label()
                {
                    HeightRequest = 128,
                    Text = "Нет данных",
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                
                _vslNodata.Children.Add(_lblNodata);
                crl.expander.Content = _vslNodata;
            }
        }
    }

    /// <summary>
    /// Tap handler for the header image. Flipping IsExpand runs IsExpandChenged, which already
    /// updates the expander, and the next line sets the same value again.
    /// </summary>
    void ImageClick(object sender, TappedEventArgs e)
    {
        IsExpand = !IsExpand;
        expander.IsExpanded = IsExpand;
    }
}
