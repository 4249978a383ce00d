namespace Lormenex.Mobile.Views.VisualComponents;

/// <summary>
/// Calendar header: the month and year of the calendar's shown date.
/// </summary>
public partial class CalendarHeader : DataTemplate
{
    public CalendarHeader()
    {
        InitializeComponent();
    }
}
