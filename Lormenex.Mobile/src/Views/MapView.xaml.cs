/*
 * Code-behind for a map page that switches two pieces of UI: a map-layer selector panel and a
 * search box that takes the header's place. Each switch flips a bool field, then calls a method
 * that redraws the controls from that field, so the field must change before the call. Tapping the
 * map closes the search.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Core.Map;
using Lormenex.Mobile.ViewModels;
using Maui.GoogleMaps;

namespace Lormenex.Mobile.Views
{
    public partial class MapView
    {
        private bool _searchActive = false;
        private bool _isTrySearch = false;
        /// <summary>
        /// Starts false, so the page opens with the layer panel alFrame hidden.
        /// </summary>
        private bool _isMapTypeSelectorEnabled = false;

        public MapView()
        {
            // Must run first, because the calls after it use the controls it creates.
            InitializeComponent();
            SetNotificationSearchData();
            UpdateMapTypeSelectorStyle();
             
                map.UiSettings.TiltGesturesEnabled = false;
                map.UiSettings.IndoorLevelPickerEnabled = false;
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
            _isMapTypeSelectorEnabled = !_isMapTypeSelectorEnabled;
            UpdateMapTypeSelectorStyle();
        }

        private void SearchClicked(object sender, EventArgs e)
        {
            _isTrySearch = !_isTrySearch;
            SetNotificationSearchData();
        }

        /// <summary>
        /// Shows the header or the search box, never both; focus enters the box on opening and
        /// leaves it on closing.
        /// </summary>
        private void SetNotificationSearchData()
        {
            lblHeader.IsVisible = !_isTrySearch;
            txtSearch.IsVisible = _isTrySearch;
            if (_isTrySearch)
            {
                txtSearch.IsEnabled = true;
                txtSearch.Focus();
            }
            else
            {
                txtSearch.IsEnabled = false;
                txtSearch.Unfocus();
            }
        }

        private void map_MapClicked(object sender, MapClickedEventArgs e)
        {
            // Sets rather than toggles, so a map tap ends search mode even when it is already off.
            _isTrySearch = false;
            SetNotificationSearchData();
        }

        private void map_PinClicked(object sender, PinClickedEventArgs e)
        {}
    }
}
