namespace Lormenex.Mobile.Views.VisualComponents;

/// <summary>
/// Calendar header: the month and year the calendar shows.
/// </summary>
public partial class CalendarHeader : ContentView
{
    public CalendarHeader()
    {
        InitializeComponent();
    }
}
