// Stand-in only (not an Android API): the device's main (UI) thread, a looper with a queue, on which
// activities, the Forms app and every posted action run, with a SynchronizationContext so that awaits
// come back to it. The host runner posts its commands here.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Android.StandIn
{
    public static class StandInMainThread
    {
        private static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
        private static Thread _thread;

        public static int ManagedThreadId => _thread?.ManagedThreadId ?? -1;

        public static bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>Raised on the main thread each time its queue runs empty (the platform refreshes what it shows).</summary>
        public static event Action Idle;

        /// <summary>Unhandled exceptions of posted work, reported to the host (and printed when nothing listens).</summary>
        public static event Action<Exception> UnhandledException;

        public static void Start()
        {
            if (_thread != null)
                return;
            var started = new ManualResetEventSlim();
            _thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new Context());
                started.Set();
                foreach (var action in Queue.GetConsumingEnumerable())
                {
                    try { action(); }
                    catch (Exception e)
                    {
                        if (UnhandledException != null) UnhandledException(e);
                        else Console.Error.WriteLine(e);
                    }
                    if (Queue.Count == 0)
                    {
                        try { Idle?.Invoke(); }
                        catch (Exception e) { Console.Error.WriteLine(e); }
                    }
                }
            }) { IsBackground = true, Name = "main" };
            _thread.Start();
            started.Wait();
        }

        public static void Post(Action action)
        {
            Start();
            Queue.Add(action);
        }

        /// <summary>Runs the function on the main thread and waits for its result.</summary>
        public static T Invoke<T>(Func<T> func)
        {
            if (IsCurrent)
                return func();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public static void Invoke(Action action) => Invoke(() => { action(); return true; });

        /// <summary>Waits until everything posted so far (and what it posted in turn, up to the timeout) has run.</summary>
        public static void Drain(TimeSpan timeout)
        {
            var until = DateTime.UtcNow + timeout;
            do
            {
                Invoke(() => true);
                Thread.Sleep(20);
            } while (Queue.Count > 0 && DateTime.UtcNow < until);
        }

        private class Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => StandInMainThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
