/*
 * Lists filters for car current state. None is 0 and the six real filters are numbered 1 to 6.
 */
namespace Lormenex.Mobile.Models.Entitys
{
    public enum CarCurrentStateFiltrationType
    {
        None = 0,
        Online = 1,
        Offline = 2,
        NoData = 3,
        NoCoordinates = 4,
        Moving = 5,
        Parking = 6
    }
}
