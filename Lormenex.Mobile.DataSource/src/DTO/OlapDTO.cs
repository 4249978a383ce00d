using System;
using System.Text.Json.Serialization;

namespace Lormenex.Mobile.DataSource.DTO
{
    /// <summary>
    /// GET user/{account_id}/olap/periods.
    /// </summary>
    public class OlapPeriodsDTO : ListDTO<OlapPeriodsDataDTO>
    {
    }

    public class OlapPeriodsDataDTO
    {
        public int Id { get; set; }

        public OlapPeriodAttributesDTO Attributes { get; set; }
    }

    public class OlapPeriodAttributesDTO
    {
        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }

        /// <summary>
        /// day, week, month, quarter or year.
        /// </summary>
        public string PeriodType { get; set; }

        public DateTime DateOfCreation { get; set; }
    }

    /// <summary>
    /// GET user/{account_id}/olap/cars: one value per period, car and indicator.
    /// </summary>
    public class OlapDataDTO : ListDTO<OlapDataDataDTO>
    {
    }

    public class OlapDataDataDTO
    {
        public OlapDataAttributesDTO Attributes { get; set; }

        public OlapDataRelationshipsDTO Relationships { get; set; }
    }

    public class OlapDataAttributesDTO
    {
        public double Value { get; set; }
    }

    public class OlapDataRelationshipsDTO
    {
        public OlapDataPeriodDTO Period { get; set; }

        public OlapDataObjectDTO Object { get; set; }

        public OlapDataIndicatorDTO Indicator { get; set; }
    }

    /// <summary>
    /// The three links below are {"data":{"id":..}} on the wire like any relationship; only their
    /// C# member names differ.
    /// </summary>
    public class OlapDataPeriodDTO
    {
        [JsonPropertyName("data")]
        public RelationshipDataDTO OlapData { get; set; }
    }

    public class OlapDataObjectDTO
    {
        [JsonPropertyName("data")]
        public RelationshipDataDTO OlapDataObject { get; set; }
    }

    public class OlapDataIndicatorDTO
    {
        [JsonPropertyName("data")]
        public RelationshipDataDTO OlapDataIndicator { get; set; }
    }
}
