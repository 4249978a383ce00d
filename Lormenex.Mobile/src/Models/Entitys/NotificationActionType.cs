/*
 * Lists actions a notification can lead to, with implicit values 0 to 5 in the order declared.
 */
namespace Lormenex.Mobile.Models.Entitys
{
    public enum NotificationActionType
    {
        ShowDriver,
        ShowCar,
        ShowCarOnMap,
        ShowHistory,
        ShowJMPRequest,
        ShowFine
    }
}
