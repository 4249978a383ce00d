using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.MAUIVM.Core.Interfaces;

namespace Lormenex.Mobile.Views.BaseViews
{
    /// <summary>
    /// Page that drives its BaseViewModel binding context: loads it once the page is placed,
    /// forwards appearing and disappearing, and disposes it when the page is removed.
    /// </summary>
    public class BaseContentPageView : ContentPage, IPageView
    {
        private readonly ViewModelDriver _driver = new();

        public BaseViewModel ViewModel => BindingContext as BaseViewModel;

        protected override void OnParentSet()
        {
            base.OnParentSet();
            _driver.ParentSet(this, ViewModel);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A view model set after the page was placed (e.g. in OnNavigatedTo) loads as well.
            if (Parent != null) _driver.Load(ViewModel);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _driver.Load(ViewModel);
            ViewModel?.OnPageAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel?.OnPageDisappearing();
        }

        public void Dispose() => _driver.Dispose();
    }
}
