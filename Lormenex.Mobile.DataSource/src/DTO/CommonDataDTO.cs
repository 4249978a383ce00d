using System;
using System.Collections.Generic;

namespace Lormenex.Mobile.DataSource.DTO
{
    /// <summary>
    /// GET user/{account_id}/groups. Also kept in the local cache as Newtonsoft JSON.
    /// </summary>
    public class ObjectGroupsDTO : ListDTO<ObjectGroupDataDTO>
    {
    }

    public class ObjectGroupDataDTO
    {
        public int Id { get; set; }

        public ObjectGroupAttributesDTO Attributes { get; set; }

        public ObjectGroupRelationshipsDTO Relationships { get; set; }
    }

    public class ObjectGroupAttributesDTO
    {
        /// <summary>
        /// 0 for a shown group, 1 for a hidden one.
        /// </summary>
        public int Hidden { get; set; }

        public string Name { get; set; }

        public DateTime DateOfCreation { get; set; }

        /// <summary>
        /// 0 standard, 1 location, 2 department.
        /// </summary>
        public int Type { get; set; }
    }

    public class ObjectGroupRelationshipsDTO
    {
        public RelationshipListDTO Cars { get; set; }

        public RelationshipListDTO Drivers { get; set; }

        public RelationshipListDTO Zones { get; set; }
    }

    /// <summary>
    /// POST user/{account_id}/spectator.
    /// </summary>
    public class SharedLinkDTO
    {
        public SharedLinkDTOData Data { get; set; }
    }

    public class SharedLinkDTOData
    {
        public SharedLinkAttributesDTO Attributes { get; set; }
    }

    public class SharedLinkAttributesDTO
    {
        public string MapLink { get; set; }
    }

    /// <summary>
    /// POST ajax.php: not JSON:API, {"locations":[{"location":"..."}]}, one per asked point, in
    /// the same order.
    /// </summary>
    public class GeocodingResponseDTO
    {
        public List<GeocodingLocationDTO> Locations { get; set; }
    }

    public class GeocodingLocationDTO
    {
        public string Location { get; set; }
    }

    /// <summary>
    /// GET user/{account_id}/events/types.
    /// </summary>
    public class EventTypesDTO : ListDTO<EventTypesDataDTO>
    {
    }

    public class EventTypesDataDTO
    {
        public EventTypeAttributesDTO Attributes { get; set; }
    }

    public class EventTypeAttributesDTO
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string BackgroundColor { get; set; }
    }

    /// <summary>
    /// GET user/{account_id}/infoMessages.
    /// </summary>
    public class NewsDataDTO : ListDTO<NewsDataDataDTO>
    {
    }

    /// <summary>
    /// PATCH user/{account_id}/infoMessages/{id}: the changed news item.
    /// </summary>
    public class PatchNewsDataDTO : SingleDTO<NewsDataDataDTO>
    {
    }

    public class NewsDataDataDTO
    {
        public int Id { get; set; }

        public NewsAttributesDTO Attributes { get; set; }
    }

    public class NewsAttributesDTO
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public DateTime TillDate { get; set; }

        public bool Unclosable { get; set; }

        public int Level { get; set; }

        /// <summary>
        /// "new" or "viewed".
        /// </summary>
        public string Status { get; set; }
    }
}
