/*
 * Code-behind for a tab view deriving from LazzyContentView, with XAML compiled at build time.
 */
namespace Lormenex.Mobile.Views;

using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui.Controls.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SelectedCarDashboardsTabView : LazzyContentView {
	public SelectedCarDashboardsTabView()
	{
		// Builds the controls declared in the XAML; without this call the view stays empty.
		InitializeComponent();
	}
}
