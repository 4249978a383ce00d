/*
 * Builds the car filter popup in code: a header with a favourites button and two tappable
 * selectors above a tab view with a hidden tab header. Each tab shows a grouped virtualized list,
 * one by group field and one by type field.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Lormenex.Mobile.Core.CustomElements;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;
using SyroNex.Popups;
using SyroNex.TabView;
using SyroNex.VirtualizeListView;

namespace Lormenex.Mobile.Views.PopupViews {

public partial class CarFilterView : BasePopupView {

    /// <summary>
    /// Both "all" checkboxes bind two-way to the same AllCarSelected property, so checking one also
    /// updates the other.
    /// </summary>
    [MemberNotNull("carFilterView")]
    [MemberNotNull("bvGroup")]
    [MemberNotNull("bvType")]
    [MemberNotNull("tabCars")]
    [MemberNotNull("groupAll")]
    [MemberNotNull("typeAll")]
    private void InitializeComponent() {
        INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);

        var rootGrid = new Grid {
            RowDefinitions = {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };

        bvGroup = new BoxView {
            HeightRequest = 3d,
            Margin = new Thickness(5d, 0d, 5d, 0d),
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        bvType = new BoxView {
            HeightRequest = 3d,
            Margin = new Thickness(5d, 0d, 5d, 0d),
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        tabCars = new TabView();
        groupAll = new CommandCheckBox();
        typeAll = new CommandCheckBox();

        void Register(string name, Element element) {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
                element.StyleId = name;
        }
        Register("carFilterView", this);
        Register("bvGroup", bvGroup);
        Register("bvType", bvType);
        Register("tabCars", tabCars);
        Register("groupAll", groupAll);
        Register("typeAll", typeAll);
        carFilterView = this;

        this.SetBinding(PopupPage.BackgroundClickedCommandProperty, "BackgroundClickCommand");
        BindingContext = new CarFilterViewModel();
        rootGrid.BackgroundColor = FindResourceColor("WhiteSmoke");

        // Header: favourites star and the two tab selectors
        var headerGrid = new Grid {
            ColumnDefinitions = {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            },
            Margin = new Thickness(5d, 10d)
        };

        var favouriteButton = new ImageButton {
            Margin = new Thickness(10d, 0d, 10d, 0d),
            HeightRequest = 30d,
            WidthRequest = 32d,
            BackgroundColor = Colors.Transparent,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(favouriteButton, 0);
        favouriteButton.SetBinding(ImageButton.SourceProperty, new Binding("FavouriteStarIcon",
            source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CarFilterViewModel))));
        favouriteButton.SetBinding(ImageButton.CommandProperty, new Binding("FavouriteStarCommand",
            source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CarFilterViewModel))));
        headerGrid.Children.Add(favouriteButton);

        var groupSelector = new VerticalStackLayout {
            HorizontalOptions = LayoutOptions.Fill,
            Spacing = 10d
        };
        Grid.SetColumn(groupSelector, 1);
        var groupTap = new TapGestureRecognizer();
        groupTap.Tapped += TapGestureRecognizer_Tapped;
        groupSelector.GestureRecognizers.Add(groupTap);
        groupSelector.Children.Add(new Label {
            TextColor = Colors.DimGray,
            FontSize = Device.GetNamedSize(NamedSize.Header, typeof(Label)),
            Text = "ГРУППА",
            InputTransparent = true,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center
        });
        groupSelector.Children.Add(bvGroup);
        headerGrid.Children.Add(groupSelector);

        var typeSelector = new VerticalStackLayout {
            HorizontalOptions = LayoutOptions.Fill,
            Spacing = 10d
        };
        Grid.SetColumn(typeSelector, 2);
        var typeTap = new TapGestureRecognizer();
        typeTap.Tapped += TapGestureRecognizer_Tapped_1;
        typeSelector.GestureRecognizers.Add(typeTap);
        typeSelector.Children.Add(new Label {
            TextColor = Colors.DimGray,
            FontSize = Device.GetNamedSize(NamedSize.Header, typeof(Label)),
            Text = "ТИП",
            InputTransparent = true,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center
        });
        typeSelector.Children.Add(bvType);
        headerGrid.Children.Add(typeSelector);

        rootGrid.Children.Add(headerGrid);

        // Tabs
        Grid.SetRow(tabCars, 1);
        tabCars.SetValue(TabView.HeaderHeightRequestProperty, 0d);
        tabCars.HorizontalOptions = LayoutOptions.Fill;
        tabCars.SetValue(TabView.SelectedTabIndexProperty, 0);

        // Tab grouped by group field
        var groupTab = new TabViewItem { HorizontalOptions = LayoutOptions.Fill };
        var groupTabGrid = new Grid {
            RowDefinitions = {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };

        var groupAllHeader = new Grid {
            Padding = new Thickness(5d),
            HeightRequest = 32d,
            ColumnDefinitions = {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(32d)),
                new ColumnDefinition(new GridLength(2d))
            }
        };
        Grid.SetRow(groupAllHeader, 0);

        var groupAllLabel = new Label {
            Margin = new Thickness(5d, 1d, 1d, 0d),
            LineBreakMode = LineBreakMode.WordWrap,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Start,
            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            InputTransparent = true,
            Text = "Все ТС"
        };
        Grid.SetColumn(groupAllLabel, 0);
        groupAllHeader.Children.Add(groupAllLabel);

        var groupCountLayout = new StackLayout {
            Orientation = StackOrientation.Horizontal,
            Spacing = 0d
        };
        Grid.SetColumn(groupCountLayout, 1);
        groupCountLayout.Children.Add(new ActivityIndicator {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        });
        var groupCountLabel = new Label {
            Margin = new Thickness(5d, 1d, 1d, 1d),
            HorizontalOptions = LayoutOptions.StartAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Start,
            InputTransparent = true
        };
        groupCountLabel.SetBinding(Label.TextProperty, "ObjectCount");
        groupCountLayout.Children.Add(groupCountLabel);
        groupAllHeader.Children.Add(groupCountLayout);

        Grid.SetColumn(groupAll, 2);
        groupAll.HorizontalOptions = LayoutOptions.Center;
        groupAll.VerticalOptions = LayoutOptions.Center;
        groupAll.WidthRequest = 28d;
        groupAll.HeightRequest = 28d;
        groupAll.Color = FindResourceColor("Primary");
        groupAll.BackgroundColor = Colors.White;
        groupAll.SetBinding(CheckBox.IsCheckedProperty, new Binding("AllCarSelected", BindingMode.TwoWay));
        groupAll.SetBinding(CommandCheckBox.CheckedChangedCommandProperty, "AllCarForGroupCheckedChangedCommand");
        groupAll.SetBinding(CommandCheckBox.CheckedChangedCommandParameterProperty, new Binding("IsChecked", source: groupAll));
        groupAllHeader.Children.Add(groupAll);
        groupTabGrid.Children.Add(groupAllHeader);

        var groupList = new VirtualizeListView();
        Grid.SetRow(groupList, 1);
        groupList.SetBinding(VirtualizeListView.ItemsSourceProperty, "ObjectsGroupedByGroupField");
        groupList.SetValue(VirtualizeListView.IsGroupedProperty, true);
        groupList.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
        groupList.Padding = new Thickness(5d);
        groupList.SetValue(VirtualizeListView.ItemsLayoutProperty, new LinearLayout { ItemSpacing = 2d });

        var groupHeaderTemplate = new DataTemplate();
        groupHeaderTemplate.LoadTemplate = new GroupFieldHeaderTemplate(this, nameScope,
            new object[] { groupHeaderTemplate, groupList, groupTabGrid, groupTab, tabCars, rootGrid, this }).LoadDataTemplate;
        groupList.SetValue(VirtualizeListView.GroupHeaderTemplateProperty, groupHeaderTemplate);

        var groupItemTemplate = new DataTemplate();
        groupItemTemplate.LoadTemplate = new GroupFieldItemTemplate(this, nameScope,
            new object[] { groupItemTemplate, groupList, groupTabGrid, groupTab, tabCars, rootGrid, this }).LoadDataTemplate;
        groupList.SetValue(VirtualizeListView.ItemTemplateProperty, groupItemTemplate);

        groupTabGrid.Children.Add(groupList);
        groupTab.Content = groupTabGrid;
        tabCars.Tabs.Add(groupTab);

        // Tab grouped by type field
        var typeTab = new TabViewItem { HorizontalOptions = LayoutOptions.Fill };
        var typeTabGrid = new Grid {
            RowDefinitions = {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };

        var typeAllHeader = new Grid {
            Padding = new Thickness(5d),
            ColumnDefinitions = {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(32d)),
                new ColumnDefinition(new GridLength(2d))
            }
        };
        Grid.SetRow(typeAllHeader, 0);

        var typeAllLabel = new Label {
            Margin = new Thickness(5d, 1d, 1d, 0d),
            LineBreakMode = LineBreakMode.WordWrap,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Start,
            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            InputTransparent = true,
            Text = "Все ТС"
        };
        Grid.SetColumn(typeAllLabel, 0);
        typeAllHeader.Children.Add(typeAllLabel);

        var typeCountLayout = new StackLayout {
            Orientation = StackOrientation.Horizontal,
            Spacing = 0d
        };
        Grid.SetColumn(typeCountLayout, 1);
        typeCountLayout.Children.Add(new ActivityIndicator {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        });
        var typeCountLabel = new Label {
            Margin = new Thickness(5d, 1d, 1d, 1d),
            HorizontalOptions = LayoutOptions.StartAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Start,
            InputTransparent = true
        };
        typeCountLabel.SetBinding(Label.TextProperty, "ObjectCount");
        typeCountLayout.Children.Add(typeCountLabel);
        typeAllHeader.Children.Add(typeCountLayout);

        Grid.SetColumn(typeAll, 2);
        typeAll.HorizontalOptions = LayoutOptions.Center;
        typeAll.VerticalOptions = LayoutOptions.Center;
        typeAll.WidthRequest = 28d;
        typeAll.HeightRequest = 28d;
        typeAll.Color = FindResourceColor("Primary");
        typeAll.BackgroundColor = Colors.White;
        typeAll.SetBinding(CheckBox.IsCheckedProperty, new Binding("AllCarSelected", BindingMode.TwoWay));
        typeAll.SetBinding(CommandCheckBox.CheckedChangedCommandProperty, "AllCarForTypeCheckedChangedCommand");
        typeAll.SetBinding(CommandCheckBox.CheckedChangedCommandParameterProperty, new Binding("IsChecked", source: typeAll));
        typeAllHeader.Children.Add(typeAll);
        typeTabGrid.Children.Add(typeAllHeader);

        var typeList = new VirtualizeListView();
        Grid.SetRow(typeList, 1);
        typeList.SetBinding(VirtualizeListView.ItemsSourceProperty, "ObjectsGroupedByTypeField");
        typeList.SetValue(VirtualizeListView.IsGroupedProperty, true);
        typeList.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
        typeList.Padding = new Thickness(5d);
        typeList.SetValue(VirtualizeListView.ItemsLayoutProperty, new LinearLayout { ItemSpacing = 2d });

        var typeHeaderTemplate = new DataTemplate();
        typeHeaderTemplate.LoadTemplate = new TypeFieldHeaderTemplate(this, nameScope,
            new object[] { typeHeaderTemplate, typeList, typeTabGrid, typeTab, tabCars, rootGrid, this }).LoadDataTemplate;
        typeList.SetValue(VirtualizeListView.GroupHeaderTemplateProperty, typeHeaderTemplate);

        var typeItemTemplate = new DataTemplate();
        typeItemTemplate.LoadTemplate = new TypeFieldItemTemplate(this, nameScope,
            new object[] { typeItemTemplate, typeList, typeTabGrid, typeTab, tabCars, rootGrid, this }).LoadDataTemplate;
        typeList.SetValue(VirtualizeListView.ItemTemplateProperty, typeItemTemplate);

        typeTabGrid.Children.Add(typeList);
        typeTab.Content = typeTabGrid;
        tabCars.Tabs.Add(typeTab);

        rootGrid.Children.Add(tabCars);
        Content = rootGrid;
    }

    /// <summary>
    /// Searches the page's resources first, then the application's. A key found in neither throws
    /// KeyNotFoundException.
    /// </summary>
    private Color FindResourceColor(string key) {
        if (Resources.TryGetValue(key, out object value))
            return (Color)value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return (Color)value;
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }
}
}
