/*
 * Routes page building for the dialog trait methods to the shared PageCreator.
 */
using Lormenex.Mobile.MAUIVM.Core.Tools;

namespace Lormenex.Mobile.MAUIVM.Dialogs
{
    public static partial class DialogTraits
    {
        private static T CreatePage<T>(Type type, params object[] args) where T : class => PageCreator.Create<T>(type, args);
    }
}
