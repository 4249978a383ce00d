// Stand-in for SyroNex.VirtualizeListView's ObservableRangeCollection<T>: an observable collection that adds or replaces many items with one notification.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace SyroNex.VirtualizeListView;

public class ObservableRangeCollection<T> : ObservableCollection<T>
{
    public ObservableRangeCollection() { }

    public ObservableRangeCollection(IEnumerable<T> collection) : base(collection) { }

    /// <summary>
    /// Appends the items and raises one Reset instead of one Add per item.
    /// </summary>
    public void AddRange(IEnumerable<T> collection)
    {
        CheckReentrancy();
        foreach (var item in collection)
            Items.Add(item);
        RaiseReset();
    }

    /// <summary>
    /// Clears the collection, then fills it with the items, with one Reset.
    /// </summary>
    public void ReplaceRange(IEnumerable<T> collection)
    {
        CheckReentrancy();
        var items = collection.ToList();
        Items.Clear();
        foreach (var item in items)
            Items.Add(item);
        RaiseReset();
    }

    private void RaiseReset()
    {
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
}
