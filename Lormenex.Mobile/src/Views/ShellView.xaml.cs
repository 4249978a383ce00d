/*
 * Code-behind for a MAUI shell whose layout is declared in its paired XAML file.
 */
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.Views.BaseViews;
using Microsoft.Maui;
using ShellItem = Microsoft.Maui.Controls.ShellItem;

namespace Lormenex.Mobile.Views;

public partial class ShellView : BaseShellView
{
    public ShellView()
    {
        // Builds the XAML-declared controls; named elements stay unset until this runs.
        InitializeComponent();
    }

    private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
    }
}
