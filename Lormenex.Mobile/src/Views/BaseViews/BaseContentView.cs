using Lormenex.Mobile.MAUIVM.Core.BaseObjects;

namespace Lormenex.Mobile.Views.BaseViews
{
    /// <summary>
    /// Content view for parts of a page. It inherits the page's binding context and touches that
    /// view model only when a lazy host calls it as IBaseView (load on first appearing) or
    /// disposes it.
    /// </summary>
    public class BaseContentView : ContentView, IBaseView, IDisposable
    {
        private readonly ViewModelDriver _driver = new();

        protected BaseViewModel BaseViewModel => BindingContext as BaseViewModel;

        public void OnAppearing()
        {
            _driver.Load(BaseViewModel);
            BaseViewModel?.OnPageAppearing();
        }

        public void OnDisAppearing() => BaseViewModel?.OnPageDisappearing();

        public void Dispose() => _driver.Dispose();

        /// <summary>
        /// Stops the busy indicators shown inside this view.
        /// </summary>
        public Task HideSpinnerAsync()
        {
            foreach (var spinner in this.GetVisualTreeDescendants().OfType<ActivityIndicator>())
                spinner.IsRunning = false;
            return Task.CompletedTask;
        }
    }
}
