// The app imports these namespaces of this assembly but uses no type from them; each holds one
// empty type so that the namespace exists.
namespace Lormenex.Mobile.MAUIVM.Commands { internal static class NamespaceMarker { } }
namespace Lormenex.Mobile.MAUIVM.Core.ViewModelObject.Constants.Keys { internal static class NamespaceMarker { } }
namespace Lormenex.Mobile.MAUIVM.DashBoards { internal static class NamespaceMarker { } }
namespace Lormenex.Mobile.MAUIVM.Extensions { internal static class NamespaceMarker { } }
namespace Lormenex.Mobile.MAUIVM.Extensions.BaseExtensions { internal static class NamespaceMarker { } }
namespace Lormenex.Mobile.MAUIVM.Extensions.Navigation { internal static class NamespaceMarker { } }
namespace Lormenex.Mobile.MAUIVM.Interfaces { internal static class NamespaceMarker { } }
namespace Lormenex.Mobile.MAUIVM.UI { internal static class NamespaceMarker { } }
namespace Lormenex.Mobile.MAUIVM.ViewModels.BaseViewModels { internal static class NamespaceMarker { } }
