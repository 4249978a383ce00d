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
        private BaseViewModel _shownModel;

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
            // While the page is shown, the new view model takes the appearing over from the old one.
            if (_shownModel == null || _shownModel == ViewModel) return;
            _shownModel.OnPageDisappearing();
            (_shownModel = ViewModel)?.OnPageAppearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _driver.Load(ViewModel);
            (_shownModel = ViewModel)?.OnPageAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel?.OnPageDisappearing();
            _shownModel = null;
        }

        public void Dispose() => _driver.Dispose();
    }
}
