using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Lormenex.Mobile.MAUIVM.Core.BaseObjects
{
    /// <summary>
    /// Base for bindable objects whose properties are stored by name and raise their change events
    /// through Get and Set.
    /// </summary>
    public abstract class Bindable : ObservableObject
    {
        private readonly ConcurrentDictionary<string, object> _properties = new();

        /// <summary>
        /// The first read stores the default, so later reads return it even when another default
        /// is passed.
        /// </summary>
        protected T Get<T>(T defaultValue = default, [CallerMemberName] string name = null)
        {
            if (string.IsNullOrEmpty(name))
                return defaultValue;
            return (T)_properties.GetOrAdd(name, defaultValue);
        }

        /// <summary>
        /// Assigning an equal value returns false and raises no events.
        /// </summary>
        protected bool Set(object value, [CallerMemberName] string name = null)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            if (_properties.TryGetValue(name, out var old) && Equals(value, old))
                return false;

            OnPropertyChanging(name);
            _properties[name] = value;
            OnPropertyChanged(name);
            return true;
        }
    }
}
