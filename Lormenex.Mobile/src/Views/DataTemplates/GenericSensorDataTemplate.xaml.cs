/*
 * Shows one sensor as a tappable block with a name, a value and a coloured icon. Binding a
 * GenericSensorDataView to Data copies its fields into the views and subscribes to its DataChanged
 * event. Later updates to the same object then repaint the block through the same copy routine.
 * Tapping the value passes the displayed text to the data object's Action.
 */
using Lormenex.Mobile.Additional.Effects;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Models.ViewObjects;
using CommunityToolkit.Maui.Views;

namespace Lormenex.Mobile.Views.DataTemplates;

public partial class GenericSensorDataTemplate : VerticalStackLayout
{
    public static readonly BindableProperty DataProperty = BindableProperty.Create(nameof(Data), typeof(GenericSensorDataView), typeof(GenericSensorDataTemplate), null, defaultBindingMode: BindingMode.OneWay);
    public GenericSensorDataTemplate()
	{
		InitializeComponent();
        
	}
    public GenericSensorDataView Data
    {
        get { return (GenericSensorDataView)GetValue(DataProperty); }
        set { SetValue(DataProperty, value); }
    }
    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        if(Data is not null && propertyName.Equals(nameof(Data)))
        {
            SetData();
            // Subscribing here lets the view refresh whenever the bound object raises DataChanged,
            // not only when a new object is bound.
            Data.DataChanged += DataChangedMethod;
        }
    }
    private void DataChangedMethod(object sender, EventArgs e)
    {
        SetData();
    }
    /// <summary>
    /// Reads the current Data on every call, so Data must be non-null; both callers run only after
    /// Data has been set.
    /// </summary>
    private void SetData()
    {
        lblSensorName.Text = Data.Title;
        lblSensorValue.Text = Data.Value;
        svgStatusIcon.Source = Data.Icon;
        svgStatusIcon.BackgroundColor = Data.SensorColor;
    }
    private void TextTaped(object sender, TappedEventArgs e)
    {
        // Passes the text as last written by SetData, which is Data.Value at the latest refresh.
        Data.Action?.Invoke(lblSensorValue.Text);
    }

}
