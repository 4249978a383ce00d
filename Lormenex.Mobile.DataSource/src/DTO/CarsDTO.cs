/*
 * Shapes of the JSON answers from the car endpoints. List answers derive from ListDTO and
 * single-object answers from SingleDTO; each wraps a data type that holds attributes and, where
 * the server links other objects, relationships. Some data types are shared:
 * CarCurrentStateDataDTO serves both the list and single state answers, and
 * CarAggregatedInformationDataDTO serves both the per-car and all-car totals. Track history ties
 * its events to its records through record ids.
 */
using System;
using System.Collections.Generic;

namespace Lormenex.Mobile.DataSource.DTO
{
    /// <summary>
    /// GET user/{account_id}/cars.
    /// </summary>
    public class CarsInformationDTO : ListDTO<CarsInformationDataDTO>
    {
    }

    public class CarsInformationDataDTO
    {
        public int Id { get; set; }

        public string Type { get; set; }

        public CarsInformationAttributesDTO Attributes { get; set; }

        /// <summary>
        /// CarType links the car, by id, to an entry of the car types list.
        /// </summary>
        public CarsInformationRelationshipsDTO Relationships { get; set; }
    }

    public class CarsInformationAttributesDTO
    {
        /// <summary>
        /// 0 for a shown car; any other value hides it.
        /// </summary>
        public int IsHidden { get; set; }

        public string RegNumber { get; set; }

        public string Model { get; set; }

        public string VIN { get; set; }

        public string InventoryNumber { get; set; }
    }

    public class CarsInformationRelationshipsDTO
    {
        public RelationshipDTO CarType { get; set; }
    }

    /// <summary>
    /// GET user/{account_id}/cars/states.
    /// </summary>
    public class CarsCurrentStateDTO : ListDTO<CarCurrentStateDataDTO>
    {
    }

    /// <summary>
    /// GET user/{account_id}/cars/states/{car_id}.
    /// </summary>
    public class CarCurrentStateDTO : SingleDTO<CarCurrentStateDataDTO>
    {
        /// <summary>
        /// True only when both Data and its Attributes arrived. A null Data makes Data?.Attributes
        /// null, so an answer of {"data":null} gives false.
        /// </summary>
        public bool IsValid => Data?.Attributes != null;
    }

    /// <summary>
    /// Shared by the list and single state answers, so one mapping covers both.
    /// </summary>
    public class CarCurrentStateDataDTO
    {
        public CarCurrentStateAttributesDTO Attributes { get; set; }

        public CarCurrentStateRelationshipsDTO Relationships { get; set; }
    }

    public class CarCurrentStateAttributesDTO
    {
        /// <summary>
        /// Position, speed, times and direction are all nullable, so any of them may be missing
        /// from a state and must be checked before use.
        /// </summary>
        public double? Lon { get; set; }

        public double? Lat { get; set; }

        public double? Velocity { get; set; }

        /// <summary>
        /// A missing date stays null rather than becoming DateTime.MinValue.
        /// </summary>
        public DateTime? LattestConnectionTime { get; set; }

        public DateTime? LattestGpsDate { get; set; }

        public double? Direction { get; set; }

        /// <summary>
        /// Left null when the answer has no sensors array; it may also be empty.
        /// </summary>
        public List<SensorValueDTO> Sensors { get; set; }
    }

    public class CarCurrentStateRelationshipsDTO
    {
        public RelationshipDTO Car { get; set; }
    }

    /// <summary>
    /// GET sensors.
    /// </summary>
    public class CarSensorDTO : ListDTO<CarSensorDataDTO>
    {
    }

    public class CarSensorDataDTO
    {
        public int Id { get; set; }

        public CarSensorAttributesDTO Attributes { get; set; }
    }

    public class CarSensorAttributesDTO
    {
        public string SensorName { get; set; }

        public int Destination { get; set; }

        public int SensorType { get; set; }
    }

    /// <summary>
    /// GET carsTypes. Also kept in the local cache as Newtonsoft JSON.
    /// </summary>
    public class CarTypesDTO : ListDTO<CarTypesDataDTO>
    {
    }

    public class CarTypesDataDTO
    {
        public int Id { get; set; }

        public CarTypesAttributesDTO Attributes { get; set; }
    }

    public class CarTypesAttributesDTO
    {
        public string Description { get; set; }

        public int Category { get; set; }

        public string Icon { get; set; }
    }

    /// <summary>
    /// GET user/{account_id}/cars/{car_id}/history/events/{from}/{to}.
    /// </summary>
    public class CarEventHistoryDTO : ListDTO<CarEventHistoryDataDTO>
    {
    }

    public class CarEventHistoryDataDTO
    {
        public CarEventHistoryAttributesDTO Attributes { get; set; }
    }

    public class CarEventHistoryAttributesDTO
    {
        /// <summary>
        /// Event name, one of the names of user/{account_id}/events/types.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Not nullable: if the date is absent from the answer, the value stays DateTime.MinValue,
        /// unlike the nullable dates of track events.
        /// </summary>
        public DateTime BeginRecordDate { get; set; }

        public DateTime EndRecordDate { get; set; }

        /// <summary>
        /// The coordinates object for either end may be null, and so may its Lat and Lon.
        /// </summary>
        public CoordinatesDTO BeginCoords { get; set; }

        public CoordinatesDTO EndCoords { get; set; }

        /// <summary>
        /// Every extra value is nullable, so an event carries only the values the answer includes.
        /// </summary>
        public CarEventExtraDataDTO ExtraData { get; set; }
    }

    public class CarEventExtraDataDTO
    {
        public double? Race { get; set; }

        public double? MaxSpeed { get; set; }

        public double? MaxEngineSpeed { get; set; }

        public double? SpeedLimit { get; set; }

        public double? RefilledVolume { get; set; }

        public double? DrainVolume { get; set; }

        public double? BeginOdometerValue { get; set; }

        public double? EndOdometerValue { get; set; }
    }

    /// <summary>
    /// GET user/{account_id}/cars/{car_id}/history/track/{from}/{to}: one object, not a list.
    /// </summary>
    public class CarTrackHistoryDTO : SingleDTO<CarTrackHistoryDataDTO>
    {
    }

    public class CarTrackHistoryDataDTO
    {
        public CarTrackHistoryAttributesDTO Attributes { get; set; }
    }

    public class CarTrackHistoryAttributesDTO
    {
        public List<CarTrackHistoryEventDTO> Events { get; set; }

        public List<CarTrackHistoryRecordDTO> Records { get; set; }
    }

    /// <summary>
    /// An event on the track; BeginRecordId names the record it starts at.
    /// </summary>
    public class CarTrackHistoryEventDTO
    {
        /// <summary>
        /// Nullable while RecordId is not, so an event may arrive with no start id and then cannot
        /// be tied to a record.
        /// </summary>
        public long? BeginRecordId { get; set; }

        public string Type { get; set; }

        public DateTime? BeginRecordDate { get; set; }

        public DateTime? EndRecordDate { get; set; }
    }

    public class CarTrackHistoryRecordDTO
    {
        /// <summary>
        /// A long rather than an int, the same width as BeginRecordId.
        /// </summary>
        public long RecordId { get; set; }

        /// <summary>
        /// Unlike the current state, a track point's Lat, Lon and RecordDate are not nullable;
        /// absent ones read as 0 or DateTime.MinValue.
        /// </summary>
        public double Lat { get; set; }

        public double Lon { get; set; }

        public DateTime RecordDate { get; set; }

        public List<SensorValueDTO> Sensors { get; set; }

        public double? Direction { get; set; }

        public double? Velocity { get; set; }
    }

    /// <summary>
    /// GET user/{account_id}/cars/{car_id}/history/aggregated/{from}/{to}: totals of one car.
    /// </summary>
    public class CarAggregatedInformationDTO : SingleDTO<CarAggregatedInformationDataDTO>
    {
    }

    /// <summary>
    /// Shared by the single-car and all-cars totals answers.
    /// </summary>
    public class CarAggregatedInformationDataDTO
    {
        public CarAggregatedInformationAttributesDTO Attributes { get; set; }
    }

    public class CarAggregatedInformationAttributesDTO
    {
        /// <summary>
        /// Each total is nullable, so an absent figure reads as null rather than 0.
        /// </summary>
        public double? Mileage { get; set; }

        public double? MaxSpeed { get; set; }

        public double? AverageSpeed { get; set; }

        public double? FuelConsumption { get; set; }
    }

    /// <summary>
    /// GET user/{account_id}/cars/aggregated/{date}/{type}: the same totals for each car.
    /// </summary>
    public class CarsAggregatedInformationDTO : ListDTO<CarAggregatedInformationDataDTO>
    {
    }
}
