/*
 * Renders one car-info row and chooses the data template for each item of a mixed list. Once the
 * row's bindable Data property is set, the row copies the view object's car model and icon into
 * its label and icon, and tapping the text passes that model text to the view object's Action
 * callback. The selector compares each item's exact runtime type against eight view types and
 * returns the matching template property.
 */
using Lormenex.Mobile.Models.ViewObjects;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Diagnostics.CodeAnalysis;

namespace Lormenex.Mobile.Views.DataTemplates;

public partial class CarInfoDataTemplate : Grid
{
    public CarInfoDataTemplate()
    {
        InitializeComponent();
    }
    /// <summary>
    /// Registered under the name "Data", which OnPropertyChanged matches by string to refresh the
    /// child views; the default is null.
    /// </summary>
    public static readonly BindableProperty DataProperty =
        BindableProperty.Create("Data", typeof(CarInfoDataView), typeof(CarInfoDataTemplate), null);
    public CarInfoDataView Data
    {
        get => (CarInfoDataView)GetValue(DataProperty);
        set => SetValue(DataProperty, value);
    }
    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        // Runs on every property change; only a non-null Data updates the label and icon, so
        // clearing Data leaves the previous text and icon showing.
        if (Data != null && propertyName.Equals("Data"))
        {
            lblCarModel.Text = Data.CarModel;
            icnCar.ResourceId = Data.Icon;
        }
    }
    private void TextTaped(object sender, TappedEventArgs e)
    {
        // Sends the label's current text, which is Data.CarModel from the last refresh; nothing is
        // invoked when Action is null.
        Data.Action?.Invoke(lblCarModel.Text);
    }
}
public class CarInfoDataTemplateSelector : DataTemplateSelector
{
    public DataTemplate CarInfoDataTemplate { get; set; }

    public DataTemplate GenericSensorDataTemplate { get; set; }
    public DataTemplate UtilityDataTemplate { get; set; }
    public DataTemplate LocationDataTemplate { get; set; }
    public DataTemplate LastConnectionTimeDataTemplate { get; set; }
    public DataTemplate DriverDataTemplate { get; set; }
    public DataTemplate PhoneDataTemplate { get; set; }
    public DataTemplate NoDataDataTemplate { get; set; }
    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        DataTemplate template = null;
        // Exact type equality is used, so a subclass of, say, LocationDataView matches no branch.
        var type = item.GetType();
        if (type.Equals(typeof(CarInfoDataView)))
        {
            template = CarInfoDataTemplate;
        }
        else if (type.Equals(typeof(GenericSensorDataView)))
        {
            template = GenericSensorDataTemplate;
        }
        else if (type.Equals(typeof(LocationDataView)))
        {
            template = LocationDataTemplate;
        }
        else if (type.Equals(typeof(LastConnectionTimeDataView)))
        {
            template = LastConnectionTimeDataTemplate;
        }
        else if (type.Equals(typeof(DriverDataView)))
        {
            template = DriverDataTemplate;
        }
        else if (type.Equals(typeof(PhoneDataView)))
        {
            template = PhoneDataTemplate;
        }
        else if (type.Equals(typeof(NoDataDataView)))
        {
            template = NoDataDataTemplate;
        }
        else if (type.Equals(typeof(UtilityDataView)))
        {
            template = UtilityDataTemplate;
        }

        // Null when the type matches none of the eight view types or the matching template
        // property was never assigned.
        return template;
    }
}
