// Stand-in for Maui.DataGrid's DataGrid: a header row of column titles and one row per item, its cells made from the columns' templates.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;

namespace Maui.DataGrid;

public class DataGrid : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DataGrid), propertyChanged: OnItemsSourceChanged);

    /// <summary>
    /// PullToRefreshCommand, IsRefreshing and RefreshingEnabled are only stored in this stub. No
    /// pull gesture ever runs the command, unlike Maui.DataGrid, where pulling down the rows runs
    /// it.
    /// </summary>
    public static readonly BindableProperty PullToRefreshCommandProperty =
        BindableProperty.Create(nameof(PullToRefreshCommand), typeof(ICommand), typeof(DataGrid));

    public static readonly BindableProperty IsRefreshingProperty =
        BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(DataGrid), false, BindingMode.TwoWay);

    public static readonly BindableProperty RefreshingEnabledProperty =
        BindableProperty.Create(nameof(RefreshingEnabled), typeof(bool), typeof(DataGrid), true);

    /// <summary>
    /// SelectionMode is only stored here: rows cannot be selected, unlike Maui.DataGrid, where
    /// tapping a row selects it.
    /// </summary>
    public static readonly BindableProperty SelectionModeProperty =
        BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(DataGrid), SelectionMode.Single);

    public static readonly BindableProperty BorderThicknessProperty =
        BindableProperty.Create(nameof(BorderThickness), typeof(Thickness), typeof(DataGrid));

    public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(DataGrid));

    public static readonly BindableProperty RowHeightProperty =
        BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(DataGrid), 40);

    public static readonly BindableProperty HeaderHeightProperty =
        BindableProperty.Create(nameof(HeaderHeight), typeof(int), typeof(DataGrid), 40);

    public static readonly BindableProperty HeaderBackgroundProperty =
        BindableProperty.Create(nameof(HeaderBackground), typeof(Color), typeof(DataGrid));

    public static readonly BindableProperty HeaderLabelStyleProperty =
        BindableProperty.Create(nameof(HeaderLabelStyle), typeof(Style), typeof(DataGrid));

    public DataGrid()
    {
        Columns.CollectionChanged += (sender, e) => Rebuild();
    }

    public ObservableCollection<DataGridColumn> Columns { get; } = new();

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public ICommand PullToRefreshCommand
    {
        get => (ICommand)GetValue(PullToRefreshCommandProperty);
        set => SetValue(PullToRefreshCommandProperty, value);
    }

    public bool IsRefreshing
    {
        get => (bool)GetValue(IsRefreshingProperty);
        set => SetValue(IsRefreshingProperty, value);
    }

    public bool RefreshingEnabled
    {
        get => (bool)GetValue(RefreshingEnabledProperty);
        set => SetValue(RefreshingEnabledProperty, value);
    }

    public SelectionMode SelectionMode
    {
        get => (SelectionMode)GetValue(SelectionModeProperty);
        set => SetValue(SelectionModeProperty, value);
    }

    public Thickness BorderThickness
    {
        get => (Thickness)GetValue(BorderThicknessProperty);
        set => SetValue(BorderThicknessProperty, value);
    }

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }

    public int RowHeight
    {
        get => (int)GetValue(RowHeightProperty);
        set => SetValue(RowHeightProperty, value);
    }

    public int HeaderHeight
    {
        get => (int)GetValue(HeaderHeightProperty);
        set => SetValue(HeaderHeightProperty, value);
    }

    public Color HeaderBackground
    {
        get => (Color)GetValue(HeaderBackgroundProperty);
        set => SetValue(HeaderBackgroundProperty, value);
    }

    public Style HeaderLabelStyle
    {
        get => (Style)GetValue(HeaderLabelStyleProperty);
        set => SetValue(HeaderLabelStyleProperty, value);
    }

    private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var grid = (DataGrid)bindable;
        if (oldValue is INotifyCollectionChanged oldItems)
            oldItems.CollectionChanged -= grid.OnItemsChanged;
        if (newValue is INotifyCollectionChanged newItems)
            newItems.CollectionChanged += grid.OnItemsChanged;
        grid.Rebuild();
    }

    private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

    /// <summary>
    /// Lays out the header and every row again; each cell gets its row's item as binding context.
    /// </summary>
    private void Rebuild()
    {
        var table = new VerticalStackLayout { Padding = BorderThickness, BackgroundColor = BorderColor };
        var header = NewRow(HeaderHeight);
        header.BackgroundColor = HeaderBackground;
        for (int i = 0; i < Columns.Count; i++)
            header.Add(new Label { Text = Columns[i].Title, Style = HeaderLabelStyle }, i);
        table.Add(header);

        foreach (var item in ItemsSource ?? Array.Empty<object>())
        {
            var row = NewRow(RowHeight);
            for (int i = 0; i < Columns.Count; i++)
            {
                var content = Columns[i].CellTemplate?.CreateContent();
                var cell = content as View ?? (content as ViewCell)?.View;
                if (cell == null)
                    continue;
                cell.BindingContext = item;
                row.Add(cell, i);
            }
            table.Add(row);
        }
        Content = table;
    }

    private Grid NewRow(int height)
    {
        var row = new Grid { HeightRequest = height };
        foreach (var column in Columns)
            row.ColumnDefinitions.Add(new ColumnDefinition(column.Width));
        return row;
    }
}
