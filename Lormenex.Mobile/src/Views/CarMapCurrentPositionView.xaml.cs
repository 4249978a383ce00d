/*
 * Map page whose only state is one flag saying whether the map-type selector panel is open. The
 * tap, button-click and disappearing handlers set or flip that flag and then restyle the button,
 * swap its icon and show or hide the panel to match.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui.Controls;
using System;

namespace Lormenex.Mobile.Views;

public partial class CarMapCurrentPositionView : BaseContentPageView
{
   private bool _isMapTypeSelectorEnabled =false;

    public CarMapCurrentPositionView()
    {
        InitializeComponent();
        // Must follow InitializeComponent so the named controls exist; the flag starts false, so
        // the panel begins hidden.
        UpdateMapTypeSelectorStyle();
        
    }
    void UpdateMapTypeSelectorStyle()
    {
        if (_isMapTypeSelectorEnabled)
        {
            buttonFrame.BackgroundColor = ColorConstants.Instance["ButtonAtiveColor"];
            buttonImage.Source = ImageConstants.MAP_LAYERS_ACTIVE;
            alFrame.IsVisible = true;
        }
        else
        {
            buttonFrame.BackgroundColor = ColorConstants.Instance["ButtonUnativeColor"];
            buttonImage.Source = ImageConstants.MAP_LAYERS_UNACTIVE;
            alFrame.IsVisible = false;
        }
    }
    private void TapGestureRecognizerTapped(object sender, EventArgs e)
    {
        // A tap always closes the panel rather than toggling it.
        _isMapTypeSelectorEnabled = false;
        UpdateMapTypeSelectorStyle();
    }

    protected override void OnDisappearing()
    {
        // Closing before leaving means the page reappears with the panel hidden.
        _isMapTypeSelectorEnabled = false;
        UpdateMapTypeSelectorStyle();
        base.OnDisappearing();
    }
    private void buttonImage_Clicked(object sender, EventArgs e)
    {
        _isMapTypeSelectorEnabled = !_isMapTypeSelectorEnabled;
        UpdateMapTypeSelectorStyle();
    }

    private void map_PinClicked(object? sender, Maui.GoogleMaps.PinClickedEventArgs e)
    {
        // Makes the tapped pin the map's selected pin.
        map.SelectedPin = e.Pin;
    }
}
