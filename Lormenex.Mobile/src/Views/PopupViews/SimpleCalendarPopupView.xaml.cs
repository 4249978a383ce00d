/*
 * Builds a calendar popup's layout, then formats its calendar by the current culture.
 */
using Lormenex.Mobile.ViewModels.PopupViewModels;

namespace Lormenex.Mobile.Views.PopupViews;

public partial class SimpleCalendarPopupView
{
    public SimpleCalendarPopupView()
    {
        InitializeComponent();
        // Must follow InitializeComponent, which creates rangedCalendar.
        rangedCalendar.Culture = System.Globalization.CultureInfo.CurrentCulture;
    }
}
