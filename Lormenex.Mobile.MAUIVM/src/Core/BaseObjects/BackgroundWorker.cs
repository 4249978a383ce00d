/*
 * Runs asynchronous work off the calling thread and reports progress through StatusChanged, which
 * carries the worker's Guid, the new status and any wrapped exception. Run executes the single
 * delegate given at construction, moving Status to Running and then to Completed or Failed. Work
 * runs a list of cancellable delegates in batches and gathers their results into a shared bag.
 * Both paths report failures only through OnStatusChanged, so callers must subscribe to
 * StatusChanged to see errors. Status and events are updated from thread-pool threads, so handlers
 * cannot assume the UI thread.
 */
using System.Collections.Concurrent;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Core.EventsArgs;
using Lormenex.Mobile.MAUIVM.Core.Exceptions;

namespace Lormenex.Mobile.MAUIVM.Core.BaseObjects;

public class BackgroundWorker
{
    /// <summary>
    /// Delegate executed by Run; it stays null with the parameterless constructor, so Run then
    /// reports Failed wrapping the exception thrown by invoking it.
    /// </summary>
    private Func<Task> _backgroundTask;

    /// <summary>
    /// Identifies this worker in every BackgroundTaskEventArgs it raises; set once at construction.
    /// </summary>
    public Guid Guid { get; private set; }
    public BackgroundTaskStatus Status { get; private set; }
    /// <summary>
    /// Lock shared by Work and Executor around copying delegates and adding results.
    /// </summary>
    private readonly object _syncRoot = new object();

    public BackgroundWorker(Func<Task> backgroundTask)
    {
        Guid = Guid.NewGuid();
        _backgroundTask = backgroundTask;
        Status = BackgroundTaskStatus.None;
    }
    public BackgroundWorker()
    {
        Guid = Guid.NewGuid();
        Status = BackgroundTaskStatus.None;
    }

    /// <summary>
    /// Runs the background task
    /// </summary>
    public void Run()
    {
        // Only a worker currently marked Running is skipped; a Completed or Failed worker can be
        // run again with the same delegate.
        if(Status == BackgroundTaskStatus.Running)
        {
            return;
        }

        // The delegate runs on the thread pool and Run returns at once without a task, so
        // completion is visible only through StatusChanged.
        Task.Run(async () =>
        {
            try
            {
                OnStatusChanged(BackgroundTaskStatus.Running);
                await _backgroundTask();
                OnStatusChanged(BackgroundTaskStatus.Completed);
            }
            catch (Exception ex)
            {
                // Any exception, including cancellation, is wrapped in BackgroundWorkerException
                // and reported as Failed instead of being rethrown.
                OnStatusChanged(BackgroundTaskStatus.Failed, new BackgroundWorkerException(ex));
            }
        });
    }

    public event EventHandler<BackgroundTaskEventArgs> StatusChanged;
    private void OnStatusChanged(BackgroundTaskStatus status, BackgroundWorkerException ex = null)
    {
        // Status is set before handlers run, so a handler reading Status sees the new value.
        Status = status;
        StatusChanged?.Invoke(this, new BackgroundTaskEventArgs(Guid, status, ex));
    }

    /// <summary>
    /// Static method that runs a list of method in background and returns a list of results<br/>waits until all tasks are completed before moving on
    /// </summary>
    /// <typeparam name="T">Returns type</typeparam>
    /// <param name="methods">Methods to execute in background, the methods must have the signature (CancellationToken) => Task&lt;T&gt;</param>
    /// <param name="maxThreadCount">Number of tasks to run simultaneously</param>
    /// <param name="cts">Cancellation token needed in case of throw</param>
    /// <returns></returns>
    public async Task<ConcurrentBag<T>> Work<T>(List<Func<CancellationToken, Task<T>>> methods, int maxThreadCount, CancellationToken cts)
    {
        ConcurrentBag<T> result = [];
        // An empty list returns an empty bag without raising any event.
        if(methods.Count == 0)
        {
            return result;
        }

        try
        {
            var tasks = new List<Task>();

            var copyOfMethods = new List<Func<CancellationToken, Task<T>>>(methods);
            using (var semaphore = new SemaphoreSlim(maxThreadCount))
            {
                // Splits the list into batches: with 10 methods and maxThreadCount 4, parts is
                // ceil(10/4)=3 and countPerIterment is ceil(10/3)=4, so batches start at 0, 4 and
                // 8, and the last takes the remaining 10-8=2.
                int parts = (int)Math.Ceiling((methods.Count * 1.0) / maxThreadCount);
                int countPerIterment = (int)Math.Ceiling((methods.Count * 1.0) / parts);
                for (int i = 0; i < parts; i++)
                {
                    // Each batch waits on the semaphore before starting; Executor releases it once
                    // per finished method.
                    semaphore.Wait();
                    int iterator = i;
                    int indexStart = iterator * countPerIterment;
                    List<Func<CancellationToken, Task<T>>> takedMethods;

                    lock (_syncRoot)
                    {
                        // clono i metodi
                        takedMethods = copyOfMethods.GetRange(indexStart, i == parts - 1 ? methods.Count - indexStart : countPerIterment).Select(val => (Func<CancellationToken, Task<T>>)val.Clone()).ToList();
                    }

                    for (int j = 0; j < takedMethods.Count; j++)
                    {
                        tasks.Add(Task.Run(Executor(result, takedMethods[j], semaphore, cts)));
                    }

                    // Awaits every task started so far before the next batch begins, so batches
                    // run one after another and only methods within a batch overlap.
                    await Task.WhenAll(tasks.ToArray());
                }
            }
        }
        catch (Exception ex)
        {
            // Errors outside the individual methods, such as a negative maxThreadCount rejected by
            // SemaphoreSlim, are reported as Failed, and the results gathered so far are still
            // returned.
            OnStatusChanged(BackgroundTaskStatus.Failed, new BackgroundWorkerException(ex));
        }

        // The bag's order does not follow the input list, and failed methods add nothing to it.
        return result;
    }

    private Func<Task> Executor<T>(ConcurrentBag<T> result, Func<CancellationToken, Task<T>> func, SemaphoreSlim semaphore, CancellationToken cts)
       => async () =>
       {
           try
           {
               // Every method receives the same token that was passed to Work.
               var value = await func(cts);
               lock (_syncRoot)
               {
                   result.Add(value); // i risultati dovranno essere conrtrollati se non sono null i valori
               }
           }
           catch (Exception ex)
           {
               // A failing method raises Failed but does not stop the other methods or the batch.
               OnStatusChanged(BackgroundTaskStatus.Failed, new BackgroundWorkerException(ex));
           }
           finally
           {
               // Released in finally so the count is restored even when the method throws.
               semaphore.Release();
           }
       };
}
