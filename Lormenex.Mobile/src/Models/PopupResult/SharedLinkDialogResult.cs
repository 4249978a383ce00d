/*
 * Immutable result of the shared-link dialog: the chosen SharedTime span and the description text.
 */
using System;

namespace Lormenex.Mobile.Models.PopupResult
{
    public class SharedLinkDialogResult
    {
        public TimeSpan SharedTime { get; private set; }

        public string Description { get; private set; }

        public SharedLinkDialogResult(TimeSpan sharedTime, string description)
        {
            SharedTime = sharedTime;
            Description = description;
        }
    }
}
