/*
 * Runs delegates on the thread that first touched this class, which counts as the UI thread. If
 * the caller is already on that thread, the delegate runs inline. Otherwise it goes to Eto's
 * Application.Instance, either through Invoke, which blocks until it finishes, or through
 * AsyncInvoke, which queues it and returns. The SuperSafe variants also take one shared lock, so
 * only one worker thread at a time waits on the UI. The extension methods instead act on a given
 * SynchronizationContext.
 */
namespace BrameVel.EtoFormGui
{
    using Eto.Forms;
    using System;
    using System.Diagnostics;
    using System.Threading;

    public static class SafeEtoGui
    {
        /// <summary>
        /// Both fields are set by whichever thread first touches the class, so calling the empty
        /// Init from the UI thread at startup fixes which thread counts as the UI thread.
        /// </summary>
        private static SynchronizationContext syncCtx = SynchronizationContext.Current;
        private static int uiTreadId = Thread.CurrentThread.ManagedThreadId;
        /// <summary>
        /// An explicit static constructor makes the field initializers run on first access rather
        /// than at an earlier time the runtime picks.
        /// </summary>
        static SafeEtoGui()
        {
        }
        public static void Init()
        {
        }
        public static SynchronizationContext UIContext
        {
            get {return syncCtx;}
        }

        public static void SafePost(Action action)
        {
            // On the UI thread the action finishes before SafePost returns; from any other thread
            // it runs later, after this method has returned.
            if (uiTreadId == Thread.CurrentThread.ManagedThreadId)
            {
                action();
                return;
            }
            Application.Instance.AsyncInvoke(() => { action(); });
        }

        private static object lockui = new object();
        private static int lockCounter = 0, lockedThreads = 0;
        public static void SuperSafeSend(Action action, bool trackTime = false)
        {
            if (uiTreadId == Thread.CurrentThread.ManagedThreadId)
            {
                action();
                return;
            }
            // lockedThreads counts callers waiting for or holding the lock, and lockCounter counts
            // all cross-thread calls.
            lockedThreads++;
            lockCounter++;
            // Only one worker at a time can be blocked in Invoke; the others wait here in arrival
            // order as the monitor allows.
            lock (lockui)
            {
                SafeSend(action, true);
                lockedThreads--;
            }
        }

        public static T SuperSafeSendReturnValue<T>(Func<T> func)
        {
            if (uiTreadId == Thread.CurrentThread.ManagedThreadId)
            {
                return func();
            }
            lock (lockui)
            {
                return SafeSendReturnValue<T>(func, true);
            }
        }

        public static void SafeSend(Action action, bool trackTime = false)
        {
            if (uiTreadId == Thread.CurrentThread.ManagedThreadId)
            {
                action();
                return;
            }
            // Invoke blocks this worker until the action has run on the UI thread.
            Application.Instance.Invoke(() =>
            {
                action();
                return;
            });
        }

        public static T SafeSendReturnValue<T>(Func<T> func, bool trackTime = false)
        {
            if (uiTreadId == Thread.CurrentThread.ManagedThreadId)
            {
                return func();
            }
            var stopWatch = new Stopwatch();
            double start = 0, end = 0;
            if (trackTime)
            {
                stopWatch.Start();
                start = stopWatch.Elapsed.TotalMilliseconds;
            }
            // The result of func is passed back through Invoke to the calling thread.
            var ret = Application.Instance.Invoke(() =>
            {
                if (trackTime)
                {
                    end = stopWatch.Elapsed.TotalMilliseconds;
                    var duration = end - start;
                    // start is moved to the moment the UI thread picks up the call, so the later
                    // reading measures only the run of func.
                    start = end;
                }
                return func(); ;
            });
            if (trackTime)
            {
                end = stopWatch.Elapsed.TotalMilliseconds;
            }
            return ret;
        }

        /// <summary>
        /// Posts to the given context with no thread check, so the callback always runs later.
        /// </summary>
        public static void SafePost(this SynchronizationContext @this, SendOrPostCallback d, object state)
        {
            @this.Post(d, state);
        }
        /// <summary>
        /// Both branches call Send on the context, which blocks until the callback returns; only
        /// the off-thread path times the call.
        /// </summary>
        public static void SafeSend(this SynchronizationContext @this, SendOrPostCallback d, object state)
        {
            if (uiTreadId == Thread.CurrentThread.ManagedThreadId)
            {
                @this.Send(d, state);
                return;
            }
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var ts = stopWatch.Elapsed.TotalMilliseconds;
            @this.Send(d, state);
            var duration = stopWatch.Elapsed.TotalMilliseconds - ts;
        }
        /// <summary>
        /// The func runs through Application.Instance.Invoke instead of the given context, and
        /// state is passed to nothing.
        /// </summary>
        public static TResult SafeSendReturnValue<TResult>(this SynchronizationContext @this, Func<TResult> func, object state)
        {
            if (uiTreadId == Thread.CurrentThread.ManagedThreadId)
            {
                return func();
            }
            double l;
			var stopWatch = new Stopwatch();
			stopWatch.Start();
			var start = stopWatch.Elapsed.TotalMilliseconds;
            var ret = Application.Instance.Invoke<TResult>(() =>
            {
                l = stopWatch.Elapsed.TotalMilliseconds;
                var d = l - start;
                start = l;
                return func();
            });
            l = stopWatch.Elapsed.TotalMilliseconds;
            return ret;
        }
    }
}
