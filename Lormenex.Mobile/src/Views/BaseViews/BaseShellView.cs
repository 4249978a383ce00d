using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.MAUIVM.Core.Interfaces;

namespace Lormenex.Mobile.Views.BaseViews
{
    /// <summary>
    /// Shell that loads its BaseViewModel binding context once it is placed in a window, forwards
    /// appearing and disappearing, and disposes it when the shell is replaced.
    /// </summary>
    public class BaseShellView : Shell, IPageView
    {
        private readonly ViewModelDriver _driver = new();

        public BaseViewModel ViewModel => BindingContext as BaseViewModel;

        protected override void OnParentSet() { base.OnParentSet(); _driver.ParentSet(this, ViewModel); }

        protected override void OnAppearing() { base.OnAppearing(); ViewModel?.OnPageAppearing(); }

        protected override void OnDisappearing() { base.OnDisappearing(); ViewModel?.OnPageDisappearing(); }

        public void Dispose() => _driver.Dispose();
    }
}
