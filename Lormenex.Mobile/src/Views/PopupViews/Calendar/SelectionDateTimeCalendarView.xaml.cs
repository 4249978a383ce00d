/*
 * A popup whose content comes wholly from its own XAML markup.
 */
using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Views.PopupViews.Calendar;

public partial class SelectionDateTimeCalendarView : BasePopupView
{
	public SelectionDateTimeCalendarView()
	{
		InitializeComponent();
	}
}
