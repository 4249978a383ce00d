// Stand-in for the phone's UI thread: one thread that runs posted work in order, with its timers.
using System.Collections.Concurrent;

namespace PhoneHost;

public class MainLoop : IDispatcher, IDispatcherProvider
{
    private readonly BlockingCollection<Action> _queue = new();
    private readonly Thread _thread;

    public MainLoop()
    {
        _thread = new Thread(Run) { IsBackground = true, Name = "PhoneHost main" };
        _thread.Start();
    }

    public bool IsMainThread => Thread.CurrentThread == _thread;

    public bool IsDispatchRequired => !IsMainThread;

    /// <summary>
    /// Every thread shares the one main loop, as the UI thread serves the whole app.
    /// </summary>
    public IDispatcher GetForCurrentThread() => this;

    public bool Dispatch(Action action)
    {
        _queue.Add(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new LoopTimer(this);

    /// <summary>
    /// A failing piece of work is reported and the loop goes on, so one fault does not stop the
    /// phone.
    /// </summary>
    private void Run()
    {
        foreach (var action in _queue.GetConsumingEnumerable())
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"phone: main thread fault: {ex}");
            }
        }
    }

    private sealed class LoopTimer : IDispatcherTimer
    {
        private readonly MainLoop _loop;
        private Timer _timer;

        public LoopTimer(MainLoop loop) => _loop = loop;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            _timer = new Timer(_ => _loop.Dispatch(OnTick), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        private void OnTick()
        {
            if (!IsRunning)
                return;
            if (!IsRepeating)
                Stop();
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
