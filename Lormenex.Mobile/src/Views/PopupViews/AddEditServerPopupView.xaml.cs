/*
 * Code-behind for a popup whose XAML is compiled at build time; its constructor only builds the
 * declared controls.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui.Controls.Xaml;

namespace Lormenex.Mobile.Views.PopupViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AddEditServerPopupView : BasePopupView
{
    public AddEditServerPopupView()
    {
        // Generated from the paired XAML file; without this call the popup would show none of its
        // markup.
        InitializeComponent();
    }
}
