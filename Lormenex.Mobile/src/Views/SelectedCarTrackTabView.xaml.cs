/*
 * A toggle flag controls a panel in this view: each click on buttonImage flips the flag, then
 * restyles the button and shows or hides alFrame to match.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Core.Map;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.Views.BaseViews;
using Lormenex.Mobile.Views.VisualComponents;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DevExpress.Maui.Core;
using Maui.GoogleMaps;

namespace Lormenex.Mobile.Views;

public partial class SelectedCarTrackTabView : LazzyContentView
{
	/// <summary>
	/// Starts false, so alFrame is hidden and the inactive button style shows on first display.
	/// </summary>
	private bool _isMapTypeSelectorEnabled = false;

    public SelectedCarTrackTabView()
	{
		InitializeComponent();

        // Must run after InitializeComponent, because the named controls it sets are created
        // there.
        UpdateMapTypeSelectorStyle();
	}

    private void UpdateMapTypeSelectorStyle()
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

    private void buttonImage_Clicked(object sender, EventArgs e)
    {
        // Flipping before restyling keeps the style in step with the flag.
        _isMapTypeSelectorEnabled = !_isMapTypeSelectorEnabled;

        UpdateMapTypeSelectorStyle();
    }
}
