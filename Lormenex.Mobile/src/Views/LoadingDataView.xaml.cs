/*
 * Page built on BaseContentPageView whose constructor only loads its XAML layout.
 */
using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Views;

public partial class LoadingDataView : BaseContentPageView
{
	public LoadingDataView()
	{
		InitializeComponent();
    }
}
