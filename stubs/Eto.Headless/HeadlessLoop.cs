// Part of the Eto stand-in platform: the application loop on the UI thread.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Eto.Headless
{
    public static class HeadlessLoop
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static Thread uiThread;
        static bool quitting;

        /// <summary>Raised on the UI thread whenever the queue is empty.</summary>
        public static event Action Idle;

        public static bool IsQuitting => quitting;

        /// <summary>Makes the calling thread the UI thread, with a synchronization context that posts to this loop.</summary>
        public static void SetUiThread()
        {
            uiThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LoopContext());
        }

        class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => HeadlessLoop.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => HeadlessLoop.Invoke(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }

        /// <summary>
        /// When set, work invoked from any thread runs at once on that thread (for code driven
        /// from a test, with no loop running); posted work waits for RunPending.
        /// </summary>
        public static bool Inline { get; set; }

        public static bool IsUiThread => Inline || uiThread == null || Thread.CurrentThread == uiThread;

        public static void Post(Action action) => queue.Add(action);

        public static void Invoke(Action action)
        {
            if (IsUiThread)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { action(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                // Once the application has quit, nothing runs invoked work any more.
                while (!done.Wait(50))
                    if (quitting)
                        return;
            }
            if (error != null)
                throw new System.Reflection.TargetInvocationException(error);
        }

        /// <summary>Runs queued work until <paramref name="done"/> holds or the application quits.</summary>
        public static void RunUntil(Func<bool> done)
        {
            while (!done() && !quitting)
            {
                if (queue.TryTake(out var action, 20))
                    RunSafely(action);
                else
                    RunSafely(() => Idle?.Invoke());
            }
        }

        /// <summary>Runs what is queued now, without waiting.</summary>
        public static void RunPending()
        {
            while (queue.TryTake(out var action))
                RunSafely(action);
        }

        public static void Quit() => quitting = true;

        static void RunSafely(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("[exception] " + ex);
                Headless.Script.Fail();
            }
        }
    }
}
