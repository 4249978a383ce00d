/*
 * An ObservableCollection that also keeps named property values in a thread-safe dictionary, so
 * derived classes can declare bindable properties whose getters and setters call Get and Set with
 * the caller's member name as the key. Set raises PropertyChanging before the store and
 * PropertyChanged after it.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Lormenex.Mobile.MAUIVM.Core.BaseObjects;

public class ObservableCollectionBinding<T> : ObservableCollection<T>, INotifyPropertyChanged, INotifyPropertyChanging
{
    public event PropertyChangedEventHandler PropertyChanged;
    public event PropertyChangingEventHandler PropertyChanging;

    private readonly ConcurrentDictionary<string, object> _properties = new();
    /// <summary>
    /// When false, Set still stores values but raises neither event.
    /// </summary>
    protected bool CallPropertyChangeEvent { get; set; } = true;

    public ObservableCollectionBinding(IEnumerable<T> collection) : base(collection)
    {
    }

    [NotifyPropertyChangedInvocator]
    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected void OnPropertyChanging([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
    }

    /// <summary>
    /// Forwards the base collection's own notifications, such as Count changes, to this class's
    /// PropertyChanged event as well.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        PropertyChanged?.Invoke(this, e);
    }

    /// <summary>
    /// An unknown name stores defValue, so it sticks: Get(5) then Get(7) both return 5 until Set
    /// changes it.
    /// </summary>
    protected T0 Get<T0>(T0 defValue = default(T0), [CallerMemberName] string name = null)
    {
        if (string.IsNullOrEmpty(name))
            return defValue;
        if (_properties.TryGetValue(name, out var val))
            return (T0)val;

        _properties.AddOrUpdate(name, defValue, (s, o) => defValue);
        return defValue;
    }

    /// <summary>
    /// Returns false without events when the stored value equals the new one; a name with nothing
    /// stored always counts as changed.
    /// </summary>
    protected bool Set(object value, [CallerMemberName] string name = null)
    {
        if (string.IsNullOrEmpty(name))
            return false;
        if (_properties.TryGetValue(name, out var val))
            if (Equals(value, val))
                return false;

        if (CallPropertyChangeEvent)
            OnPropertyChanging(name);
        _properties.AddOrUpdate(name, value, (s, o) => value);
        if (CallPropertyChangeEvent)
            OnPropertyChanged(name);
        return true;
    }
}
