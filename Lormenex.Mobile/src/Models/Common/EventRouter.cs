/*
 * Process-wide static event: OnEvent raises it with empty arguments, and does nothing without
 * subscribers.
 */
namespace Lormenex.Mobile.Models.Common
{
    public static class EventRouter
    {
        public static event EventHandler? Event;

        public static void OnEvent(object sender)
        {
            if (Event != null)
            {
                Event(sender, EventArgs.Empty);
            }
        }
    }
}
