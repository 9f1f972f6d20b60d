// Stands in for the phone's main (UI) thread: its message loop, its timers, and the
// SynchronizationContext that brings `await` continuations back to it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Host
{
    /// <summary>
    /// One thread that runs posted work items and due timers one at a time, in order, as a phone's
    /// main looper does. Exceptions that escape a work item are kept for the Phone to report.
    /// </summary>
    sealed class UiThread : IDisposable
    {
        sealed class UiTimer
        {
            public TimeSpan Interval;
            public long Due;          // Stopwatch ticks
            public Func<bool> Callback;
            public bool IsTicker;     // the animation ticker: does not keep the phone from being idle
        }

        readonly object _lock = new object();
        readonly Queue<Action> _queue = new Queue<Action>();
        readonly List<UiTimer> _timers = new List<UiTimer>();
        readonly List<Exception> _errors = new List<Exception>();
        readonly Thread _thread;
        bool _stopped;
        bool _busy;
        int _asyncOperations;

        public UiThread(string name)
        {
            Context = new UiSynchronizationContext(this);
            _thread = new Thread(Loop) { IsBackground = true, Name = name };
            _thread.Start();
        }

        /// <summary>Posts to this thread; set as the thread's SynchronizationContext.</summary>
        public SynchronizationContext Context { get; }

        /// <summary>Runs after every work item and timer, on this thread (the Phone keeps pages in step there).</summary>
        public Action AfterEachItem { get; set; }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>Async void methods started on this thread and not yet finished.</summary>
        public int PendingAsyncOperations => Volatile.Read(ref _asyncOperations);

        public void Post(Action action)
        {
            lock (_lock)
            {
                if (_stopped)
                {
                    return;
                }
                _queue.Enqueue(action);
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>Calls <paramref name="callback"/> on this thread every interval for as long as it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback, bool isTicker = false)
        {
            if (interval < TimeSpan.Zero)
            {
                interval = TimeSpan.Zero;
            }
            lock (_lock)
            {
                if (_stopped)
                {
                    return;
                }
                _timers.Add(new UiTimer
                {
                    Interval = interval,
                    Due = Stopwatch.GetTimestamp() + ToTicks(interval),
                    Callback = callback,
                    IsTicker = isTicker
                });
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>
        /// True when nothing is queued or running and no timer (other than the animation ticker)
        /// falls due within <paramref name="horizon"/>.
        /// </summary>
        public bool IsQuiet(TimeSpan horizon)
        {
            lock (_lock)
            {
                if (_busy || _queue.Count > 0)
                {
                    return false;
                }
                long limit = Stopwatch.GetTimestamp() + ToTicks(horizon);
                foreach (UiTimer timer in _timers)
                {
                    if (!timer.IsTicker && timer.Due <= limit)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>The exceptions the app let escape since the last call, oldest first.</summary>
        public List<Exception> TakeErrors()
        {
            lock (_lock)
            {
                var errors = new List<Exception>(_errors);
                _errors.Clear();
                return errors;
            }
        }

        /// <summary>Runs <paramref name="func"/> on this thread and returns its result (its exception is rethrown here).</summary>
        public T Invoke<T>(Func<T> func, TimeSpan timeout)
        {
            if (IsCurrent)
            {
                return func();
            }
            T result = default(T);
            ExceptionDispatchInfo error = null;
            bool started = false;
            var done = new ManualResetEventSlim();   // not disposed: after a time-out the item may still run and set it
            lock (_lock)
            {
                if (_stopped)
                {
                    throw new ObjectDisposedException(nameof(UiThread), "The phone has been switched off.");
                }
                _queue.Enqueue(() =>
                {
                    Volatile.Write(ref started, true);
                    try
                    {
                        result = func();
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                Monitor.PulseAll(_lock);
            }
            var clock = Stopwatch.StartNew();
            while (!done.Wait(50))
            {
                if (Volatile.Read(ref _stopped) && !Volatile.Read(ref started))
                {
                    throw new ObjectDisposedException(nameof(UiThread), "The phone has been switched off.");
                }
                if (timeout != Timeout.InfiniteTimeSpan && clock.Elapsed > timeout)
                {
                    throw new TimeoutException("The app's UI thread did not answer within " + timeout.TotalSeconds + " s (it is blocked).");
                }
            }
            error?.Throw();
            return result;
        }

        public void Invoke(Action action, TimeSpan timeout)
        {
            Invoke<object>(() =>
            {
                action();
                return null;
            }, timeout);
        }

        /// <summary>Drops what is queued and every timer, and ends the thread.</summary>
        public void Dispose()
        {
            lock (_lock)
            {
                _stopped = true;
                _queue.Clear();
                _timers.Clear();
                Monitor.PulseAll(_lock);
            }
            if (!IsCurrent)
            {
                _thread.Join(TimeSpan.FromSeconds(5));
            }
        }

        internal void OperationStarted()
        {
            Interlocked.Increment(ref _asyncOperations);
        }

        internal void OperationCompleted()
        {
            Interlocked.Decrement(ref _asyncOperations);
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            while (true)
            {
                Action next = null;
                lock (_lock)
                {
                    while (next == null)
                    {
                        if (_stopped)
                        {
                            return;
                        }
                        if (_queue.Count > 0)
                        {
                            next = _queue.Dequeue();
                            break;
                        }
                        UiTimer earliest = null;
                        foreach (UiTimer timer in _timers)
                        {
                            if (earliest == null || timer.Due < earliest.Due)
                            {
                                earliest = timer;
                            }
                        }
                        long now = Stopwatch.GetTimestamp();
                        if (earliest != null && earliest.Due <= now)
                        {
                            UiTimer timer = earliest;
                            _timers.Remove(timer);
                            next = () => RunTimer(timer);
                            break;
                        }
                        if (earliest == null)
                        {
                            Monitor.Wait(_lock);
                        }
                        else
                        {
                            long waitMs = (earliest.Due - now) * 1000 / Stopwatch.Frequency + 1;
                            Monitor.Wait(_lock, (int)Math.Min(waitMs, int.MaxValue));
                        }
                    }
                    _busy = true;
                }
                Run(next);
                Run(AfterEachItem);
                lock (_lock)
                {
                    _busy = false;
                }
            }
        }

        void Run(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                lock (_lock)
                {
                    _errors.Add(e);
                }
            }
        }

        void RunTimer(UiTimer timer)
        {
            bool again = false;
            try
            {
                again = timer.Callback();
            }
            finally
            {
                if (again)
                {
                    lock (_lock)
                    {
                        if (!_stopped)
                        {
                            timer.Due = Stopwatch.GetTimestamp() + ToTicks(timer.Interval);
                            _timers.Add(timer);
                        }
                    }
                }
            }
        }

        static long ToTicks(TimeSpan span)
        {
            return (long)(span.TotalSeconds * Stopwatch.Frequency);
        }
    }

    /// <summary>Posts to the UI thread, and counts the async void methods running on it.</summary>
    sealed class UiSynchronizationContext : SynchronizationContext
    {
        readonly UiThread _ui;

        public UiSynchronizationContext(UiThread ui)
        {
            _ui = ui;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            _ui.Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            _ui.Invoke(() => d(state), Timeout.InfiniteTimeSpan);
        }

        public override void OperationStarted()
        {
            _ui.OperationStarted();
        }

        public override void OperationCompleted()
        {
            _ui.OperationCompleted();
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
