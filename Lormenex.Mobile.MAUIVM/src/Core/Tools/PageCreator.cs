namespace Lormenex.Mobile.MAUIVM.Core.Tools
{
    /// <summary>
    /// Builds pages, views and popups from their type for the navigation and dialog traits.
    /// </summary>
    public static class PageCreator
    {
        /// <summary>
        /// Calls the constructor that matches args; a failing constructor throws to the caller.
        /// </summary>
        public static T Create<T>(Type type, params object[] args) where T : class
            => (T)Activator.CreateInstance(type, args);
    }
}
