/*
 * Code-behind for a popup built on BasePopupView; it only loads its markup.
 */
using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Views.PopupViews;

public partial class SharedLinkPopupView : BasePopupView
{
	public SharedLinkPopupView()
	{
        // Builds the controls declared in the paired XAML file.
        InitializeComponent();
	}
}
