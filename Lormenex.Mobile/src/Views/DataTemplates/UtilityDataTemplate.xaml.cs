/*
 * Shows one utility row. Each change of Data fills the title and icon through Fill, and a tap runs
 * the row's action.
 */
using Lormenex.Mobile.Models.ViewObjects;

namespace Lormenex.Mobile.Views.DataTemplates;

public partial class UtilityDataTemplate : Grid
{
    /// <summary>
    /// Fill runs on every change of Data, including a reset to null.
    /// </summary>
    public static readonly BindableProperty DataProperty = BindableProperty.Create(nameof(Data), typeof(UtilityDataView), typeof(UtilityDataTemplate), null, defaultBindingMode: BindingMode.OneWay,
        propertyChanged: (bindable, oldValue, newValue) => ((UtilityDataTemplate)bindable).Fill(newValue as UtilityDataView));
    public UtilityDataView Data
    {
        get { return (UtilityDataView)GetValue(DataProperty); }
        set { SetValue(DataProperty, value); }
    }

    public UtilityDataTemplate()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A null Data clears both the title and the icon.
    /// </summary>
    private void Fill(UtilityDataView data)
    {
        lblTitle.Text = data?.Title;
        imgIcon.Source = data?.Icon;
    }

    private void TapGestureRecognizerTapped(object sender, TappedEventArgs e)
    {
        // Like the driver row, the action gets no value.
        Data?.Action?.Invoke(null);
    }
}
