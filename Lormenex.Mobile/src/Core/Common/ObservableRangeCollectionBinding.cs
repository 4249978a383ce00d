/*
 * Adds property-change notification to a range collection by keeping property values in a
 * dictionary keyed by property name. Subclass properties call Get and Set, which use the caller's
 * member name as the key. Set raises PropertyChanging before storing a value and PropertyChanged
 * after it.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SyroNex.VirtualizeListView;

namespace Lormenex.Mobile.Core.Common;

public class ObservableRangeCollectionBinding<T> : ObservableRangeCollection<T> , INotifyPropertyChanged, INotifyPropertyChanging
{
   
    public ObservableRangeCollectionBinding(IEnumerable<T> collection) : base(collection) { }

    private readonly ConcurrentDictionary<string, object> _properties = new ConcurrentDictionary<string, object>();

    /// <summary>
    /// When false, Set still stores the value but raises neither event.
    /// </summary>
    protected bool CallPropertyChangeEvent { get; set; } = true;

    public event PropertyChangingEventHandler PropertyChanging;

    protected void OnPropertyChanging([CallerMemberName] string propertyName = null)
    {
        PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
    }

    /// <summary>
    /// The first read of a name stores defValue and returns it. Later reads return the stored value
    /// cast to T0, so a different default passed later is ignored. An empty name returns defValue
    /// without storing it.
    /// </summary>
    protected T0 Get<T0>(T0 defValue = default, [CallerMemberName] string name = null)
    {
        if (string.IsNullOrEmpty(name)) return defValue;
        if (_properties.TryGetValue(name, out var value))
        {
            return (T0)value;
        }

        _properties.AddOrUpdate(name, defValue, (s, o) => defValue);
        return defValue;
    }

    /// <summary>
    /// Returns false and raises nothing when the stored value is equal by object.Equals. A name
    /// that has never been stored counts as a change even if the value is the type's default.
    /// Returns true after storing.
    /// </summary>
    protected bool Set(object value, [CallerMemberName] string name = null)
    {
        if (string.IsNullOrEmpty(name)) return false;
        if (_properties.TryGetValue(name, out var orig))
            if (Equals(value, orig))
                return false;

        if (CallPropertyChangeEvent)
        {
            OnPropertyChanging(name);
        }

        _properties.AddOrUpdate(name, value, (s, o) => value);
        if (CallPropertyChangeEvent)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(name));
        }

        return true;
    }


    
}
