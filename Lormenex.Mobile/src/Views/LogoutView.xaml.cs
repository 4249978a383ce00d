/*
 * Page code-behind deriving from the shared base page, with its XAML compiled at build time.
 */
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui.Controls.Xaml;

namespace Lormenex.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutView : BaseContentPageView
    {
        public LogoutView()
        {
            // Builds the controls declared in the XAML; they don't exist before this call.
            InitializeComponent();
        }
    }
}
