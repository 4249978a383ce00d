namespace Lormenex.Mobile.MAUIVM.Navigation
{
    /// <summary>
    /// How a page is presented when navigated to.
    /// </summary>
    public enum VMNavigationMode
    {
        Normal,
        Modal,
        RootPage,

        NavigationRootPage,

        Master,

        Shell
    }
}
