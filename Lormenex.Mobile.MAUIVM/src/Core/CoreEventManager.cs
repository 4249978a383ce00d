/*
 * Relays an app-resume signal: OnResume passes its sender and arguments to every ResumeEvent
 * subscriber, and does nothing when none are attached.
 */
using System;
namespace Lormenex.Mobile.MAUIVM.Core
{
    public static class CoreEventManager
    {
        public static event EventHandler<EventArgs> ResumeEvent;
        public static void OnResume(object sender, EventArgs eventArgs)
        {
            ResumeEvent?.Invoke(sender, eventArgs);
        }
    }
}
