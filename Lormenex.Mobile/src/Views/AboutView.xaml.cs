/*
 * A page built from its XAML, with its view model handling inherited.
 */
namespace Lormenex.Mobile.Views;

public partial class AboutView : BaseViews.BaseContentPageView
{
    public AboutView()
    {
        InitializeComponent();
    }
}
