/*
 * A lazily loaded view that can create its own view model. Before the base class loads the
 * content, an instance of the type in ViewModel is made and set as BindingContext. Appearing and
 * disappearing calls are passed on to the loaded content when it implements IBaseView.
 */
using Lormenex.Mobile.Core.Interfaces;
using Lormenex.Mobile.Views.BaseViews;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Dispatching;

namespace Lormenex.Mobile.Core.CustomElements
{
    public class CustomLazyView<TView> : LazyView<TView>, IVisualSelector where TView : View, new()
    {
        public static readonly BindableProperty ViewModelProperty =
           BindableProperty.Create(nameof(ViewModel), typeof(Type), typeof(CustomLazyView<TView>));

        public Type ViewModel
        {
            get => (Type)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public override ValueTask LoadViewAsync(CancellationToken token = default)
        {
            if (ViewModel != null)
            {
                // Activator.CreateInstance needs a public parameterless constructor, or it throws.
                // A new instance is made on every call, and it is set before the base load so the
                // content inherits it as its binding context.
                var viewModel = Activator.CreateInstance(ViewModel);
                BindingContext = viewModel;
            }
            return base.LoadViewAsync(token);
        }

        /// <summary>
        /// Before the content has loaded, Content is not an IBaseView, so this call and
        /// OnDisappearing do nothing.
        /// </summary>
        public void OnAppearing()
        {
            if(Content is IBaseView)
            {
                (Content as IBaseView).OnAppearing();
            }
        }

        public void OnDisappearing()
        {
            if (Content is IBaseView)
            {
                (Content as IBaseView).OnDisAppearing();
            }
        }
    }
}
