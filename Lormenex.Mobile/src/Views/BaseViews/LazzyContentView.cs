/*
 * A lazily loaded content view that forwards its lifecycle calls to the view model in its
 * BindingContext. Navigation parameters are kept in a bindable property and passed to
 * OnSetNavigationParams for subclasses. LoadViewAsync starts the view model's loading once per
 * load cycle, and Dispose ends that cycle and disposes the view model.
 */
using CommunityToolkit.Maui.Views;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.MAUIVM.Core.Interfaces;

namespace Lormenex.Mobile.Views.BaseViews
{
    public class LazzyContentView : LazyView, IContentNavigationParams, IDisposable
    {
        public static readonly BindableProperty NavigationParamsProperty =
            BindableProperty.Create(nameof(NavigationParams), typeof(Dictionary<string, object>), typeof(BaseContentView), default(object), BindingMode.OneWay);
        /// <summary>
        /// Null when the binding context is not a BaseViewModel, so each lifecycle call below is
        /// skipped in that case.
        /// </summary>
        protected BaseViewModel BaseViewModel => BindingContext as BaseViewModel;
        protected Dictionary<string, object> NavigationParams
        {
            get => (Dictionary<string, object>)GetValue(NavigationParamsProperty);
            private set
            {
                SetValue(NavigationParamsProperty, value);
                // Subclasses receive an empty dictionary instead of null.
                OnSetNavigationParams(value ?? new Dictionary<string, object>());
            }
        }

        private bool _isLoaded = false;
        public void SetNavigationParams(Dictionary<string, object> navParams)
        {
            NavigationParams = navParams;
        }

        protected virtual void OnSetNavigationParams(Dictionary<string, object> dictionary) { }

        #region other
        public override ValueTask LoadViewAsync(CancellationToken token = default)
        {
            // Repeated LoadViewAsync calls run OnPageLoading only once; Dispose clears the flag,
            // so a later load runs it again.
            if (!_isLoaded)
            {
                _isLoaded = true;
                BaseViewModel?.OnPageLoading();
            }
            return ValueTask.CompletedTask;
        }

        public void OnAppearing()
        {
            BaseViewModel?.OnPageAppearing();
        }

        public void OnDisAppearing() 
        {
            BaseViewModel?.OnPageDisappearing();
        }

        public void Dispose()
        {
            _isLoaded = false;
            BaseViewModel?.Dispose();
        }
        #endregion
    }
}
