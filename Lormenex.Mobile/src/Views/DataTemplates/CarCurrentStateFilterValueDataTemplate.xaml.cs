/*
 * Code-behind for a XAML-compiled data template that only loads its markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lormenex.Mobile.Views.DataTemplates;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CarCurrentStateFilterValueDataTemplate : DataTemplate
{
    public CarCurrentStateFilterValueDataTemplate()
    {
        InitializeComponent();
    }
}
