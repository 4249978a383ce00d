/*
 * Popup view whose constructor builds the layout declared in its XAML.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Views.BaseViews;
using DevExpress.Maui.Controls;

namespace Lormenex.Mobile.Views.PopupViews;

public partial class SharedLinkNewPopupView : BasePopupView
{
    public SharedLinkNewPopupView()
    {
        // Named XAML controls stay null until this call creates them.
        InitializeComponent();
    }
}
