/*
 * Builds the right-aligned label for the additional-mileage cell. Its text and color are bound to
 * the row's AdditionalMileageString and AdditionalMileageColor, and its style comes from the page
 * resources or, failing that, the application resources.
 */
namespace Lormenex.Mobile.Views;

using Microsoft.Maui.Controls;
using Microsoft.Maui;

public partial class DashboardsMileageTab : global::Lormenex.Mobile.Views.BaseViews.BaseContentPageView
{
	private object LoadAdditionalMileageTemplate()
	{
		var additionalMileageLabel = new Label
		{
			HorizontalOptions = LayoutOptions.End,
			Margin = new Thickness(0d, 0d, 5d, 0d),
		};
		additionalMileageLabel.Style = FindTemplateStyle("tableDataStyle");
		additionalMileageLabel.SetBinding(Label.TextProperty, new Binding("AdditionalMileageString"));
		additionalMileageLabel.SetBinding(Label.TextColorProperty, new Binding("AdditionalMileageColor"));
		return additionalMileageLabel;
	}

	private Style FindTemplateStyle(string key)
	{
		// Page resources win; a key whose value isn't a Style returns null instead of trying the
		// application.
		if (Resources != null && Resources.TryGetValue(key, out var value))
			return value as Style;
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value as Style;
		return null;
	}
}
