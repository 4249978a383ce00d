// Namespaces that callers import but from which they use no type. A namespace reaches another
// assembly only through a type it holds, hence one empty internal class in each.
namespace Lormenex.Mobile.DataSource.Rest.Enums { internal static class NamespaceHolder { } }
namespace Lormenex.Mobile.DataSource.Converters { internal static class NamespaceHolder { } }
namespace Lormenex.Mobile.DataSource.DTO.Enums { internal static class NamespaceHolder { } }
namespace Lormenex.Mobile.DataSource.Helpers.Response.Parking { internal static class NamespaceHolder { } }
namespace Lormenex.Mobile.DataSource.APIData.DashBoards { internal static class NamespaceHolder { } }
