/*
 * A popup whose content comes wholly from its XAML markup.
 */
using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Views.PopupViews.Calendar;

public partial class SelectionRangeCalendarView : BasePopupView
{
	public SelectionRangeCalendarView()
	{
		InitializeComponent();
	}
}
