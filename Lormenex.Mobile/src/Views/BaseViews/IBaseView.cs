namespace Lormenex.Mobile.Views.BaseViews
{
    /// <summary>
    /// Content that a lazy host tells when its page appears or disappears.
    /// </summary>
    public interface IBaseView
    {
        void OnAppearing();
        void OnDisAppearing();
    }
}
