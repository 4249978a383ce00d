namespace Lormenex.Mobile.Resources.Styles;

/// <summary>
/// The app's resources: the colours of Colors.xaml and the shared styles the pages name. The App
/// adds it to its resources before any page is built.
/// </summary>
public partial class AppResourceDictionary : ResourceDictionary
{
    public AppResourceDictionary()
    {
        InitializeComponent();
    }
}
