/*
 * Code-behind whose constructor only loads this LazzyContentView's XAML layout.
 */
using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Views;

public partial class SelectedCarEventHistoryView : LazzyContentView
{
    public SelectedCarEventHistoryView()
    {
        InitializeComponent();
    }
}
