/*
 * Lists kinds of car track records with explicit integer values from 0 to 10, plus None.
 */
namespace Lormenex.Mobile.Models.Entitys
{
    public enum CarTrackRecordType
    {
        /// <summary>
        /// None is -1 rather than 0, so 0 stays free for Stop and an unset value can be told apart
        /// from a real stop.
        /// </summary>
        None = -1,
        Stop = 0,
        Velocity0 = 1,
        Motion = 2,
        Alarm = 3,
        SpeedUp = 4,
        SlowDown = 5,
        Overspeed = 6,
        HeadlightsOff = 7,
        SeatbeltOff = 8,
        SharpLeftTurn = 9,
        SharpRightTurn = 10
    }
}
