/*
 * Builds the row template for a virtualized list of cars, where each row shows a license plate and
 * a check box bound to a CarCheckElement. Check-box changes run a command found on the enclosing
 * CarFilterViewModel and pass it the row's element.
 */
using Lormenex.Mobile.Core.CustomElements;
using Lormenex.Mobile.Models.FiltrationElements;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SyroNex.VirtualizeListView;

namespace Lormenex.Mobile.Views.PopupViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CarFilterView : BasePopupView
{
	public CarFilterView()
	{
		InitializeComponent();
	}

	/// <summary>
	/// The factory lambda runs once per created cell, so each row gets its own grid, label and
	/// check box.
	/// </summary>
	private static DataTemplate CreateCarCheckItemTemplate()
	{
		return new DataTemplate(() =>
		{
			var cell = new VirtualizeListViewCell();

			// The Star column gives the label all leftover width, and the Auto column fits the
			// 28-unit check box.
			var grid = new Grid
			{
				Padding = new Thickness(10, 0, 5, 0),
				ColumnDefinitions =
				{
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Auto)
				}
			};

			var plateLabel = new Label
			{
				Margin = new Thickness(5, 1, 1, 0),
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				TextColor = Colors.DimGray,
				InputTransparent = true
			};
			Grid.SetColumn(plateLabel, 0);
			plateLabel.SetBinding(Label.TextProperty, nameof(CarCheckElement.LicensePlate));
			grid.Children.Add(plateLabel);

			var checkBox = new CommandCheckBox
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Color = (Color)Application.Current.Resources["Primary"],
				WidthRequest = 28,
				HeightRequest = 28,
				BackgroundColor = Colors.White
			};
			Grid.SetColumn(checkBox, 1);
			// The cell's BindingContext is the CarCheckElement, so the command is found by walking
			// up to the nearest ancestor whose BindingContext is a CarFilterViewModel.
			checkBox.SetBinding(CommandCheckBox.CheckedChangedCommandProperty,
				new Binding("CarTypeItemCheckCommand",
					source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CarFilterViewModel))));
			// "." binds to the row's own CarCheckElement, so the command receives the toggled
			// item.
			checkBox.SetBinding(CommandCheckBox.CheckedChangedCommandParameterProperty, ".");
			checkBox.SetBinding(CheckBox.IsCheckedProperty, nameof(CarCheckElement.IsChecked));
			grid.Children.Add(checkBox);

			cell.Content = grid;
			return cell;
		});
	}
}
