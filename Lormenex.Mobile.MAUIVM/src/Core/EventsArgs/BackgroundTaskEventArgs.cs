/*
 * Payload of BackgroundWorker.StatusChanged: the raising worker's Guid, the status it moved to,
 * and the wrapped exception, which is null unless the status is Failed.
 */
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Core.Exceptions;

namespace Lormenex.Mobile.MAUIVM.Core.EventsArgs;

public class BackgroundTaskEventArgs : EventArgs
{
    public Guid Guid { get; }
    public BackgroundTaskStatus TaskStatus { get; }
    public BackgroundWorkerException Exception { get; }

    public BackgroundTaskEventArgs(Guid guid, BackgroundTaskStatus backgroundTaskStatus, BackgroundWorkerException exception)
    {
        Guid = guid;
        TaskStatus = backgroundTaskStatus;
        Exception = exception;
    }
}
