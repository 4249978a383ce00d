/*
 * Defines two lifecycle hooks, OnAppearing and OnDisappearing, for an implementer to react when
 * its view is shown or hidden.
 */
namespace Lormenex.Mobile.Core.Interfaces
{
    public interface IVisualSelector
    {
        void OnAppearing();
        void OnDisappearing();
    }
}
