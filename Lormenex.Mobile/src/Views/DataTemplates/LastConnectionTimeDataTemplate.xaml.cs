/*
 * Displays how long ago a connection was last seen and its local timestamp, driven by a bound
 * LastConnectionTimeDataView. Assigning Data fills the labels at once and subscribes to that
 * view's DataChanged event, so later changes to the same object refill them through SetData.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Models.ViewObjects;

namespace Lormenex.Mobile.Views.DataTemplates;

public partial class LastConnectionTimeDataTemplate : Grid
{
    /// <summary>
    /// The property-changed callback makes every new assignment, by binding or setter, refresh the
    /// labels.
    /// </summary>
    public static readonly BindableProperty DataProperty = BindableProperty.Create("Data", typeof(LastConnectionTimeDataView), typeof(LastConnectionTimeDataTemplate), null, BindingMode.OneWay, null, DataChangedMethod);

    public LastConnectionTimeDataView Data
    {
        get { return (LastConnectionTimeDataView)GetValue(DataProperty); }
        set { this.SetValue(DataProperty, value); }
    }

    private bool _eventSet = false;

    public LastConnectionTimeDataTemplate()
	{
		InitializeComponent();
	}

    private void DataChangedEventMethod(object sender, EventArgs e)
    {
        SetData();
    }

    private void SetData()
    {
        lblStatusTime.BackgroundColor = Data.Color;

        if (Data.LastConnectionTime.HasValue)
        {
            // LastConnectionTime is treated as UTC here; a value 90 minutes old yields a 1:30:00
            // span.
            TimeSpan timeSpan = DateTime.UtcNow - Data.LastConnectionTime.Value;
            lblStatusTime.Text = timeSpan.ToReportDurationString();

            // The offset applies only to the shown timestamp; the elapsed time above uses the raw
            // value.
            DateTime lastConnectionUserTime = Data.LastConnectionTime.Value.ToUserTimeZone(ConfigurationManager.Offset);
            lblLastConnectionTime.Text = lastConnectionUserTime.ToReportStringWithSeconds();
        }
        else
        {
            // Without a timestamp both labels show placeholders instead of stale text.
            lblStatusTime.Text = "-";
            lblLastConnectionTime.Text = Localization.AppResources.ResourceManager.GetString("no_data");
        }
    }

    private static void DataChangedMethod(BindableObject bindable, object oldValue, object newValue)
    {
        LastConnectionTimeDataTemplate template = bindable as LastConnectionTimeDataTemplate;
        LastConnectionTimeDataView Data = newValue as LastConnectionTimeDataView;

        // A null value leaves the labels as they were.
        if (template is null || Data is null)
            return;
        
        template.SetData();

        // Subscribing after the first fill means DataChanged events from this view object re-run
        // SetData.
        Data.DataChanged += template.DataChangedEventMethod;
    }
}
