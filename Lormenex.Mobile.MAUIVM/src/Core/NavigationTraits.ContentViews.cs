/*
 * Creates a view of type T through the shared page factory and hands it the parameters when it
 * implements IContentNavigationParams; null parameters skip that call.
 */
using Lormenex.Mobile.MAUIVM.Core.Interfaces;

namespace Lormenex.Mobile.MAUIVM.Core;

public static partial class NavigationTraits
{
    public static T CreateContentView<T>(this ITrait<Navigation.ViewTrait> trait, Dictionary<string, object> parameters = null) where T : View
    {
        var createdView = CreatePage<T>(typeof(T));
        if (createdView is IContentNavigationParams && parameters != null)
        {
            (createdView as IContentNavigationParams).SetNavigationParams(parameters);
        }
        return createdView;
    }
}
