/*
 * Lists OLAP period lengths from Day as 0 to Year as 4.
 */
namespace Lormenex.Mobile.Models.Entitys
{
    public enum OlapPeriodType
    {
        Day = 0,
        Week = 1,
        Month = 2,
        Quater = 3,
        Year = 4
    }
}
