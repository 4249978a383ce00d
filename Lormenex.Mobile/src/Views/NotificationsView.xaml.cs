/*
 * Builds the notifications page in code: a title bar with header, search box and filter popup,
 * then a grid with range selector, grouped list or no-data label, pagination and progress.
 * Controls bind by name to the view model set as binding context, and the list and label toggle
 * through converters with opposite arguments.
 */
using Lormenex.Mobile.Converters;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Core.CustomElements;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.Views.BaseViews;
using DevExpress.Maui.Controls;
using DevExpress.Maui.Editors;
using Lormenex.Mobile.Views.VisualComponents;
using Color = Microsoft.Maui.Graphics.Color;
using Colors = Microsoft.Maui.Graphics.Colors;
using Lormenex.Mobile.Additional.Effects;

namespace Lormenex.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NotificationsView : BaseContentPageView
{
    private Label lblHeader;
    private LormenexSearch txtSearch;
    private DXPopup actionsPopup;
    private BoxView popupOwner;
    private SyroNex.VirtualizeListView.VirtualizeListView notificationListView;

    public NotificationsView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Resources is replaced first because later GetResource calls read this dictionary.
    /// </summary>
    private void InitializeComponent()
    {
        NoDataInCollectionConverter invisibleConverter = new NoDataInCollectionConverter() { Argument = false };
        NoDataInCollectionConverter visibleConverter = new NoDataInCollectionConverter() { Argument = true };
        Resources = new ResourceDictionary()
        {
            { "invisibleNoDashboardDataToBoolConverter", invisibleConverter },
            { "visibleNoDashboardDataToBoolConverter", visibleConverter }
        };

        Shell.SetBackgroundColor(this, (Color)GetResource("Primary"));
        BindingContext = new NotificationsViewModel();

        lblHeader = new Label()
        {
            Text = "УВЕДОМЛЕНИЯ",
            Style = (Style)GetResource("PageHeaderTextStyle"),
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center
        };

        txtSearch = new LormenexSearch()
        {
            Margin = new Thickness(0, 10),
            Placeholder = "Поиск",
            BackgroundColor = (Color)GetResource("WhiteSmoke")
        };
        txtSearch.SetValue(RoundEffect.CornerRadiusProperty, 16f);
        txtSearch.SetBinding(SearchBar.SearchCommandProperty, "SearchCommand");
        txtSearch.SetBinding(SearchBar.SearchCommandParameterProperty, new Binding("Text", source: txtSearch));

        ComboBoxEdit priorityEdit = new ComboBoxEdit()
        {
            TextColor = Colors.DimGray,
            FocusedLabelColor = Colors.DimGray,
            FocusedBorderColor = (Color)GetResource("Primary"),
            BorderColor = (Color)GetResource("Secondary"),
            LabelText = "Приоритет:"
        };
        priorityEdit.SetBinding(ComboBoxEdit.SelectedItemProperty, "PriorityField", BindingMode.TwoWay);
        priorityEdit.SetBinding(ComboBoxEdit.ItemsSourceProperty, "PriorityItemsField");
        priorityEdit.SetBinding(ComboBoxEdit.SelectionChangedCommandProperty, "SetPriorityFilterCommand");

        ComboBoxEdit statusEdit = new ComboBoxEdit()
        {
            TextColor = Colors.DimGray,
            FocusedLabelColor = Colors.DimGray,
            FocusedBorderColor = (Color)GetResource("Primary"),
            BorderColor = (Color)GetResource("Secondary"),
            LabelText = "Статус:"
        };
        statusEdit.SetBinding(ComboBoxEdit.SelectedItemProperty, "StatusField", BindingMode.TwoWay);
        statusEdit.SetBinding(ComboBoxEdit.ItemsSourceProperty, "StatusItemsField");
        statusEdit.SetBinding(ComboBoxEdit.SelectionChangedCommandProperty, "SetStatusFilterCommand");

        StackLayout filterLayout = new StackLayout()
        {
            Padding = new Thickness(8, 6),
            WidthRequest = ScreenSize.ScreenWidthPercent80,
            Children = { priorityEdit, statusEdit }
        };

        Grid popupGrid = new Grid()
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            },
            Children = { filterLayout }
        };

        actionsPopup = new DXPopup()
        {
            Placement = DevExpress.Maui.Core.Placement.Bottom,
            CornerRadius = new Microsoft.Maui.CornerRadius(8),
            HorizontalAlignment = PopupHorizontalAlignment.Center,
            ShadowRadius = 5,
            Content = popupGrid
        };
        actionsPopup.SetAppThemeColor(DXPopup.ShadowColorProperty, (Color)GetResource("Gray500"), Colors.Black);

        Grid titleGrid = new Grid()
        {
            RowDefinitions = { new RowDefinition(GridLength.Star) },
            Children = { lblHeader, txtSearch, actionsPopup }
        };
        Shell.SetTitleView(this, titleGrid);

        ToolbarItem searchItem = new ToolbarItem()
        {
            IconImageSource = ImageConstants.SEARCH
        };
        searchItem.Clicked += SearchClicked;
        ToolbarItems.Add(searchItem);
        ToolbarItem filterItem = new ToolbarItem()
        {
            IconImageSource = ImageConstants.FILTER
        };
        filterItem.Clicked += FilterClicked;
        ToolbarItems.Add(filterItem);

        popupOwner = new BoxView()
        {
            HeightRequest = 2,
            WidthRequest = 2,
            Margin = new Thickness(10),
            BackgroundColor = Colors.Transparent,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Start
        };

        RangeNextPreviewVisualComponent rangeComponent = new RangeNextPreviewVisualComponent()
        {
            Margin = new Thickness(5, 5, 5, 2),
            BackgroundColor = (Color)GetResource("Secondary"),
            HorizontalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(rangeComponent, 0);
        rangeComponent.SetValue(RoundEffect.CornerRadiusProperty, 5f);
        rangeComponent.SetValue(RangeNextPreviewVisualComponent.TextColorProperty, Colors.DimGray);
        rangeComponent.SetBinding(RangeNextPreviewVisualComponent.CurrentRangeProperty, "CurrentRange", BindingMode.TwoWay);
        rangeComponent.SetBinding(RangeNextPreviewVisualComponent.RangeOfCalculateProperty, "RangeOfCalculate");
        rangeComponent.SetBinding(RangeNextPreviewVisualComponent.CurrentRangeChangedCommandProperty, "CurrentRangeChangeCommand");
        rangeComponent.SetBinding(RangeNextPreviewVisualComponent.CurrentRangeSelectedCommandProperty, "SelectedRangeChangeCommand");
        rangeComponent.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0));

        Label noDataLabel = new Label()
        {
            Text = "Нет данных",
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(noDataLabel, 1);
        noDataLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("NotificationGroupsField", converter: visibleConverter));

        notificationListView = new SyroNex.VirtualizeListView.VirtualizeListView()
        {
            IsGrouped = true,
            VerticalScrollBarVisibility = ScrollBarVisibility.Never,
            Padding = new Thickness(5),
            ItemsLayout = new SyroNex.VirtualizeListView.LinearLayout() { ItemSpacing = 5 },
            GroupHeaderTemplate = new DataTemplate(new GroupHeaderTemplateLoader() { root = this }.LoadDataTemplate),
            ItemTemplate = new DataTemplate(new NotificationTemplateLoader() { root = this }.LoadDataTemplate)
        };
        Grid.SetRow(notificationListView, 1);
        notificationListView.SetBinding(SyroNex.VirtualizeListView.VirtualizeListView.ItemsSourceProperty, "NotificationGroupsField", BindingMode.OneWay);
        notificationListView.SetBinding(VisualElement.IsVisibleProperty, new Binding("NotificationGroupsField", converter: invisibleConverter));

        PaginationView paginationView = new PaginationView()
        {
            Margin = new Thickness(5),
            ActivePageColorColor = (Color)GetResource("Primary"),
            BackgroundColor = (Color)GetResource("Gray100"),
            HeightRequest = ScreenSize.ScreenHeigthPercent3,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(paginationView, 2);
        paginationView.SetValue(RoundEffect.CornerRadiusProperty, 5f);
        paginationView.SetValue(PaginationView.DisabledColorProperty, Colors.DimGray);
        paginationView.SetBinding(VisualElement.IsEnabledProperty, "PaginationVisibleField");
        paginationView.SetBinding(PaginationView.PageCountProperty, "PaginationPageCountField");
        paginationView.SetBinding(PaginationView.CurrentPageProperty, "PaginationCurrentPageField");
        paginationView.SetBinding(PaginationView.CurrentPageChengedCommandProperty, "CurrentPageChangedCommand");
        paginationView.SetBinding(VisualElement.IsVisibleProperty, "PaginationVisibleField");

        ProgressBar progressBar = new ProgressBar()
        {
            HeightRequest = ScreenSize.ScreenHeigthPercent3,
            HorizontalOptions = LayoutOptions.Fill,
            ProgressColor = (Color)GetResource("Primary")
        };
        progressBar.SetBinding(ProgressBar.ProgressProperty, "ProgressField");

        Label percentLabel = new Label()
        {
            TextColor = Colors.Black,
            FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Fill,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.End,
            Margin = new Thickness(3)
        };
        percentLabel.SetBinding(Label.TextProperty, "PercentField");

        Grid progressGrid = new Grid()
        {
            Margin = new Thickness(5, 0, 5, 5),
            RowDefinitions = { new RowDefinition(GridLength.Star) },
            Padding = new Thickness(5, 0),
            BackgroundColor = (Color)GetResource("Gray100"),
            Children = { progressBar, percentLabel }
        };
        Grid.SetRow(progressGrid, 3);
        progressGrid.SetValue(RoundEffect.CornerRadiusProperty, 5f);

        Grid contentGrid = new Grid()
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            Children = { popupOwner, rangeComponent, noDataLabel, notificationListView, paginationView, progressGrid }
        };

        Content = contentGrid;
    }

    private object GetResource(string key)
    {
        if (Resources.TryGetValue(key, out object value))
            return value;

        object appValue = null;
        // Returns null when there is no application or the key is missing.
        Application.Current?.Resources.TryGetValue(key, out appValue);
        return appValue;
    }
}
