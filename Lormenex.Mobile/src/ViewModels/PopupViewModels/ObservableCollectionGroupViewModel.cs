/*
 * A generic observable collection for an expandable group that adds bindable flags for expansion
 * and loading, plus a stored item count.
 */
using Lormenex.Mobile.Core.Common;
using System.Collections.Generic;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class ObservableCollectionGroupViewModel<T> : ObservableRangeCollectionCommand<T>
{
    public bool IsExpanded
    {
        get =>  this.Get<bool>(false);
        set
        {
            Set(value);
        }
    }

    public bool IsLoading
    {
        get => this.Get<bool>(false);
        set => Set(value);
    }

    public int ItemsCount
    {
        get => this.Get<int>(0);
        set => Set(value);
    }


    public ObservableCollectionGroupViewModel(int count, IEnumerable<T> collection) : base(collection)
    {
        // ItemsCount comes from the caller's count, not from the collection, so it can differ from
        // the number of items actually held.
        ItemsCount = count;
    }
}
