/*
 * Shows an empty-state message in a label. Whenever the bindable Data property is set to a
 * non-null item, that item's Title is copied into the label's text.
 */
using Lormenex.Mobile.Models.ViewObjects;

namespace Lormenex.Mobile.Views.DataTemplates
{
    public partial class NoDataDataTemplate : Label
    {
        public NoDataDataView Data
        {
            get { return (NoDataDataView)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public NoDataDataTemplate()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // The text is copied once per assignment of Data. Later changes to Title on the same
            // item reach the label only if Data is assigned again.
            if (Data != null && propertyName.Equals(nameof(Data)))
            {
                lblNoData.Text = Data.Title;
            }
        }

        public static readonly BindableProperty DataProperty =
            BindableProperty.Create(nameof(Data),
                typeof(NoDataDataView),
                typeof(NoDataDataTemplate),
                null,
                BindingMode.OneWay);
    }
}
