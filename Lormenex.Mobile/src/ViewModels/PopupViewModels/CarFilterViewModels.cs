/*
 * Row view models for a car filter popup. A group header and a car type header each carry their
 * model item and a checkbox state. A generic item row pairs any object with a group key, a title,
 * a check state and a collection of CarCheckElement children.
 */
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.FiltrationElements;
using System;
using System.Collections.Generic;

namespace Lormenex.Mobile.ViewModels.PopupViewModels
{
    public class CarFilterGroupViewModel : GroupViewModel
    {
        public ObjectGroup Group { get; private set; }
        public bool IsChecked
        {
            get => Get<bool>();
            set => Set(value);
        }
        public CarFilterGroupViewModel(ObjectGroup group, int count, bool isExpand) : base(count, isExpand)
        {
            Group = group;
        }
    }
    public class CarFilterTypeViewModel : GroupViewModel
    {
        public CarType CarType { get; private set; }
        public bool IsChecked
        {
            get => Get<bool>();
            set => Set(value);
        }
        public CarFilterTypeViewModel(CarType type, int count, bool isExpand) : base(count, isExpand)
        {
            CarType = type;
        }
    }
    /// <summary>
    /// T is the type of the wrapped Object; count and collection are passed straight to the base.
    /// Title and IsChecked use the base Get/Set storage, while GroupKey and Object are plain
    /// properties.
    /// </summary>
    public class CarFilterObjectViewModel<T> : ObservableCollectionGroupViewModel<CarCheckElement>
    {
        public string GroupKey { get; set; }
        public string Title
        {
            get => Get<string>();
            set => Set(value);
        }
        public bool IsChecked
        {
            get => Get<bool>();
            set => Set(value);
        }
        public T Object { get; private set; }
        public CarFilterObjectViewModel(T @object, string groupKey, string title, int count, IEnumerable<CarCheckElement> collection) : base(count, collection) 
        {
            Object = @object;
            GroupKey = groupKey;
            Title = title;
        }
    }
}
