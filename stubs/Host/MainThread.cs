// Stands in for the phone platform project: the UI thread with its message loop.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace MibeBex.Host
{
    /// <summary>
    /// The one main thread: runs posted work in order, is the SynchronizationContext there (awaits resume on
    /// it) and raises Idle after each batch. An exception escaping posted work is logged as "exception".
    /// </summary>
    public sealed class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;

        public MainThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "Main thread" };
            thread.Start();
        }

        public event Action Idle;

        public bool IsCurrent => Thread.CurrentThread == thread;

        public void Post(Action action) => queue.Add(action);

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs the function on the main thread (inline when already there) and returns its result.</summary>
        public T Run<T>(Func<T> func)
        {
            if (IsCurrent)
                return func();
            T result = default;
            ExceptionDispatchInfo error = null;
            var done = new ManualResetEventSlim();
            Post(() =>
            {
                try
                {
                    result = func();
                }
                catch (Exception e)
                {
                    error = ExceptionDispatchInfo.Capture(e);
                }
                done.Set();
            });
            if (!done.Wait(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("The main thread did not run the work within 30 s.");
            error?.Throw();
            return result;
        }

        public void Run(Action action) => Run<object>(() => { action(); return null; });

        void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Execute(queue.Take());
                while (queue.TryTake(out var next))
                    Execute(next);
                Execute(() => Idle?.Invoke());
            }
        }

        static void Execute(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                HostLog.Add("exception", e.ToString());
            }
        }
    }
}
