// Stand-in for DevExpress.Maui.Editors' ComboBoxEdit: a drop-down that keeps its items and its selection by index and by item.
using System.Collections;
using System.Windows.Input;

namespace DevExpress.Maui.Editors;

/// <summary>
/// Not a Picker: a Picker drops a selected item that arrives before its items, and a view model
/// binds SelectedItem before ItemsSource.
/// </summary>
public class ComboBoxEdit : View
{
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(ComboBoxEdit), propertyChanged: OnItemsSourceChanged);

    public static readonly BindableProperty SelectedIndexProperty =
        BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(ComboBoxEdit), -1, BindingMode.TwoWay, propertyChanged: OnSelectedIndexChanged);

    public static readonly BindableProperty SelectedItemProperty =
        BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ComboBoxEdit), null, BindingMode.TwoWay, propertyChanged: OnSelectedItemChanged);

    public static readonly BindableProperty SelectionChangedCommandProperty =
        BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(ComboBoxEdit));

    /// <summary>
    /// LabelText and the four colours are only stored in this stub; DevExpress's ComboBoxEdit shows
    /// the label and paints its text, label and borders in these colours.
    /// </summary>
    public static readonly BindableProperty LabelTextProperty =
        BindableProperty.Create(nameof(LabelText), typeof(string), typeof(ComboBoxEdit));

    public static readonly BindableProperty TextColorProperty = EditorColors.Create<ComboBoxEdit>(nameof(TextColor));
    public static readonly BindableProperty FocusedLabelColorProperty = EditorColors.Create<ComboBoxEdit>(nameof(FocusedLabelColor));
    public static readonly BindableProperty FocusedBorderColorProperty = EditorColors.Create<ComboBoxEdit>(nameof(FocusedBorderColor));
    public static readonly BindableProperty BorderColorProperty = EditorColors.Create<ComboBoxEdit>(nameof(BorderColor));

    public IList ItemsSource
    {
        get => (IList)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public int SelectedIndex
    {
        get => (int)GetValue(SelectedIndexProperty);
        set => SetValue(SelectedIndexProperty, value);
    }

    public object SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    /// <summary>
    /// Runs when the selection moves from one item to another; the first item set does not run it.
    /// </summary>
    public ICommand SelectionChangedCommand
    {
        get => (ICommand)GetValue(SelectionChangedCommandProperty);
        set => SetValue(SelectionChangedCommandProperty, value);
    }

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public Color FocusedLabelColor
    {
        get => (Color)GetValue(FocusedLabelColorProperty);
        set => SetValue(FocusedLabelColorProperty, value);
    }

    public Color FocusedBorderColor
    {
        get => (Color)GetValue(FocusedBorderColorProperty);
        set => SetValue(FocusedBorderColorProperty, value);
    }

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }

    /// <summary>
    /// New items keep a selected item they hold; otherwise the selected index picks the item.
    /// </summary>
    private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var combo = (ComboBoxEdit)bindable;
        var index = combo.IndexOf(combo.SelectedItem);
        if (index >= 0)
            combo.SelectedIndex = index;
        else
            OnSelectedIndexChanged(combo, null, combo.SelectedIndex);
    }

    private static void OnSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var combo = (ComboBoxEdit)bindable;
        var index = (int)newValue;
        if (combo.ItemsSource != null && index >= 0 && index < combo.ItemsSource.Count)
            combo.SelectedItem = combo.ItemsSource[index];
    }

    private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var combo = (ComboBoxEdit)bindable;
        var index = combo.IndexOf(newValue);
        if (index >= 0)
            combo.SelectedIndex = index;
        if (oldValue != null && combo.SelectionChangedCommand?.CanExecute(newValue) == true)
            combo.SelectionChangedCommand.Execute(newValue);
    }

    private int IndexOf(object item) => item == null || ItemsSource == null ? -1 : ItemsSource.IndexOf(item);
}
