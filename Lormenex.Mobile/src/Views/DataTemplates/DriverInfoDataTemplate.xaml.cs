/*
 * Shows one driver entry as a tappable grid row. Binding a DriverDataView to Data fills the label
 * with the driver's name and sets a fixed driver icon. A tap runs the data object's Action.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Models.ViewObjects;
using CommunityToolkit.Maui.Views;
using Newtonsoft.Json.Linq;

namespace Lormenex.Mobile.Views.DataTemplates;

public partial class DriverInfoDataTemplate : Grid
{
    public static readonly BindableProperty DataProperty = BindableProperty.Create(nameof(Data), typeof(DriverDataView), typeof(DriverInfoDataTemplate), null, defaultBindingMode: BindingMode.OneWay);
    public DriverDataView Data
    {
        get { return (DriverDataView)GetValue(DataProperty); }
        set { SetValue(DataProperty, value); }
    }
	public DriverInfoDataTemplate ()
	{
		InitializeComponent ();
	}

    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        // Only a change of the Data property itself refreshes the row, so later edits to
        // DriverName on the same object are not shown until Data is set again.
        if (Data is not null && propertyName.Equals(nameof(Data)))
        {
            lblInfo.Text = Data.DriverName;
            svgStatusIcon.Source = ImageConstants.DRIVER_BLACK;
        }
    }
    private void TapGestureRecognizerTapped(object sender, TappedEventArgs e)
    {
        // The Action is called with null because a driver row has no value to hand back; if no
        // Action is set, the tap does nothing.
        Data.Action?.Invoke(null);
    }
}
