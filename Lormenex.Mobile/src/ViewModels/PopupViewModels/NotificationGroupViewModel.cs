/*
 * Represents one titled group of notifications whose identity is its GroupKey. Two groups with the
 * same key are equal whatever their title or items, and the hash code uses the same key, so
 * equality and hashing agree in hashed collections.
 */
using Lormenex.Mobile.Core.Common;
using Lormenex.Mobile.Models.ViewObjects;
using System.Collections.Generic;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class NotificationGroupViewModel : ObservableCollectionGroupViewModel<NotificationDataViewObject>
{
    /// <summary>
    /// A plain property with no change notification, unlike the bindable Title.
    /// </summary>
    public string GroupKey { get; set; }

    public string Title
    {
        get => this.Get<string>(null);
        set => Set(value);
    }

    public NotificationGroupViewModel(string groupKey, string title, int count, List<NotificationDataViewObject> currentList) : base(count, currentList)
    {
        Title = title;
        GroupKey = groupKey;
    }

    public override bool Equals(object obj)
    {
        if (obj is null || !(obj is NotificationGroupViewModel))
        {
            return false;
        }else
        {
            var result = (NotificationGroupViewModel)obj;

            return GroupKey == result.GroupKey;
        }
    }

    public override int GetHashCode()
    {
        return GroupKey.GetHashCode();
    }
}
