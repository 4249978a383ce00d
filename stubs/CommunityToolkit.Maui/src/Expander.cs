// Stand-in for CommunityToolkit.Maui's Expander: a header with a content shown below it only while expanded.
namespace CommunityToolkit.Maui.Views;

public class Expander : VerticalStackLayout
{
    public static readonly BindableProperty HeaderProperty =
        BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), propertyChanged: Rebuild);

    public static readonly BindableProperty ContentProperty =
        BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), propertyChanged: Rebuild);

    public static readonly BindableProperty IsExpandedProperty =
        BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay, propertyChanged: Rebuild);

    public View Header
    {
        get => (View)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public View Content
    {
        get => (View)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }

    /// <summary>
    /// Tapping the header does not change IsExpanded in this stub, unlike the toolkit's Expander,
    /// which toggles it when the header is tapped.
    /// </summary>
    private static void Rebuild(BindableObject bindable, object oldValue, object newValue)
    {
        var expander = (Expander)bindable;
        expander.Children.Clear();
        if (expander.Header != null)
            expander.Children.Add(expander.Header);
        if (expander.IsExpanded && expander.Content != null)
            expander.Children.Add(expander.Content);
    }
}
