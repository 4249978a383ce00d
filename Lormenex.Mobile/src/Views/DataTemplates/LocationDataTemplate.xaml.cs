/*
 * Displays one location item as a grid, filled from the bindable Data property. When Data is set
 * to a non-null item, the grid's background color and label text are copied from it, and the
 * template subscribes to the item's DataChanged event to copy them again. Tap handlers pass the
 * item's location text, and sometimes its coordinates, to callbacks held on the item; an unset
 * callback makes the tap do nothing.
 */
using Lormenex.Mobile.Models.ViewObjects;
namespace Lormenex.Mobile.Views.DataTemplates
{
    public partial class LocationDataTemplate : Grid
    {
        public LocationDataTemplate()
        {
            InitializeComponent();
        }

        public LocationDataView Data
        {
            get => (LocationDataView)GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        protected override void OnPropertyChanged(string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Reacts only to a change of Data to a non-null item. SetData fills the view at once,
            // and the subscription then covers changes the item reports later.
            if (Data != null && propertyName.Equals(nameof(Data)))
            {
                SetData();
                Data.DataChanged += new EventHandler(DataChangedEventMethod);
            }
        }

        private void DataChangedEventMethod(object? sender, EventArgs e)
        {
            SetData();
        }

        private void SetData()
        {
            grdLocation.BackgroundColor = Data.CurrentStateColor;
            lbllocation.Text = Data.Location;
        }

        private void OnCopyToClipboardClick(object sender, TappedEventArgs e)
        {
            Data.Action?.Invoke(Data.Location);
        }

        private void OnOpenLocationClick(object sender, TappedEventArgs e)
        {
            Data.OpenLocationClick?.Invoke(Data.Location, Data.Coordinates);
        }

        private void OnGoToLocationClick(object sender, TappedEventArgs e)
        {
            Data.GoToLocationClick?.Invoke(Data.Location, Data.Coordinates);
        }

        private void OnDirectionClick(object sender, TappedEventArgs e)
        {
            Data.DirectionClick?.Invoke();
        }

        /// <summary>
        /// OneWay with a null default: the value flows from the binding source into the view and is
        /// never written back.
        /// </summary>
        public static readonly BindableProperty DataProperty =
            BindableProperty.Create(nameof(Data),
                 typeof(LocationDataView),
                 typeof(LocationDataTemplate),
                 null,
                 BindingMode.OneWay);
    }
}
