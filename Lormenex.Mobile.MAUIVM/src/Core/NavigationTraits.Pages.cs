/*
 * Lets the navigation trait methods build pages through the shared PageCreator.
 */
using Lormenex.Mobile.MAUIVM.Core.Tools;

namespace Lormenex.Mobile.MAUIVM.Core;

public static partial class NavigationTraits
{
    private static T CreatePage<T>(Type type, params object[] args) where T : class => PageCreator.Create<T>(type, args);
}
