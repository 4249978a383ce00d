/*
 * Builds a modal popup in code: a translucent full-screen backdrop holding a centered card with a
 * bound header, a bound message and a tappable "Ок" button, plus a logo that sits over the card's
 * top edge. The header text, message text and button action come from HeaderField, DataField and
 * CompleteCommand on the TaskCompletePopupViewModel the constructor creates as binding context.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui.Layouts;

namespace Lormenex.Mobile.Views.PopupViews;

public class TaskCompletePopupView : BasePopupView
{
    public TaskCompletePopupView()
    {
        BindingContext = new TaskCompletePopupViewModel();

        // The alpha of 118 out of 255 makes the backdrop about 46% opaque, so the page beneath
        // stays visible.
        AbsoluteLayout absoluteLayout = new AbsoluteLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            BackgroundColor = Color.FromRgba(41, 49, 51, 118)
        };

        Grid mainGrid = new Grid();
        // With every flag proportional, the bounds (0, 0, 1, 1) mean the grid covers the
        // backdrop's full width and height.
        AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(mainGrid, new Rect(0, 0, 1, 1));

        // The fixed 180-unit first row holds nothing and only pushes the card down; the star row
        // takes the remaining height.
        mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(180) });
        mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

        // The resource indexer throws at construction if "WhiteSmoke" is missing from the
        // application resources.
        Border border = new Border
        {
            BackgroundColor = (Color)Application.Current.Resources["WhiteSmoke"],
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Start,
            Padding = new Thickness(10, 50, 10, 10),
            StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 5 },
            Margin = new Thickness(5, 40, 5, 5),
            WidthRequest = ScreenSize.ScreenWidthPercent80
        };
        Grid.SetRow(border, 1);

        StackLayout stackLayout = new StackLayout { Spacing = 10 };

        Label header = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label)),
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        header.SetBinding(Label.TextProperty, new Binding("HeaderField"));

        stackLayout.Children.Add(header);

        Label dataField = new Label
        {
            FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label)),
            HorizontalTextAlignment = TextAlignment.Center
        };
        dataField.SetBinding(Label.TextProperty, new Binding("DataField"));

        stackLayout.Children.Add(dataField);

        Border nestedBorder = new Border
        {
            BackgroundColor = (Color)Application.Current.Resources["WhiteSmoke"],
            Padding = new Thickness(5),
            Margin = new Thickness(0, 20, 0, 0),
            StrokeThickness = 2,
            WidthRequest = ScreenSize.ScreenWidthPercent60,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };

        // The nested border serves as the button: a tap runs the view model's CompleteCommand, and
        // this class has no handler of its own.
        var tapGestureRecognizer = new TapGestureRecognizer();
        tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CompleteCommand"));

        nestedBorder.GestureRecognizers.Add(tapGestureRecognizer);

        Label okLabel = new Label
        {
            Text = "Ок",
            FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label)),
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };

        nestedBorder.Content = okLabel;

        stackLayout.Children.Add(nestedBorder);

        border.Content = stackLayout;

        mainGrid.Children.Add(border);

        Image logoImage = new Image
        {
            HeightRequest = 80,
            WidthRequest = 80,
            VerticalOptions = LayoutOptions.Start,
            Source = ImageConstants.LOGO_ICON
        };
        // The logo shares row 1 with the card and is top-aligned, so it overlaps the card's upper
        // edge; the card's 40-unit top margin and 50-unit top padding keep its text below the
        // 80-unit image.
        Grid.SetRow(logoImage, 1);
        mainGrid.Children.Add(logoImage);

        absoluteLayout.Children.Add(mainGrid);

        Content = absoluteLayout;
    }
}
