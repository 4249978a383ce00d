/*
 * Names the day, week and month granularities, each with a lowercase wire value for serializers
 * that honor EnumMember.
 */
using Lormenex.Mobile.DataSource.DTO;
using System.Runtime.Serialization;


namespace Lormenex.Mobile.DataSource.API
{
    public enum CarAggregatedDateType
    {
        [EnumMember(Value = "day")]
        Day,
        [EnumMember(Value = "week")]
        Week,
        [EnumMember(Value = "month")]
        Month
    }
}
