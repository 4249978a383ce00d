/*
 * Starts navigation by sending the app to page T with the given mode, passing null as
 * NavigationTraits.NavigateTo's first argument.
 */
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.MAUIVM.Core.Tools;
using Lormenex.Mobile.MAUIVM.Navigation;

namespace Lormenex.Mobile.MAUIVM
{
    public static class MAUIVM
    {
        public static void Initialize<T>(VMNavigationMode mode) where T : Page => NavigationTraits.NavigateTo<T>(null, mode);
    }
}
