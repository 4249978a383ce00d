using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace Lormenex.Mobile.Views
{
	public partial class DashboardsCarsInWorkTabView : global::Lormenex.Mobile.Views.BaseViews.BaseContentPageView
	{
		private sealed partial class IdleWorkingHourCellLoader
		{
			internal object LoadDataTemplate()
			{
				var label = new Label();
				// Throws KeyNotFoundException when neither parentValues nor the application holds
				// "tableDataStyle".
				label.Style = (Style)FindResource("tableDataStyle");
				label.SetBinding(Label.TextProperty, new Binding("IdleWorkingHourString"));
				return label;
			}

			private object FindResource(string key)
			{
				// Walks parentValues in order; the first element holding the key wins over
				// application resources.
				foreach (var parent in parentValues)
				{
					if (parent is VisualElement provider && provider.Resources.TryGetValue(key, out var value))
						return value;
				}
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
					return appValue;
				throw new KeyNotFoundException(key);
			}
		}
	}
}
