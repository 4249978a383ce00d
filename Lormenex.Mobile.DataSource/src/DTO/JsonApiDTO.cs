using System.Collections.Generic;

namespace Lormenex.Mobile.DataSource.DTO
{
    /// <summary>
    /// Wire names: every DTO is read and written by Refit's System.Text.Json serializer (set in
    /// BaseRequest) with camelCase names, case-insensitive reading and numbers readable from strings,
    /// so a C# member RegNumber is "regNumber" on the wire and an int Id may come as "7". Only members
    /// whose wire name differs carry a JsonPropertyName. Dates are ISO 8601 in UTC.
    /// A list answer is {"meta":{"totalCount":n},"data":[{"id","type","attributes":{},"relationships":{}}]}.
    /// </summary>
    public class ListDTO<TData>
    {
        public MetaDTO Meta { get; set; }

        public List<TData> Data { get; set; }
    }

    /// <summary>
    /// A single-object answer: {"data":{...}}.
    /// </summary>
    public class SingleDTO<TData>
    {
        public TData Data { get; set; }
    }

    public class MetaDTO
    {
        public int TotalCount { get; set; }
    }

    /// <summary>
    /// One link of a relationship: {"data":{"id":7,"type":"car"}}.
    /// </summary>
    public class RelationshipDTO
    {
        public RelationshipDataDTO Data { get; set; }
    }

    public class RelationshipDataDTO
    {
        public int Id { get; set; }

        public string Type { get; set; }
    }

    /// <summary>
    /// A to-many relationship: {"data":[{"id":7,"type":"car"}, ...]}.
    /// </summary>
    public class RelationshipListDTO
    {
        public List<RelationshipDataDTO> Data { get; set; }
    }

    /// <summary>
    /// A relationship whose id is text, e.g. a notification event "overspeed".
    /// </summary>
    public class StringRelationshipDTO
    {
        public StringRelationshipDataDTO Data { get; set; }
    }

    public class StringRelationshipDataDTO
    {
        public string Id { get; set; }

        public string Type { get; set; }
    }

    /// <summary>
    /// Value of one sensor: {"id":1,"value":1.0}; sensor 1 is the ignition.
    /// </summary>
    public class SensorValueDTO
    {
        public int Id { get; set; }

        public double Value { get; set; }
    }

    public class CoordinatesDTO
    {
        public double? Lat { get; set; }

        public double? Lon { get; set; }
    }
}
