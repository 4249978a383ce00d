/*
 * Builds the cars-in-work dashboard page in code. InitializeComponent fills the page resources,
 * the period header, a no-data label, and a scrolled chart and detail grid, binding each to the
 * view model. The no-data label and the chart content both bind ObjectInWorkSeries, through
 * converters whose Argument is true and false respectively. A HideSpinner message stops the header
 * components' spinners, and size changes rescale the tableDataStyle font. A chart press runs
 * DashboardClickCommand with the pressed point.
 */
namespace Lormenex.Mobile.Views;

using Lormenex.Mobile.Additional.Effects;
using Lormenex.Mobile.Converters;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.Views.BaseViews;
using Lormenex.Mobile.Views.VisualComponents;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Mvvm.Messaging;

using LiveChartsCore.Kernel;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.Kernel.Events;
using LiveChartsCore.SkiaSharpView.Maui;

using Maui.DataGrid;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

public partial class DashboardsCarsInWorkTabView : BaseContentPageView {
    private PeriodChangerVisualComponent periodTypeComponent;
    private PeriodNextPreviewVisualComponent periodSercher;
    private DataGrid dgEventHistory;

    public DashboardsCarsInWorkTabView() {
        InitializeComponent();

        // The handler touches views, so it marshals onto the main thread; both period components
        // must exist, which holds because InitializeComponent runs first.
        WeakReferenceMessenger.Default.Register<HideSpinner>(this, async (r, m) => {
            Device.BeginInvokeOnMainThread(async () => {
                await periodTypeComponent.HideSpinnerAsync();
                await periodSercher.HideSpinnerAsync();
            });
        });
    }

    protected override void OnSizeAllocated(double width, double height) {
        base.OnSizeAllocated(width, height);

        SetFontSize(width, height);
    }

    /// <summary>
    /// The detail rows made from now on get text sized to the page's width: a page narrower than
    /// the screen gets a proportionally smaller caption size. An unmeasured page changes nothing.
    /// </summary>
    private void SetFontSize(double width, double height) {
        if (width > 0 && Resources["tableDataStyle"] is Style style) {
            // Example: with a 12-point caption size, a 180-wide page on a 360-wide screen gets 12
            // × 0.5 = 6. Math.Min caps the factor at 1, so a page wider than the screen keeps 12.
            // First relies on the FontSize setter that InitializeComponent added to
            // tableDataStyle.
            style.Setters.First(s => s.Property == Label.FontSizeProperty).Value = Device.GetNamedSize(NamedSize.Caption, typeof(Label)) * Math.Min(1, width / ScreenSize.Width);
        }
    }

    private async void CartesianChart_ChartPointPointerDown(IChartView chart, ChartPoint? point) {
        // A press that hits no bar gives a null point, which is ignored.
        if (point != null) {
            (BindingContext as DashboardsCarsInWorkTabViewModel)?.DashboardClickCommand?.Execute(point);
        }
    }

    /// <summary>
    /// Resources is assigned before the first GetStaticResource call. Keys it lacks, such as
    /// Primary and Secondary, resolve from the application.
    /// </summary>
    private void InitializeComponent() {
        var labelStyle = new Style(typeof(Label));
        labelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
        labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
        labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Caption, typeof(Label)) });
        labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Colors.DimGray });
        labelStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap });
        labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5) });
        labelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });

        var tableDataStyle = new Style(typeof(Label));
        tableDataStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
        tableDataStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
        tableDataStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Caption, typeof(Label)) });
        tableDataStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Colors.DimGray });
        tableDataStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });

        var invisibleNoDashboardDataToBoolConverter = new NoDashboardDataToBoolConverter { Argument = false };
        var visibleNoDashboardDataToBoolConverter = new NoDashboardDataToBoolConverter { Argument = true };

        Resources = new ResourceDictionary {
            { "labelStyle", labelStyle },
            { "tableDataStyle", tableDataStyle },
            { "invisibleNoDashboardDataToBoolConverter", invisibleNoDashboardDataToBoolConverter },
            { "visibleNoDashboardDataToBoolConverter", visibleNoDashboardDataToBoolConverter }
        };

        SetValue(Shell.BackgroundColorProperty, GetStaticResource("Primary"));

        var titleLabel = new Label {
            Text = "СВОДНАЯ АНАЛИТИКА",
            Style = (Style)GetStaticResource("PageHeaderTextStyle"),
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        Shell.SetTitleView(this, titleLabel);

        var filterItem = new ToolbarItem { IconImageSource = ImageConstants.FILTER };
        filterItem.SetBinding(MenuItem.CommandProperty, "SetCarFilterCommand");
        ToolbarItems.Add(filterItem);

        BindingContext = new DashboardsCarsInWorkTabViewModel();

        var rootGrid = new Grid {
            RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star)),
            BackgroundColor = (Color)GetStaticResource("WhiteSmoke")
        };

        var headerLayout = new VerticalStackLayout {
            BackgroundColor = (Color)GetStaticResource("Secondary"),
            Margin = new Thickness(5)
        };
        headerLayout.SetValue(RoundEffect.CornerRadiusProperty, 5f);

        periodTypeComponent = new PeriodChangerVisualComponent { HorizontalOptions = LayoutOptions.Fill };
        periodTypeComponent.StyleId = "periodTypeComponent";
        periodTypeComponent.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0));
        var navigationTypeBehavior = new EventToCommandBehavior { EventName = "NavigationTypeChanged" };
        navigationTypeBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "NavigationTypeChangedCommand");
        navigationTypeBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("NavigationType", source: periodTypeComponent));
        periodTypeComponent.Behaviors.Add(navigationTypeBehavior);
        headerLayout.Children.Add(periodTypeComponent);

        var separator = new BoxView {
            HorizontalOptions = LayoutOptions.Fill,
            HeightRequest = 1,
            BackgroundColor = Colors.DimGray,
            Margin = new Thickness(10, 2)
        };
        headerLayout.Children.Add(separator);

        periodSercher = new PeriodNextPreviewVisualComponent { HorizontalOptions = LayoutOptions.Fill };
        periodSercher.StyleId = "periodSercher";
        periodSercher.SetBinding(PeriodNextPreviewVisualComponent.CurrentRangesProperty, new Binding("Ranges", BindingMode.OneWayToSource));
        periodSercher.SetBinding(PeriodNextPreviewVisualComponent.PeriodsCountProperty, new Binding("PeriodsCountField", BindingMode.TwoWay));
        periodSercher.SetBinding(PeriodNextPreviewVisualComponent.NavigationTypeProperty, new Binding("NavigationTypeField", BindingMode.TwoWay));
        periodSercher.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0));
        var currentRangesBehavior = new EventToCommandBehavior { EventName = "CurrentRangesChanged" };
        currentRangesBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "CurrentRangesChangeCommand");
        currentRangesBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("CurrentRanges", source: periodSercher));
        periodSercher.Behaviors.Add(currentRangesBehavior);
        headerLayout.Children.Add(periodSercher);

        rootGrid.Children.Add(headerLayout);

        var noDataLabel = new Label {
            Text = "Нет данных",
            FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
            TextColor = Colors.DimGray,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Center
        };
        Grid.SetRow(noDataLabel, 1);
        noDataLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ObjectInWorkSeries", converter: visibleNoDashboardDataToBoolConverter));
        rootGrid.Children.Add(noDataLabel);

        var scrollView = new ScrollView { VerticalScrollBarVisibility = ScrollBarVisibility.Never };
        Grid.SetRow(scrollView, 1);

        var contentLayout = new StackLayout();
        contentLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ObjectInWorkSeries", converter: invisibleNoDashboardDataToBoolConverter));

        var chart = new CartesianChart {
            HeightRequest = ScreenSize.ScreenHeigthPercent60,
            BackgroundColor = Colors.WhiteSmoke
        };
        chart.SetBinding(CartesianChart.SeriesProperty, "ObjectInWorkSeries");
        chart.SetBinding(CartesianChart.XAxesProperty, "ObjectInWorkXAxes");
        chart.SetBinding(CartesianChart.YAxesProperty, "ObjectInWorkYAxes");
        chart.SetBinding(CartesianChart.ChartPointPointerDownCommandProperty, "DashboardClickCommand");
        chart.ChartPointPointerDown += CartesianChart_ChartPointPointerDown;
        chart.SetValue(RoundEffect.CornerRadiusProperty, 5f);
        chart.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0));
        contentLayout.Children.Add(chart);

        dgEventHistory = new DataGrid();
        dgEventHistory.StyleId = "dgEventHistory";
        dgEventHistory.SetValue(DataGrid.BorderThicknessProperty, new Thickness(2));
        dgEventHistory.SetBinding(DataGrid.ItemsSourceProperty, "CarsInWorkDetailedField");
        dgEventHistory.SetBinding(DataGrid.PullToRefreshCommandProperty, "GridRefreshCommand");
        dgEventHistory.SetBinding(DataGrid.IsRefreshingProperty, "IsRefreshing");
        dgEventHistory.SetValue(DataGrid.SelectionModeProperty, SelectionMode.None);
        dgEventHistory.SetValue(DataGrid.RefreshingEnabledProperty, false);
        dgEventHistory.SetValue(DataGrid.RowHeightProperty, 25);
        dgEventHistory.SetValue(DataGrid.HeaderHeightProperty, 45);
        dgEventHistory.SetValue(DataGrid.HeaderBackgroundProperty, Color.FromArgb("#E0E6F8"));
        dgEventHistory.HeaderLabelStyle = labelStyle;
        dgEventHistory.Margin = new Thickness(5);
        dgEventHistory.BorderColor = (Color)GetStaticResource("Gray50");
        dgEventHistory.VerticalOptions = LayoutOptions.Fill;
        dgEventHistory.HorizontalOptions = LayoutOptions.Fill;
        dgEventHistory.SetValue(BorderEffect.CornerRadiusProperty, 5f);
        dgEventHistory.SetValue(BorderEffect.BorderThicknessProperty, 1f);
        dgEventHistory.SetValue(BorderEffect.BorderColorProperty, Colors.DimGray);
        dgEventHistory.HeightRequest = ScreenSize.ScreenHeigthPercent80;

        var regNumberColumn = new DataGridColumn();
        regNumberColumn.SetValue(DataGridColumn.TitleProperty, "Рег. номер");
        regNumberColumn.SetValue(DataGridColumn.WidthProperty, new GridLength(120));
        regNumberColumn.SetValue(DataGridColumn.SortingEnabledProperty, false);
        regNumberColumn.SetValue(DataGridColumn.CellTemplateProperty, new DataTemplate(CreateRegNumberCell));
        dgEventHistory.Columns.Add(regNumberColumn);

        var movementColumn = new DataGridColumn();
        movementColumn.SetValue(DataGridColumn.TitleProperty, "Движение");
        movementColumn.SetValue(DataGridColumn.SortingEnabledProperty, false);
        movementColumn.SetValue(DataGridColumn.CellTemplateProperty, new DataTemplate(CreateMovementCell));
        dgEventHistory.Columns.Add(movementColumn);

        var idleColumn = new DataGridColumn();
        idleColumn.SetValue(DataGridColumn.TitleProperty, "Холостой ход");
        idleColumn.SetValue(DataGridColumn.SortingEnabledProperty, false);
        idleColumn.SetValue(DataGridColumn.CellTemplateProperty, new DataTemplate(CreateIdleCell));
        dgEventHistory.Columns.Add(idleColumn);

        contentLayout.Children.Add(dgEventHistory);
        scrollView.Content = contentLayout;
        rootGrid.Children.Add(scrollView);

        Content = rootGrid;
    }

    /// <summary>
    /// Looks in the page's own Resources first, then the application's; returns null when neither
    /// holds the key or there is no current Application, so callers that cast to Color get a null
    /// or an exception.
    /// </summary>
    private object GetStaticResource(string key) {
        if (Resources.TryGetValue(key, out var value)) {
            return value;
        }

        object appValue = null;
        // With no current Application the lookup is skipped and null is returned.
        Application.Current?.Resources.TryGetValue(key, out appValue);
        return appValue;
    }
}
