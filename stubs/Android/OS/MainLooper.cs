// Replacement for the Android host (no Android SDK here): the main thread's message queue (android.os.Looper.getMainLooper()).
// Work posted to the main thread waits here until the host or a test drains the queue; the thread
// that drains it is the main thread, and code run from it posts its await continuations back
// here. Delayed work follows a clock of its own: RunFor moves it on without sleeping, RunUntil
// lets it follow real time while it waits, at most for the time it is given.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public static class MainLooper
    {
        private const int MaxItemsPerDrain = 100000;

        private static readonly object s_lock = new object();
        private static readonly List<Item> s_queue = new List<Item>();
        private static readonly ManualResetEventSlim s_posted = new ManualResetEventSlim(false);
        private static SynchronizationContext s_context = new LooperSynchronizationContext();
        private static long s_nowMs;
        private static long s_sequence;
        private static int s_threadId;

        // The main thread's clock: time since the process started, as its delayed work sees it.
        public static TimeSpan Now => TimeSpan.FromMilliseconds(Interlocked.Read(ref s_nowMs));

        public static bool IsMainThread => s_threadId == System.Environment.CurrentManagedThreadId;

        public static object Post(Action action)
        {
            return PostDelayed(action, TimeSpan.Zero);
        }

        public static object PostDelayed(Action action, TimeSpan delay)
        {
            var item = new Item(action);
            lock (s_lock)
            {
                item.Due = s_nowMs + (long)Math.Max(0, delay.TotalMilliseconds);
                item.Sequence = ++s_sequence;
                s_queue.Add(item);
            }
            s_posted.Set();
            return item;
        }

        public static void RemoveCallbacks(object token)
        {
            lock (s_lock)
            {
                s_queue.Remove(token as Item);
            }
        }

        // Runs everything that is due, including what that work posts, and returns the count.
        public static int RunPending()
        {
            s_threadId = System.Environment.CurrentManagedThreadId;
            int count = 0;
            while (TakeDue(out var item))
            {
                if (++count > MaxItemsPerDrain)
                {
                    throw new InvalidOperationException("The main thread does not become idle.");
                }
                Run(item);
            }
            return count;
        }

        // Moves the clock on by the span, running delayed work at the time it is due.
        public static void RunFor(TimeSpan span)
        {
            long end = Interlocked.Read(ref s_nowMs) + (long)span.TotalMilliseconds;
            RunPending();
            while (NextDue(out long due) && due <= end)
            {
                Interlocked.Exchange(ref s_nowMs, due);
                RunPending();
            }
            Interlocked.Exchange(ref s_nowMs, end);
            RunPending();
        }

        // Drains the queue until the condition holds, waiting for work from other threads at most
        // for the timeout; the clock follows real time meanwhile. Answers whether the condition held.
        public static bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            var watch = Stopwatch.StartNew();
            long start = Interlocked.Read(ref s_nowMs);
            while (true)
            {
                s_posted.Reset();
                Interlocked.Exchange(ref s_nowMs, start + watch.ElapsedMilliseconds);
                RunPending();
                if (condition())
                {
                    return true;
                }
                var left = timeout - watch.Elapsed;
                if (left <= TimeSpan.Zero)
                {
                    return false;
                }
                s_posted.Wait(left < TimeSpan.FromMilliseconds(20) ? left : TimeSpan.FromMilliseconds(20));
            }
        }

        internal static void Reset()
        {
            lock (s_lock)
            {
                s_queue.Clear();
                s_nowMs = 0;
            }
            // The awaits of the process that ended never come back.
            s_context = new LooperSynchronizationContext();
        }

        // The first thread that starts Forms is the main thread until another one drains the queue.
        internal static void BindIfUnbound()
        {
            if (s_threadId == 0)
            {
                s_threadId = System.Environment.CurrentManagedThreadId;
            }
        }

        private static bool TakeDue(out Item item)
        {
            lock (s_lock)
            {
                item = null;
                foreach (var candidate in s_queue)
                {
                    if (candidate.Due <= s_nowMs && (item == null || candidate.Due < item.Due
                        || (candidate.Due == item.Due && candidate.Sequence < item.Sequence)))
                    {
                        item = candidate;
                    }
                }
                if (item != null)
                {
                    s_queue.Remove(item);
                }
                return item != null;
            }
        }

        private static bool NextDue(out long due)
        {
            lock (s_lock)
            {
                due = long.MaxValue;
                foreach (var item in s_queue)
                {
                    due = Math.Min(due, item.Due);
                }
                return s_queue.Count > 0;
            }
        }

        private static void Run(Item item)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(s_context);
            try
            {
                item.Action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private sealed class Item
        {
            public Item(Action action)
            {
                Action = action;
            }

            public Action Action { get; }

            public long Due { get; set; }

            public long Sequence { get; set; }
        }

        // Await continuations of main-thread code come back to the queue.
        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                if (this == s_context)
                {
                    MainLooper.Post(() => d(state));
                }
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim(false))
                {
                    MainLooper.Post(() =>
                    {
                        try
                        {
                            d(state);
                        }
                        finally
                        {
                            done.Set();
                        }
                    });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
