using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.Models.Entitys;
using System;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class EventSelector : Bindable
{
    /// <summary>
    /// Наименованиие типа события
    /// </summary>
    public string Name { get => Get<string>(); set => Set(value); }

    /// <summary>
    /// Тип события
    /// </summary>
    public EventType EventType { get => Get<EventType>(); set => Set(value); }

    /// <summary>
    /// Состояние выбора типа события
    /// </summary>
    public bool IsSelected { get => Get<bool>(); set { Set(value); OnSelectedEvent(value); } }

    public event EventHandler<bool> OnSelected;

    public void OnSelectedEvent(bool value)
    {
        OnSelected?.Invoke(this, value);
    }
}
