/*
 * Builds right-aligned mileage table cells bound to each item's MileageString, styled from page or
 * app resources.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lormenex.Mobile.Views;

public partial class DashboardsMileageTab : BaseViews.BaseContentPageView
{
	/// <summary>
	/// Each access creates a new template.
	/// </summary>
	private DataTemplate MileageCellTemplate => new DataTemplate(() =>
	{
		var label = new Label
		{
			HorizontalOptions = LayoutOptions.End
		};
		label.Style = (Style)FindStaticResource("tableDataStyle");
		label.Margin = new Thickness(0, 0, 5, 0);
		label.SetBinding(Label.TextProperty, "MileageString");
		return label;
	});

	private object FindStaticResource(string key)
	{
		// Page resources take precedence over application-wide ones.
		if (Resources.TryGetValue(key, out var value))
			return value;
		return Application.Current?.Resources[key];
	}
}
