/*
 * Code-behind for a XAML view built on LazzyContentView; its constructor only loads the markup.
 */
using Microsoft.Maui.Controls.Xaml;
using Lormenex.Mobile.Views.BaseViews;

namespace Lormenex.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SelectedCarInfoTabView : LazzyContentView
{
    public SelectedCarInfoTabView()
    {
        // Creates the controls declared in the paired XAML, compiled at build time.
        InitializeComponent();
    }
}
