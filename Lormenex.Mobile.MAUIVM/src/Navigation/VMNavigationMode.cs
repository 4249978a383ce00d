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

        Shell,

        // Names the app uses, each mapped onto the mode that does the same.
        Default = Normal,
        Navigate = Normal,
        PushPage = Normal,
        None = Normal,
        NavigateModal = Modal,
        SetAsRoot = NavigationRootPage,
        DropAll = NavigationRootPage,
        ReplaceAll = NavigationRootPage,
        Main = RootPage
    }
}
