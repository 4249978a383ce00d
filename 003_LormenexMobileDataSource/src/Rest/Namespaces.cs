// Namespaces that callers import but from which they use no type.
namespace Lormenex.Mobile.DataSource.Rest.Enums { }
namespace Lormenex.Mobile.DataSource.Converters { }
namespace Lormenex.Mobile.DataSource.DTO.Enums { }
namespace Lormenex.Mobile.DataSource.Helpers.Response.Parking { }
namespace Lormenex.Mobile.DataSource.APIData.DashBoards { }
