/*
 * Code-behind for a popup view whose constructor loads the layout from the partial class's XAML.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Views.PopupViews;

public partial class EventHistoryFilterPopupView : BasePopupView
{
    public EventHistoryFilterPopupView()
    {
        // Builds the controls declared in XAML, so they exist only after this call.
        InitializeComponent();
    }
}
