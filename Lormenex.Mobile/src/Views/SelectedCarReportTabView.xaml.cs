/*
 * Partial page class whose only work is loading its paired XAML layout on construction.
 */
using Lormenex.Mobile.Core.Interfaces;
using Lormenex.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lormenex.Mobile.Views;

public partial class SelectedCarReportTabView : BaseViews.BaseContentPageView
{
	public SelectedCarReportTabView()
	{
		// Named controls from the XAML stay null until this call completes.
		InitializeComponent();
    }
}
