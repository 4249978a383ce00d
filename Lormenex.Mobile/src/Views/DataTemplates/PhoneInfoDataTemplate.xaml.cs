/*
 * Shows one phone row. Setting Data puts its phone text on the label, and a tap passes that phone
 * to the row's action.
 */
using Lormenex.Mobile.Models.ViewObjects;

namespace Lormenex.Mobile.Views.DataTemplates;

public partial class PhoneInfoDataTemplate : Grid
{
    /// <summary>
    /// The label changes only through this callback, and a null or non-PhoneDataView value clears
    /// it.
    /// </summary>
    public static readonly BindableProperty DataProperty = BindableProperty.Create(nameof(Data), typeof(PhoneDataView), typeof(PhoneInfoDataTemplate), null, defaultBindingMode: BindingMode.OneWay,
        propertyChanged: (bindable, oldValue, newValue) => ((PhoneInfoDataTemplate)bindable).lblPhone.Text = (newValue as PhoneDataView)?.Phone);
    public PhoneDataView Data
    {
        get { return (PhoneDataView)GetValue(DataProperty); }
        set { SetValue(DataProperty, value); }
    }

    public PhoneInfoDataTemplate()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The phone action gets the number to dial.
    /// </summary>
    private void TapGestureRecognizerTapped(object sender, TappedEventArgs e)
    {
        // A tap does nothing when Data or its Action is null.
        Data?.Action?.Invoke(Data.Phone);
    }
}
