// Stand-in for the Android main (UI) looper: one thread that runs every queued action in order,
// with a SynchronizationContext so that awaits in UI code come back to it. Device.BeginInvokeOnMainThread
// and Device.StartTimer post here. Run/RunAsync let a host or a test run code on it and wait.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace HeadlessAndroid
{
    public static class UiThread
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static readonly object gate = new object();
        static readonly List<Exception> errors = new List<Exception>();
        static Thread thread;
        static int busy; // actions queued or running

        /// <summary>Raised (on the UI thread) for an exception that escaped a queued action.</summary>
        public static event Action<Exception> UnhandledException;

        public static Thread Thread { get { Start(); return thread; } }

        public static bool IsCurrent => thread != null && Thread.CurrentThread == thread;

        /// <summary>Exceptions that escaped queued actions so far.</summary>
        public static IReadOnlyList<Exception> Errors { get { lock (errors) return errors.ToArray(); } }

        public static void ClearErrors() { lock (errors) errors.Clear(); }

        internal static void Start()
        {
            lock (gate)
            {
                if (thread != null)
                    return;
                thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                thread.Start();
            }
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext());
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception e) { Report(e); }
                finally { Interlocked.Decrement(ref busy); }
            }
        }

        static void Report(Exception e)
        {
            lock (errors) errors.Add(e);
            var handler = UnhandledException;
            if (handler == null)
                Console.Error.WriteLine("[main] unhandled: " + e);
            else
                try { handler(e); } catch (Exception inner) { Console.Error.WriteLine("[main] unhandled: " + inner); }
        }

        /// <summary>Queues an action to the UI thread (never runs it inline).</summary>
        public static void Post(Action action)
        {
            Start();
            Interlocked.Increment(ref busy);
            queue.Add(action);
        }

        /// <summary>Runs the action on the UI thread and waits for it; an exception is rethrown here.</summary>
        public static void Run(Action action, int timeoutMs = 60000) => Run<object>(() => { action(); return null; }, timeoutMs);

        public static T Run<T>(Func<T> func, int timeoutMs = 60000)
        {
            if (IsCurrent)
                return func();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception e) { done.SetException(e); }
            });
            return Wait(done.Task, timeoutMs);
        }

        /// <summary>Starts the async function on the UI thread and waits until its task ends.</summary>
        public static void RunAsync(Func<Task> func, int timeoutMs = 60000) => RunAsync<object>(async () => { await func(); return null; }, timeoutMs);

        public static T RunAsync<T>(Func<Task<T>> func, int timeoutMs = 60000)
        {
            if (IsCurrent)
                throw new InvalidOperationException("RunAsync would block the UI thread");
            var task = Run(func, timeoutMs);
            return Wait(task, timeoutMs);
        }

        static T Wait<T>(Task<T> task, int timeoutMs)
        {
            bool finished;
            try { finished = task.Wait(timeoutMs); }
            catch (AggregateException) { finished = true; }
            if (!finished)
                throw new TimeoutException("the UI thread did not finish in " + timeoutMs + " ms");
            return task.GetAwaiter().GetResult();
        }

        /// <summary>Waits until the UI thread has nothing queued or running (what a queued action
        /// queues in turn included), or the timeout passes. Timers between two ticks do not count.</summary>
        public static void WaitIdle(int timeoutMs = 10000)
        {
            if (IsCurrent)
                return;
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (Volatile.Read(ref busy) > 0 && DateTime.UtcNow < end)
                Thread.Sleep(2);
        }

        sealed class UiSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => UiThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
