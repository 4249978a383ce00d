/*
 * Draws a horizontally scrolling row of tappable page numbers from 1 to PageCount and reports taps
 * through a bound command. A change to the page count, the current page or either colour clears
 * the row and builds every label again. A tap does not move the highlight itself: the command gets
 * the tapped number, and the highlight moves only when CurrentPage is set to a new value.
 */
using System.Windows.Input;

namespace Lormenex.Mobile.Views.VisualComponents;

/// <summary>
/// Row of page numbers 1..PageCount; the current page has ActivePageColorColor, the others
/// DisabledColor. Tapping a page runs CurrentPageChengedCommand with its number.
/// </summary>
public class PaginationView : ContentView
{
    public static readonly BindableProperty PageCountProperty = BindableProperty.Create(nameof(PageCount), typeof(int), typeof(PaginationView), 0, propertyChanged: Redraw);
    public static readonly BindableProperty CurrentPageProperty = BindableProperty.Create(nameof(CurrentPage), typeof(int), typeof(PaginationView), 0, propertyChanged: Redraw);
    public static readonly BindableProperty ActivePageColorColorProperty = BindableProperty.Create(nameof(ActivePageColorColor), typeof(Color), typeof(PaginationView), Colors.Black, propertyChanged: Redraw);
    public static readonly BindableProperty DisabledColorProperty = BindableProperty.Create(nameof(DisabledColor), typeof(Color), typeof(PaginationView), Colors.Gray, propertyChanged: Redraw);
    public static readonly BindableProperty CurrentPageChengedCommandProperty = BindableProperty.Create(nameof(CurrentPageChengedCommand), typeof(ICommand), typeof(PaginationView));

    /// <summary>
    /// Holds one label per page; it sits inside a horizontal ScrollView so a row wider than the
    /// view can scroll.
    /// </summary>
    private readonly HorizontalStackLayout _pages = new() { Spacing = 10, HorizontalOptions = LayoutOptions.Center };

    public PaginationView()
    {
        Content = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = _pages };
    }

    public int PageCount { get => (int)GetValue(PageCountProperty); set => SetValue(PageCountProperty, value); }
    public int CurrentPage { get => (int)GetValue(CurrentPageProperty); set => SetValue(CurrentPageProperty, value); }
    public Color ActivePageColorColor { get => (Color)GetValue(ActivePageColorColorProperty); set => SetValue(ActivePageColorColorProperty, value); }
    public Color DisabledColor { get => (Color)GetValue(DisabledColorProperty); set => SetValue(DisabledColorProperty, value); }
    public ICommand CurrentPageChengedCommand { get => (ICommand)GetValue(CurrentPageChengedCommandProperty); set => SetValue(CurrentPageChengedCommandProperty, value); }

    private static void Redraw(BindableObject bindable, object oldValue, object newValue)
    {
        var view = (PaginationView)bindable;
        // Each redraw starts from an empty row. A PageCount of 0 or less leaves it empty, and a
        // CurrentPage outside 1..PageCount leaves every label in DisabledColor. Example: PageCount
        // 3 and CurrentPage 2 give labels 1, 2 and 3, with only 2 in ActivePageColorColor.
        view._pages.Children.Clear();
        for (int page = 1; page <= view.PageCount; page++)
        {
            var button = new PaginationButton { PageNumber = page, Color = page == view.CurrentPage ? view.ActivePageColorColor : view.DisabledColor };
            var label = new Label { Text = page.ToString(), TextColor = button.Color, VerticalTextAlignment = TextAlignment.Center };
            var tap = new TapGestureRecognizer();
            // The command is read at tap time, not when the label is built, so a command bound
            // later still runs without a redraw; with no command the tap does nothing.
            tap.Tapped += (s, e) => view.CurrentPageChengedCommand?.Execute(button.PageNumber);
            label.GestureRecognizers.Add(tap);
            view._pages.Children.Add(label);
        }
    }
}
