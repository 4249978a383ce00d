/*
 * Lists notification statuses. All is 0 and None is 1, so both come before the real states 2 to 4.
 */
namespace Lormenex.Mobile.Models.Entitys
{
    public enum NotificationStatus
    {
        All = 0,
        None = 1,
        New = 2,
        Read = 3,
        Archive = 4
    }
}
