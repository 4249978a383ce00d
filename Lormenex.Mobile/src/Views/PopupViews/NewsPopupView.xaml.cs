using Lormenex.Mobile.ViewModels.PopupViewModels;

namespace Lormenex.Mobile.Views.PopupViews;
public partial class NewsPopupView
{
    public NewsPopupView()
    {
        InitializeComponent();
		
    }

	private async void WebView_Navigating(object? sender, WebNavigatingEventArgs e)
	{
		if(e?.Url?.StartsWith("file://") == true)
			return;

        // Cancelling stops the web view from loading the external page itself.
        if (e != null) e.Cancel = true;
		await Launcher.OpenAsync(new Uri(e?.Url));

	}
}
