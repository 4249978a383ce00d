/*
 * Marks a news item as New (0) or Read (1).
 */
namespace Lormenex.Mobile.Models.Enums
{
    public enum NewsStatus
    {
        New = 0,
        Read = 1
    }
}
