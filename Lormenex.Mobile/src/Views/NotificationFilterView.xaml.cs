/*
 * Builds the notification filter page and sets its ranged calendar to the user's current culture.
 */
using System.Globalization;
using Lormenex.Mobile.Views.BaseViews;


namespace Lormenex.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NotificationFilterView : BaseContentPageView
{
    public NotificationFilterView()
    {
        InitializeComponent();

        // Must follow InitializeComponent, which creates the named rangedCalendar from the XAML.
        rangedCalendar.Culture = CultureInfo.CurrentCulture;
    }
}
