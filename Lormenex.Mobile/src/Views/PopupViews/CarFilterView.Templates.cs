/*
 * Handles the vehicle filter popup's tab switching and builds its list rows in code. Tapping
 * either selector calls SelectTab, which sets the tab view's index and moves the Primary-coloured
 * underline. The group and type headers share one row builder that differs only in the view model
 * command names it binds, and both the tap and the checkbox send the header's own item. Vehicle
 * rows come from one shared item template, and the group tab's version rebinds its checkbox.
 */
using Lormenex.Mobile.Core.CustomElements;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Microsoft.Maui.Controls.Internals;
using Lormenex.Mobile.Views.BaseViews;
using SyroNex.VirtualizeListView;

namespace Lormenex.Mobile.Views.PopupViews;

public partial class CarFilterView : BasePopupView
{
    private CarFilterView carFilterView;
    private BoxView bvGroup;
    private BoxView bvType;
    private SyroNex.TabView.TabView tabCars;
    private CommandCheckBox groupAll;
    private CommandCheckBox typeAll;

    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e) => SelectTab(0);

    private void TapGestureRecognizer_Tapped_1(object sender, TappedEventArgs e) => SelectTab(1);

    /// <summary>
    /// Shows the group (0) or type (1) tab and underlines its selector.
    /// </summary>
    private void SelectTab(int index)
    {
        tabCars.SelectedTabIndex = index;
        // Any index other than 0 or 1 leaves both underlines transparent.
        bvGroup.Color = index == 0 ? FindResourceColor("Primary") : Colors.Transparent;
        bvType.Color = index == 1 ? FindResourceColor("Primary") : Colors.Transparent;
    }

    /// <summary>
    /// Group header row: title, count, busy mark and checkbox; a tap opens or closes the group,
    /// the checkbox ticks the whole group.
    /// </summary>
    private abstract class FieldHeaderTemplate(CarFilterView root, string tapCommand, string checkCommand)
    {
        internal object LoadDataTemplate()
        {
            // This source finds the nearest ancestor whose binding context is a
            // CarFilterViewModel. The commands therefore bind to the popup's view model while the
            // row's own context stays the header item.
            var model = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CarFilterViewModel));
            // The labels ignore input, so a tap on them reaches the row's tap recognizer.
            var title = new Label { TextColor = Colors.DimGray, FontAttributes = FontAttributes.Bold, VerticalTextAlignment = TextAlignment.Center, InputTransparent = true };
            title.SetBinding(Label.TextProperty, "Title");
            var count = new Label { TextColor = Colors.DimGray, VerticalTextAlignment = TextAlignment.Center, InputTransparent = true };
            count.SetBinding(Label.TextProperty, "ItemsCount");
            var busy = new ActivityIndicator { Color = root.FindResourceColor("Primary") };
            busy.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            var check = new CommandCheckBox { Color = root.FindResourceColor("Primary"), WidthRequest = 28, HeightRequest = 28 };
            check.SetBinding(CheckBox.IsCheckedProperty, "IsChecked");
            check.SetBinding(CommandCheckBox.CheckedChangedCommandProperty, new Binding(checkCommand, source: model));
            // The checkbox and the row tap both pass the header item itself as their command
            // parameter.
            check.SetBinding(CommandCheckBox.CheckedChangedCommandParameterProperty, ".");
            // The title takes the remaining width, the count and spinner size to their content,
            // and the last column is fixed at 32 to fit the 28-wide checkbox.
            var row = new Grid { Padding = new Thickness(5), ColumnDefinitions = { new(GridLength.Star), new(GridLength.Auto), new(GridLength.Auto), new(new GridLength(32)) } };
            row.Add(title);
            row.Add(count, 1);
            row.Add(busy, 2);
            row.Add(check, 3);
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(tapCommand, source: model));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            row.GestureRecognizers.Add(tap);
            return new VirtualizeListViewCell { Content = row };
        }
    }

    /// <summary>
    /// The header of the group tab, bound to the group tap and check commands.
    /// </summary>
    private sealed class GroupFieldHeaderTemplate(CarFilterView root, INameScope scope, object[] parentValues)
        : FieldHeaderTemplate(root, nameof(CarFilterViewModel.CarGroupFilterTapCommand), nameof(CarFilterViewModel.CarGroupFilterCheckCommand));

    /// <summary>
    /// The same header row for the type tab, bound to its own tap and check commands.
    /// </summary>
    private sealed class TypeFieldHeaderTemplate(CarFilterView root, INameScope scope, object[] parentValues)
        : FieldHeaderTemplate(root, nameof(CarFilterViewModel.CarTypeFilterTapCommand), nameof(CarFilterViewModel.CarTypeFilterCheckCommand));

    /// <summary>
    /// Vehicle row of the type tab.
    /// </summary>
    private sealed class TypeFieldItemTemplate(CarFilterView root, INameScope scope, object[] parentValues)
    {
        internal object LoadDataTemplate() => CreateCarCheckItemTemplate().CreateContent();
    }

    /// <summary>
    /// Vehicle row of the group tab: the type tab's row with its checkbox sent to the group command.
    /// </summary>
    private sealed class GroupFieldItemTemplate(CarFilterView root, INameScope scope, object[] parentValues)
    {
        internal object LoadDataTemplate()
        {
            // This assumes the template yields a VirtualizeListViewCell whose Grid holds exactly
            // one CommandCheckBox; Single throws if there are none or several.
            var cell = (VirtualizeListViewCell)CreateCarCheckItemTemplate().CreateContent();
            var check = ((Grid)cell.Content).Children.OfType<CommandCheckBox>().Single();
            // This replaces the command the template bound, so ticking a car in the group tab goes
            // to CarGroupItemCheckCommand on the nearest CarFilterViewModel ancestor.
            check.SetBinding(CommandCheckBox.CheckedChangedCommandProperty, new Binding(nameof(CarFilterViewModel.CarGroupItemCheckCommand),
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CarFilterViewModel))));
            return cell;
        }
    }
}
