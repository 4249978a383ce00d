/*
 * Shows one car's details in a grid cell by copying values from its CarViewObject binding context
 * into named controls in code. When the binding context becomes a CarViewObject, the cell
 * subscribes to that object's change notifications and fills the controls. Later notifications for
 * a fixed set of display properties refill all of them.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Lormenex.Mobile.Models.ViewObjects;

namespace Lormenex.Mobile.Views.DataTemplates;

public partial class CarViewDataTemplate : Grid
{
	public CarViewDataTemplate()
	{
		InitializeComponent();
	}

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        var element = BindingContext as CarViewObject;

        // Any other binding context, including null, leaves the controls as they were.
        if (element == null)
        {
            return;
        }

        element.PropertyChanged += OnElementPropertyChanged;
        SetData(element);
    }

    private void SetData(CarViewObject element)
    {
        lblLicencePlate.Text = element.LicensePlate;
        lblMileageString.Text = element.MileageViewString;
        lblFavouriteIcon.Source = element.FavouriteIcon;
        imgCar.ResourceId = element.ImageSource;
        imgCar.TranslateX = element.TranslateX;
        lblLastConnectionTime.Text = element.LastConnectionTimeViewString;
        lblLastConnectionTime.BackgroundColor = element.LastConnectionTimeViewColor;
        lblModel.Text = element.Model;
        lblAddressViewString.Text = element.AddressViewString;

        // These two are set to opposite values, so either the speed label or the status image is
        // visible.
        imgStatus.IsVisible = !element.IsSpeedText;
        lblSpeedText.IsVisible = element.IsSpeedText;

        if (element.IsSpeedText)
        {
            lblSpeedText.Text = element.SpeedText;
            lblSpeedText.BackgroundColor = element.SpeedColor;
        }
        else
        {
            // An empty status string leaves the image's previous Source in place.
            if (!string.IsNullOrEmpty(element.MovingStatusImageViewString))
            {
                imgStatus.Source = element.MovingStatusImageViewString;
            }
        }
    }

    private void OnElementPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // The handler reads the current BindingContext rather than the sender, so a notification
        // from any subscribed object refreshes the cell from the current object.
        var element = BindingContext as CarViewObject;

        if (element == null)
        {
            return;
        }

        // Other properties, such as LicensePlate, Model or ImageSource, do not trigger a refresh.
        switch (e.PropertyName)
        {
            case nameof(element.MileageViewString):
            case nameof(element.LastConnectionTimeViewString):
            case nameof(element.LastConnectionTimeViewColor):
            case nameof(element.AddressViewString):
            case nameof(element.IsSpeedText):
            case nameof(element.SpeedText):
            case nameof(element.SpeedColor):
                SetData(element);
                break;
        }
    }
}
