/*
 * Holds a group header's item count, loading flag and expanded state; IsExpand raises
 * ExpandChenged on every assignment, even when the value does not change.
 */
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using System;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class GroupViewModel : BindableCommand
{
    private bool _isExpand;
    public bool IsExpand { get => _isExpand; set { _isExpand = value; ExpandChenged?.Invoke(this, _isExpand); } }
    public bool IsLoading { get => Get<bool>(); set => Set(value); }
    public int Count { get => Get<int>(); set => Set(value); }
    public GroupViewModel(int count, bool isExpand)
    {
        Count = count;
        IsExpand = isExpand;
    }
    public event EventHandler<bool> ExpandChenged;
}
