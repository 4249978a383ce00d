/*
 * Page code-behind that keeps two search flags: a tap on the search icon flips whether search is
 * active and then calls SetSearchStatus, and pressing the search button records that a search was
 * tried.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.ViewModels;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;

namespace Lormenex.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ObjectsView : BaseViews.BaseContentPageView
{
    bool _searchActive = false;
    bool _isTrySearch = false;
    public ObjectsView()
    {
        this.InitializeComponent();
        // Called after InitializeComponent, with _searchActive still false.
        SetSearchStatus();
    }

    private void svgSearch_Click(object sender, TappedEventArgs e)
    {
        // Each tap flips the flag, so two taps return it to inactive.
        _searchActive = !_searchActive;
        SetSearchStatus();
    }

    private void sbCarSearch_Unfocused(object sender, FocusEventArgs e)
    {
    }

    private void iosSearch_Unfocused(object sender, FocusEventArgs e)
    {
    }


    void SetSearchStatus()
    {
    }

    private void sbCarSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        _isTrySearch = true;
    }
}
