/*
 * Code-behind that only loads the XAML layout of this BasePopupView subclass.
 */
using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Views.PopupViews;

public partial class StandartMapPinCarInfoView : BasePopupView
{
	public StandartMapPinCarInfoView()
	{
		InitializeComponent();
	}
}
