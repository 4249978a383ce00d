/*
 * Lists notification types. All is 0 and None is 1, so both come before the real types 2 to 4.
 */
namespace Lormenex.Mobile.Models.Entitys
{
    public enum NotificatonType
    {
        All = 0,
        None = 1,
        Info = 2,
        Warning = 3,
        Emergency = 4
    }
}
