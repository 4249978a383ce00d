/*
 * Gives every map item the same configurable template, whatever the item or its container.
 */
namespace Lormenex.Mobile.Views
{
    internal class MapItemTemplateSelector :  DataTemplateSelector
    {

        public DataTemplate DataTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Null until DataTemplate is assigned.
            return DataTemplate;
        }
    }
}
