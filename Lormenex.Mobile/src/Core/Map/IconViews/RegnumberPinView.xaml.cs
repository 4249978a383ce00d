/*
 * Grid view that holds a RegNumber text and an image name, both fixed at construction, for its
 * XAML to bind to.
 */
using Microsoft.Maui.Graphics;

namespace Lormenex.Mobile.Core.Map.IconViews;

public partial class RegnumberPinView : Grid
{
    private string _regNumber;
    private string _image;
    public RegnumberPinView(string regNumber, string image)
    {
        InitializeComponent();
        _regNumber = regNumber;
        _image = image;
        // BindingContext is set after the fields, so the first binding pass already sees both
        // values. They have no setters or change notifications.
        BindingContext = this;
    }

    public string RegNumber => _regNumber;
    public string Image => _image;
}
