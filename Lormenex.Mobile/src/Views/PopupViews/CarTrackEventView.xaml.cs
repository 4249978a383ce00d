/*
 * Popup view whose code-behind only builds its XAML-declared layout on construction.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Views.PopupViews;

public partial class CarTrackEventView : BasePopupView
{
	public CarTrackEventView()
	{
		InitializeComponent();
	}
}
