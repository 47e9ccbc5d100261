// Part of the stand-in device (no real counterpart in an app): the phone's main (UI) thread, a
// single-thread SynchronizationContext that async continuations return to, and the idle tracker
// that knows when the app has no queued work and no pending awaits.
using System;
using System.Collections.Concurrent;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Threading;

namespace Android.StandIn
{
    internal sealed class MainLoop : SynchronizationContext, IDisposable
    {
        private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue = new();
        private readonly Action<Exception> _crash;
        private readonly Action _afterEach;
        private readonly Thread _thread;
        private int _outstanding;

        internal MainLoop(Action<Exception> crash, Action afterEach)
        {
            _crash = crash;
            _afterEach = afterEach;
            _thread = new Thread(Run) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        /// <summary>Posted work not yet finished (counted from Post to the end of its run).</summary>
        internal int Outstanding => Volatile.Read(ref _outstanding);

        internal bool IsMainThread => Thread.CurrentThread == _thread;

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref _outstanding);
            try { _queue.Add((d, state)); }
            catch (InvalidOperationException) { } // the device was switched off: late continuations are dropped
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread) d(state);
            else Invoke(() => d(state));
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs the action on the main thread and waits for it; its exception comes back to the caller.</summary>
        internal T Invoke<T>(Func<T> func)
        {
            if (IsMainThread) return func();
            T result = default;
            Exception error = null;
            using var done = new ManualResetEventSlim();
            Post(_ =>
            {
                try { result = func(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            }, null);
            done.Wait();
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        internal void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

        private void Run()
        {
            SetSynchronizationContext(this);
            IdleTracker.AppFlow.Value = this;
            foreach (var (callback, state) in _queue.GetConsumingEnumerable())
            {
                try { callback(state); }
                catch (Exception e) { _crash(e); }
                try { _afterEach(); }
                catch (Exception e) { _crash(e); }
                Interlocked.Decrement(ref _outstanding);
            }
        }

        public void Dispose() => _queue.CompleteAdding();
    }

    /// <summary>
    /// Counts the app's pending asynchronous operations (async methods, Task.Delay, Task.Run, HTTP
    /// calls) through the runtime's task events: an operation that begins in a flow of the app
    /// (its main loop, or work started from it) is pending until it ends.
    /// </summary>
    internal sealed class IdleTracker : EventListener
    {
        /// <summary>The main loop whose app this execution flow belongs to (null outside any app).</summary>
        internal static readonly AsyncLocal<MainLoop> AppFlow = new();
        private static readonly ConcurrentDictionary<int, (MainLoop Loop, string Name)> Pending = new();
        private static IdleTracker _instance;

        internal static void Start() => LazyInitializer.EnsureInitialized(ref _instance, () => new IdleTracker());

        internal static int PendingCount(MainLoop loop) => Pending.Values.Count(p => p.Loop == loop);

        internal static string Describe(MainLoop loop) => string.Join(", ", Pending.Values.Where(p => p.Loop == loop).Select(p => p.Name).Distinct().Take(8));

        protected override void OnEventSourceCreated(EventSource source)
        {
            // Keyword 8 = AsyncCausalityOperation: TraceOperationBegin / TraceOperationEnd.
            if (source.Name == "System.Threading.Tasks.TplEventSource")
                EnableEvents(source, EventLevel.Informational, (EventKeywords)8);
        }

        protected override void OnEventWritten(EventWrittenEventArgs e)
        {
            if (e.EventName == "TraceOperationBegin" && AppFlow.Value is MainLoop loop)
                Pending[(int)e.Payload[0]] = (loop, e.Payload[1] as string);
            else if (e.EventName == "TraceOperationEnd")
                Pending.TryRemove((int)e.Payload[0], out _);
        }
    }
}
