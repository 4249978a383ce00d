/*
 * Code-behind that builds this view's layout from its XAML, which is compiled at build time.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Microsoft.Maui.Controls.Xaml;

namespace Lormenex.Mobile.Views.PopupViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CarTrackPinInfoView
{
    public CarTrackPinInfoView()
    {
        // Elements named in the XAML stay unset until this generated method has run.
        InitializeComponent();
    }
}
