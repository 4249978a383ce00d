// Stand-in for SyroNex.VirtualizeListView's VirtualizeListView: a CollectionView with padding, a tap command and a threshold command.
using System.Windows.Input;

namespace SyroNex.VirtualizeListView;

public class VirtualizeListView : CollectionView
{
    public static readonly BindableProperty PaddingProperty =
        BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(VirtualizeListView), default(Thickness));

    public static readonly BindableProperty ItemTapCommandProperty =
        BindableProperty.Create(nameof(ItemTapCommand), typeof(ICommand), typeof(VirtualizeListView));

    /// <summary>
    /// Runs when the list nears its end; it is the CollectionView's threshold command under this name.
    /// </summary>
    public static readonly BindableProperty ThresholdCommandProperty =
        BindableProperty.Create(nameof(ThresholdCommand), typeof(ICommand), typeof(VirtualizeListView),
            propertyChanged: (bindable, oldValue, newValue) =>
                ((VirtualizeListView)bindable).RemainingItemsThresholdReachedCommand = (ICommand)newValue);

    public Thickness Padding
    {
        get => (Thickness)GetValue(PaddingProperty);
        set => SetValue(PaddingProperty, value);
    }

    public ICommand ItemTapCommand
    {
        get => (ICommand)GetValue(ItemTapCommandProperty);
        set => SetValue(ItemTapCommandProperty, value);
    }

    public ICommand ThresholdCommand
    {
        get => (ICommand)GetValue(ThresholdCommandProperty);
        set => SetValue(ThresholdCommandProperty, value);
    }

    public VirtualizeListView()
    {
        SelectionMode = SelectionMode.Single;
        SelectionChanged += OnItemTapped;
    }

    /// <summary>
    /// A tapped row selects its item: the item goes to ItemTapCommand and the selection is cleared,
    /// so the same row can be tapped again.
    /// </summary>
    private void OnItemTapped(object sender, SelectionChangedEventArgs e)
    {
        if (SelectedItem is null)
            return;

        var item = SelectedItem;
        SelectedItem = null;
        if (ItemTapCommand?.CanExecute(item) == true)
            ItemTapCommand.Execute(item);
    }
}
