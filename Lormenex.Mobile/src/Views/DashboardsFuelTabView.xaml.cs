/*
 * Builds the fuel dashboard page in code: the page name scope and styles, a header whose two
 * period controls pass their change events to view-model commands through EventToCommandBehavior,
 * and a chart and a five-column detail grid bound to a new DashboardsFuelTabViewModel. A no-data
 * label and the scroll view both bind FuelSeries, through NoDashboardDataToBoolConverter instances
 * with Argument true and false. Each column's cells are built by a cell loader class, and
 * AssignTemplateScopes gives any loader field named _scope plus a number the name scope chosen by
 * GetTemplateScope.
 */
namespace Lormenex.Mobile.Views
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    using Lormenex.Mobile.Additional.Effects;
    using Lormenex.Mobile.Converters;
    using Lormenex.Mobile.Core.Additional;
    using Lormenex.Mobile.ViewModels;
    using Lormenex.Mobile.Views.BaseViews;
    using CommunityToolkit.Maui.Behaviors;
    using Lormenex.Mobile.Views.VisualComponents;
    using LiveChartsCore.SkiaSharpView.Maui;
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Internals;
    using Microsoft.Maui.Graphics;
    using global::Maui.DataGrid;

    /// <summary>
    /// Вкладка сводного дашборда по топливу
    /// </summary>
    public partial class DashboardsFuelTab : BaseContentPageView
    {
        /// <summary>
        /// Resources must be assigned before the grid asks FindStaticResource for labelStyle,
        /// because that lookup checks the page dictionary first. Primary, Secondary, WhiteSmoke,
        /// Gray50 and PageHeaderTextStyle are not in that dictionary, so they must come from
        /// application resources, or construction throws.
        /// </summary>
        private void InitializeComponent()
        {
            NameScope pageScope = NameScope.GetNameScope(this) as NameScope ?? new NameScope();
            NameScope.SetNameScope(this, pageScope);
            var templateScopes = new NameScope[12];
            for (int i = 0; i < templateScopes.Length; i++)
                templateScopes[i] = new NameScope();

            var periodChanger = new PeriodChangerVisualComponent();
            var periodSearcher = new PeriodNextPreviewVisualComponent();
            var detailsGrid = new DataGrid();
            RegisterElement(pageScope, "periodTypeComponent", periodChanger);
            RegisterElement(pageScope, "periodSercher", periodSearcher);
            RegisterElement(pageScope, "grid", detailsGrid);
            periodTypeComponent = periodChanger;
            periodSercher = periodSearcher;
            grid = detailsGrid;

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

            var invisibleConverter = new NoDashboardDataToBoolConverter { Argument = false };
            var visibleConverter = new NoDashboardDataToBoolConverter { Argument = true };

            Resources = new ResourceDictionary
            {
                { "labelStyle", labelStyle },
                { "tableDataStyle", tableDataStyle },
                { "invisibleNoDashboardDataToBoolConverter", invisibleConverter },
                { "visibleNoDashboardDataToBoolConverter", visibleConverter },
            };

            SetValue(Shell.BackgroundColorProperty, FindStaticResource("Primary"));

            var titleLabel = new Label
            {
                Text = "СВОДНАЯ АНАЛИТИКА",
                Style = (Style)FindStaticResource("PageHeaderTextStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            SetValue(Shell.TitleViewProperty, titleLabel);

            var filterItem = new ToolbarItem { IconImageSource = ImageConstants.FILTER };
            filterItem.SetBinding(MenuItem.CommandProperty, "SetCarFilterCommand");
            ToolbarItems.Add(filterItem);

            BindingContext = new DashboardsFuelTabViewModel();

            var rootGrid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star)),
                BackgroundColor = (Color)FindStaticResource("WhiteSmoke"),
            };

            var headerLayout = new VerticalStackLayout
            {
                BackgroundColor = (Color)FindStaticResource("Secondary"),
                Margin = new Thickness(5),
            };
            headerLayout.SetValue(RoundEffect.CornerRadiusProperty, 5f);

            periodChanger.HorizontalOptions = LayoutOptions.Fill;
            periodChanger.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0));
            var navigationTypeBehavior = new EventToCommandBehavior { EventName = "NavigationTypeChanged" };
            navigationTypeBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "NavigationTypeChangedCommand");
            navigationTypeBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("NavigationType", source: periodChanger));
            periodChanger.Behaviors.Add(navigationTypeBehavior);
            headerLayout.Children.Add(periodChanger);

            var separator = new BoxView
            {
                HorizontalOptions = LayoutOptions.Fill,
                HeightRequest = 1,
                BackgroundColor = Colors.DimGray,
                Margin = new Thickness(10, 2),
            };
            headerLayout.Children.Add(separator);

            periodSearcher.HorizontalOptions = LayoutOptions.Fill;
            periodSearcher.SetBinding(PeriodNextPreviewVisualComponent.CurrentRangesProperty, new Binding("Ranges", BindingMode.OneWayToSource));
            periodSearcher.SetBinding(PeriodNextPreviewVisualComponent.PeriodsCountProperty, new Binding("PeriodsCountField", BindingMode.TwoWay));
            periodSearcher.SetBinding(PeriodNextPreviewVisualComponent.NavigationTypeProperty, new Binding("NavigationTypeField", BindingMode.TwoWay));
            periodSearcher.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0));
            var rangesBehavior = new EventToCommandBehavior { EventName = "CurrentRangesChanged" };
            rangesBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "CurrentRangesChangeCommand");
            rangesBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("CurrentRanges", source: periodSearcher));
            periodSearcher.Behaviors.Add(rangesBehavior);
            headerLayout.Children.Add(periodSearcher);
            rootGrid.Children.Add(headerLayout);

            var noDataLabel = new Label
            {
                Text = "Нет данных",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Colors.DimGray,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            Grid.SetRow(noDataLabel, 1);
            noDataLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("FuelSeries", converter: visibleConverter));
            rootGrid.Children.Add(noDataLabel);

            var scrollView = new ScrollView { VerticalScrollBarVisibility = ScrollBarVisibility.Never };
            Grid.SetRow(scrollView, 1);
            scrollView.SetBinding(VisualElement.IsVisibleProperty, new Binding("FuelSeries", converter: invisibleConverter));

            var contentLayout = new VerticalStackLayout();

            var chart = new CartesianChart { HeightRequest = ScreenSize.ScreenHeigthPercent60 };
            chart.SetBinding(CartesianChart.SeriesProperty, "FuelSeries");
            chart.SetBinding(CartesianChart.XAxesProperty, "FuelXAxes");
            chart.SetBinding(CartesianChart.YAxesProperty, "FuelYAxes");
            chart.SetBinding(CartesianChart.ChartPointPointerDownCommandProperty, "DashboardClickCommand");
            chart.ChartPointPointerDown += CartesianChart_ChartPointPointerDown;
            chart.SetValue(RoundEffect.CornerRadiusProperty, 5f);
            chart.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0));
            contentLayout.Children.Add(chart);

            detailsGrid.SetValue(DataGrid.BorderThicknessProperty, new Thickness(2));
            detailsGrid.SetBinding(DataGrid.ItemsSourceProperty, "FuelDetailedField");
            detailsGrid.SetBinding(DataGrid.PullToRefreshCommandProperty, "GridRefreshCommand");
            detailsGrid.SetBinding(DataGrid.IsRefreshingProperty, "IsRefreshing");
            detailsGrid.SetValue(DataGrid.SelectionModeProperty, SelectionMode.None);
            detailsGrid.SetValue(DataGrid.RefreshingEnabledProperty, false);
            detailsGrid.SetValue(DataGrid.RowHeightProperty, 25);
            detailsGrid.SetValue(DataGrid.HeaderHeightProperty, 45);
            detailsGrid.SetValue(DataGrid.HeaderBackgroundProperty, new Color(0.8784314f, 0.9019608f, 0.972549f, 1f));
            detailsGrid.HeaderLabelStyle = (Style)FindStaticResource("labelStyle");
            detailsGrid.Margin = new Thickness(3);
            detailsGrid.BorderColor = (Color)FindStaticResource("Gray50");
            detailsGrid.HeightRequest = ScreenSize.ScreenHeigthPercent80;

            var regNumberColumn = new DataGridColumn { Title = "Рег. номер", Width = new GridLength(100), SortingEnabled = false };
            var regNumberTemplate = new DataTemplate();
            var regNumberLoader = new LicencePlateCellLoader { root = this, parentValues = new object[] { regNumberTemplate, regNumberColumn, detailsGrid, contentLayout, scrollView, rootGrid, this } };
            AssignTemplateScopes(regNumberLoader, pageScope, templateScopes);
            regNumberTemplate.LoadTemplate = regNumberLoader.LoadDataTemplate;
            regNumberColumn.CellTemplate = regNumberTemplate;
            detailsGrid.Columns.Add(regNumberColumn);

            var movingColumn = new DataGridColumn { Title = "Движ, л.", SortingEnabled = false };
            var movingTemplate = new DataTemplate();
            var movingLoader = new MovementConsumptionCellLoader { root = this, parentValues = new object[] { movingTemplate, movingColumn, detailsGrid, contentLayout, scrollView, rootGrid, this } };
            AssignTemplateScopes(movingLoader, pageScope, templateScopes);
            movingTemplate.LoadTemplate = movingLoader.LoadDataTemplate;
            movingColumn.CellTemplate = movingTemplate;
            detailsGrid.Columns.Add(movingColumn);

            var idleColumn = new DataGridColumn { Title = "Х/Х, л.", SortingEnabled = false };
            var idleTemplate = new DataTemplate();
            var idleLoader = new IdleConsumptionCellLoader { root = this, parentValues = new object[] { idleTemplate, idleColumn, detailsGrid, contentLayout, scrollView, rootGrid, this } };
            AssignTemplateScopes(idleLoader, pageScope, templateScopes);
            idleTemplate.LoadTemplate = idleLoader.LoadDataTemplate;
            idleColumn.CellTemplate = idleTemplate;
            detailsGrid.Columns.Add(idleColumn);

            var refuelColumn = new DataGridColumn { Width = new GridLength(50), Title = "+, л.", SortingEnabled = false };
            var refuelTemplate = new DataTemplate();
            var refuelLoader = new FillCellLoader { root = this, parentValues = new object[] { refuelTemplate, refuelColumn, detailsGrid, contentLayout, scrollView, rootGrid, this } };
            AssignTemplateScopes(refuelLoader, pageScope, templateScopes);
            refuelTemplate.LoadTemplate = refuelLoader.LoadDataTemplate;
            refuelColumn.CellTemplate = refuelTemplate;
            detailsGrid.Columns.Add(refuelColumn);

            var drainColumn = new DataGridColumn { Width = new GridLength(50), Title = "-, л.", SortingEnabled = false };
            var drainTemplate = new DataTemplate();
            var drainLoader = new DrainCellLoader { root = this, parentValues = new object[] { drainTemplate, drainColumn, detailsGrid, contentLayout, scrollView, rootGrid, this } };
            AssignTemplateScopes(drainLoader, pageScope, templateScopes);
            drainTemplate.LoadTemplate = drainLoader.LoadDataTemplate;
            drainColumn.CellTemplate = drainTemplate;
            detailsGrid.Columns.Add(drainColumn);

            contentLayout.Children.Add(detailsGrid);
            scrollView.Content = contentLayout;
            rootGrid.Children.Add(scrollView);
            Content = rootGrid;
        }

        /// <summary>
        /// Registers the element under its name in the given scope, so it can be looked up by that
        /// name later.
        /// </summary>
        private static void RegisterElement(INameScope scope, string name, Element element)
        {
            scope.RegisterName(name, element);
            // An already set StyleId is kept.
            element.StyleId ??= name;
        }

        private object FindStaticResource(string key)
        {
            // Page resources win over application resources for the same key.
            if (Resources.TryGetValue(key, out object value))
                return value;
            // With no current application, a key that is not in the page dictionary goes straight
            // to the exception below.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        private static void AssignTemplateScopes(object loader, NameScope pageScope, NameScope[] templateScopes)
        {
            foreach (FieldInfo field in loader.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Fields whose names lack "_scope" plus a number are left untouched.
                if (!field.Name.StartsWith("_scope", StringComparison.Ordinal)
                    || !int.TryParse(field.Name.Substring("_scope".Length), out int index))
                    continue;
                field.SetValue(loader, GetTemplateScope(index, pageScope, templateScopes));
            }
        }

        private static NameScope GetTemplateScope(int index, NameScope pageScope, NameScope[] templateScopes)
        {
            // Indices outside 17..55, and 38..40, share the page scope; every other run of three
            // indices gets its own template scope.
            if (index < 17 || index > 55 || (index >= 38 && index <= 40))
                return pageScope;
            // Each group of three indices maps to one scope, e.g. 20..22 gives group 1.
            int group = (index - 17) / 3;
            // Group 7 (38..40) has no entry, so later groups shift down one: index 41 gives group
            // 8 and slot 7, index 55 gives slot 11, the last of the twelve.
            return templateScopes[group < 7 ? group : group - 1];
        }
    }
}
