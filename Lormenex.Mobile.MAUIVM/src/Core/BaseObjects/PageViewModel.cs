/*
 * Runs registered background workers on their own periods while the page is alive.
 * RegisterBackgroundTask stores each worker and its period under the worker's Guid and forwards
 * the worker's status events to a virtual hook. OnPageLoading starts a timer that ticks about
 * every 5 seconds and runs each worker whose period has passed. Dispose removes the workers and
 * their handlers, then closes this model's dialogs before the base disposal.
 */
using Lormenex.Mobile.MAUIVM.Core.EventsArgs;
using System.Collections.Concurrent;
using Lormenex.Mobile.MAUIVM.Core.Exceptions;
using Lormenex.Mobile.MAUIVM.Core.Interfaces;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Dialogs.Alert;

namespace Lormenex.Mobile.MAUIVM.Core.BaseObjects
{
    public abstract class PageViewModel : BaseViewModel,
        ITrait<NavigateTrait>,
        ITrait<PopupTrait>,
        ITrait<DialogTrait>,
        ITrait<ViewTrait>
    {
        private readonly ConcurrentDictionary<Guid, BackgroundWorker> _backgroundTasks = new();
        private readonly ConcurrentDictionary<Guid, int> _guidPeriod = new();
        private readonly ConcurrentDictionary<Guid, DateTime> _lastCheckBackground = new();

        public override Task OnPageLoading()
        {
            base.OnPageLoading();
            StartBackgroundProcesses();
            return Task.CompletedTask;
        }
        
        protected Guid RegisterBackgroundTask(int periodInSec, Func<Task> func)
        {
            var backgroundWork = new BackgroundWorker(func);
            _backgroundTasks.TryAdd(backgroundWork.Guid, backgroundWork);
            _guidPeriod.TryAdd(backgroundWork.Guid, periodInSec);
            backgroundWork.StatusChanged += BackgroundWorkStatusChanged!;

            return backgroundWork.Guid;
        }

        /// <summary>
        /// Returns true only when the Guid was found in both the worker map and the period map.
        /// </summary>
        protected bool UnregistredBackgroundTask(Guid guid)
        {
            var first = _backgroundTasks.TryRemove(guid, out var _);
            var second = _guidPeriod.TryRemove(guid, out var _);
            return first && second;
        }


        protected virtual void BackgroundWorkStatusChanged(object sender, BackgroundTaskEventArgs e)
        {
        }

        private void DropBackgroundTasks()
        {
            foreach (var task in _backgroundTasks)
            {
                task.Value.StatusChanged -= BackgroundWorkStatusChanged!;
            }

            _backgroundTasks.Clear();
            _guidPeriod.Clear();
            _lastCheckBackground.Clear();
        }

        private void StartBackgroundProcesses()
        {
            // Each call starts a separate timer. Returning true keeps it ticking, and returning
            // false stops it.
            Microsoft.Maui.Controls.Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                try
                {
                    lock (_locker)
                    {
                        // The timer ends on the first tick after disposal.
                        if (_disposed)
                            return false;
                    }

                    var dateNow = DateTime.UtcNow;
                    foreach (var gP in _guidPeriod)
                    {
                        // A Guid with no recorded time yields DateTime.MinValue, so a new worker
                        // runs on the first tick.
                        _lastCheckBackground.TryGetValue(gP.Key, out var lastTime);
                        // The check is strict. With a 10 s period and a run at 0 s, the ticks at 5
                        // s and 10 s skip the worker, and it runs again at about 15 s.
                        if (lastTime == DateTime.MinValue || (dateNow - lastTime).TotalSeconds > gP.Value)
                        {
                            //start background
                            _backgroundTasks[gP.Key].Run();

                            _lastCheckBackground.AddOrUpdate(gP.Key, dateNow,
                                (existingUid, existingValue) => dateNow);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any failure during a tick is rethrown wrapped in BackgroundWorkerException.
                    throw new BackgroundWorkerException(exception);
                }

                return true;
            });
        }

        protected override void Dispose(bool disposing)
        {
            DropBackgroundTasks();
            DialogTraits.CloseAllDialogs(this);
            base.Dispose(disposing);
        }
    }

}
