/*
 * Lets the user choose which event types to keep in the event history filter. A dictionary of
 * event type to selected state arrives as a navigation parameter and becomes a name-sorted list of
 * EventSelector items, each with a localized name and a handler that keeps the AllItemsSelected
 * switch in step. The switch's command and the item handler guard each other, through
 * _isSetAllItems and by detaching handlers, so neither change cascades back into the other. OK
 * returns a new dictionary of the current states; Cancel returns null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.MAUIVM.Commands;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class EventHistoryFilterPopupViewModel : BasePopupViewModel
{
    private Localization.Localization _localization;
    private CarsEventHistoryRepository _carsEventHistoryRepository;

    public string TitleField { get => Get<string>(); set => Set(value); }
    public string OkField { get => Get<string>(); set => Set(value); }
    public string CancelField { get => Get<string>(); set => Set(value); }
    public bool AllItemsSelected
    {
        get => Get<bool>();
        set
        {
            Set(value);
        }
    }

    /// <summary>
    /// Each item's handler is detached while IsSelected is set and reattached afterwards, so the
    /// bulk change does not call back into TmpSelectorOnSelected once per item.
    /// </summary>
    private void SetAllItems(bool value)
    {
        EventSelectionField.ForEach(val =>
        {
            val.OnSelected -= TmpSelectorOnSelected;
            val.IsSelected = value;
            val.OnSelected += TmpSelectorOnSelected;
        });
    }

    public ObservableCollection<EventSelector> EventSelectionField { get => Get<ObservableCollection<EventSelector>>(); set => Set(value); }
    public ICommand AllItemsToggledChangeCommand => MakeAsyncCommand<bool>(AllItemsToggledChangeCommandMethod);

    public ICommand OkCommand => MakeAsyncCommand(OkCommandMethod);
    /// <summary>
    /// False only while TmpSelectorOnSelected updates AllItemsSelected; the all-items command does
    /// nothing during that time.
    /// </summary>
    private bool _isSetAllItems = true;

    public EventHistoryFilterPopupViewModel()
    {
        EventSelectionField = new ObservableCollection<EventSelector>();
        _localization = new ();
        _carsEventHistoryRepository = new CarsEventHistoryRepository();
    }

    public override void OnSetNavigationParams()
    {
        TitleField = GetParameter<string>("Title");
        var tmpCol = GetParameter<Dictionary<EventType, bool>>("EventTypeFilter");
        // With an empty dictionary the list stays empty and AllItemsSelected keeps its default of
        // false.
        if (tmpCol.Count > 0)
        {
            List<EventSelector> eventTypeSelector = new List<EventSelector>();
            foreach (var tmpkeyval in tmpCol)
            {
                var selector = new EventSelector()
                {
                    EventType = tmpkeyval.Key,
                    IsSelected = tmpkeyval.Value,
                    Name = _localization[CarsEventHistoryRepository.GetNameByType(tmpkeyval.Key)]
                };
                selector.OnSelected += TmpSelectorOnSelected;
                eventTypeSelector.Add(selector);
            }
            // The switch starts on only when every item is selected.
            AllItemsSelected = eventTypeSelector.All(val => val.IsSelected);
            EventSelectionField = eventTypeSelector.OrderBy(val => val.Name).ToObservableCollection();
        }
        OkField = GetParameter<string>("OkField");
        CancelField = GetParameter<string>("CancelField");
        base.OnSetNavigationParams();
    }

    private void TmpSelectorOnSelected(object sender, bool value)
    {
        // With three selected items, unticking one sets AllItemsSelected to false. If the switch's
        // command fires during that assignment, it sees the flag off and leaves the other two
        // items selected.
        _isSetAllItems = false;
        AllItemsSelected = EventSelectionField.All(val => val.IsSelected);
        _isSetAllItems = true;
    }

    private Task OkCommandMethod()
    {
        var filters = new Dictionary<EventType, bool>();
        foreach (var item in EventSelectionField)
        {
            // Keys are unique because they come from the input dictionary's keys, so Add does not
            // throw here.
            filters.Add(item.EventType, item.IsSelected);
        }
        OnDismiss(new DialogResult<Dictionary<EventType, bool>>(filters));
        return Task.CompletedTask;
    }

    public override Task CancelCommandMethod()
    {
        OnDismiss(new DialogResult<Dictionary<EventType, bool>>(null));
        return Task.CompletedTask;
    }

    private Task AllItemsToggledChangeCommandMethod(bool value)
    {
        if (_isSetAllItems)
            SetAllItems(value);
        return Task.CompletedTask;
    }
}
