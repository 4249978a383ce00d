/*
 * Code-behind for a popup view derived from BasePopupView, built from its XAML markup.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Views.PopupViews;

public partial class DescriptionDialogView : BasePopupView
{
	public DescriptionDialogView()
	{
		// Builds the controls declared in the paired XAML file.
		InitializeComponent();
	}
}
