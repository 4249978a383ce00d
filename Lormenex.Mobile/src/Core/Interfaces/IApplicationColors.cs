/*
 * Defines a read-only palette contract in which each property hands back a
 * Microsoft.Maui.Graphics.Color for one visual role, such as fuel charts, car and location states,
 * speed, text, buttons, filters, notification levels and event history. The interface has only
 * getters, so consumers can read colors through it but cannot replace them. Whatever class
 * implements it decides the actual values.
 */
namespace Lormenex.Mobile.Core.Interfaces
{
    public interface IApplicationColors
    {
        Microsoft.Maui.Graphics.Color ApplicationThemeColor { get; }
        /// <summary>
        /// The four fuel colors are separate members so that drain, movement consumption, idle
        /// consumption and filling can each be drawn in its own color.
        /// </summary>
        Microsoft.Maui.Graphics.Color FuelDrainColor { get; }
        Microsoft.Maui.Graphics.Color FuelMovementConsumptionColor { get; }
        Microsoft.Maui.Graphics.Color FuelIdleConsumptionColor { get; }
        Microsoft.Maui.Graphics.Color FuelFillingColor { get; }
        Microsoft.Maui.Graphics.Color StandartDashboardColor { get; }
        /// <summary>
        /// Car state, location state and filter colors each come as a group of three: online or
        /// green, offline or red, and a no-data case, so every group has a distinct no-data color.
        /// </summary>
        Microsoft.Maui.Graphics.Color CarCurrentStateOnlineColor { get; }
        Microsoft.Maui.Graphics.Color CarCurrentStateOfflineColor { get; }
        Microsoft.Maui.Graphics.Color CarCurrentStateNoDataColor { get; }
        Microsoft.Maui.Graphics.Color LocationCurrentStateColorRed { get; }
        Microsoft.Maui.Graphics.Color LocationCurrentStateColorGreen { get; }
        Microsoft.Maui.Graphics.Color LocationCurrentStateColorNoData { get; }
        Microsoft.Maui.Graphics.Color SpeedGreenColor { get; }
        Microsoft.Maui.Graphics.Color SpeedRedColor { get; }
        Microsoft.Maui.Graphics.Color TextHeaderColor { get; }
        Microsoft.Maui.Graphics.Color TextHeaderSelectedItemColor { get; }
        Microsoft.Maui.Graphics.Color TextCalendarHeaderColor { get; }
        /// <summary>
        /// Active and unactive states have separate background and text colors, so a button's fill
        /// and its label can change together.
        /// </summary>
        Microsoft.Maui.Graphics.Color ButtonAtiveColor { get; }
        Microsoft.Maui.Graphics.Color ButtonUnativeColor { get; }
        Microsoft.Maui.Graphics.Color ButtonTextAtiveColor { get; }
        Microsoft.Maui.Graphics.Color ButtonTextUnativeColor { get; }
        Microsoft.Maui.Graphics.Color TextColor { get; }
        Microsoft.Maui.Graphics.Color WhiteSmoke { get; }
        Microsoft.Maui.Graphics.Color TransparentWhiteSmoke { get; }
        Microsoft.Maui.Graphics.Color FilterOnlineColor { get; }
        Microsoft.Maui.Graphics.Color FilterOfflineColor { get; }
        Microsoft.Maui.Graphics.Color FilterNoDataColor { get; }
        Microsoft.Maui.Graphics.Color ParkingColor { get; }
        Microsoft.Maui.Graphics.Color IdleColor { get; }
        Microsoft.Maui.Graphics.Color MotionColor { get; }
        Microsoft.Maui.Graphics.Color NoGPSColor { get; }
        Microsoft.Maui.Graphics.Color LoginEntryPlaceholderColor { get; }
        Microsoft.Maui.Graphics.Color UtilityButtonBackgroundColor { get; }
        /// <summary>
        /// There is one color for each of the low, medium and high levels and one for the read
        /// state, four colors in all.
        /// </summary>
        Microsoft.Maui.Graphics.Color NotificationStatusLow { get; }
        Microsoft.Maui.Graphics.Color NotificationStatusMedium { get; }
        Microsoft.Maui.Graphics.Color NotificationStatusHigh { get; }
        Microsoft.Maui.Graphics.Color NotificationStatusRead { get; }
        Microsoft.Maui.Graphics.Color ApplicationAccentColor { get; }
        Microsoft.Maui.Graphics.Color LoginPlaceholderColor { get; }
        /// <summary>
        /// The event-history colors cover motion, idle, stop and no-data.
        /// </summary>
        Microsoft.Maui.Graphics.Color EventHistoryMotionColor { get; }
        Microsoft.Maui.Graphics.Color EventHistoryIdleColor { get; }
        Microsoft.Maui.Graphics.Color EventHistoryStopColor { get; }
        Microsoft.Maui.Graphics.Color EventHistoryNoDataColor { get; }
    }
}
