// Stand-in for Mono.Android's Android.OS: the main thread's message loop that the app's UI work
// runs on, and the Bundle an activity is created with.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public class Bundle
    {
    }

    /// <summary>
    /// Messages waiting for a looper's thread, run in the order they were posted.
    /// </summary>
    public sealed class MessageQueue
    {
        readonly BlockingCollection<Action> messages = new BlockingCollection<Action>();
        int running;

        /// <summary>
        /// True when nothing waits and nothing runs.
        /// </summary>
        public bool IsIdle => messages.Count == 0 && Volatile.Read(ref running) == 0;

        internal void Enqueue(Action message) => messages.Add(message);

        internal Action Take()
        {
            var message = messages.Take();
            Volatile.Write(ref running, 1);
            return message;
        }

        internal void Done() => Volatile.Write(ref running, 0);
    }

    public sealed class Looper
    {
        [ThreadStatic]
        static Looper current;

        public static Looper MainLooper { get; private set; }

        public MessageQueue Queue { get; } = new MessageQueue();

        public static Looper MyLooper() => current;

        /// <summary>
        /// Starts the main thread: it takes the posted messages one by one, with a
        /// SynchronizationContext that brings awaits back to it. An exception that escapes a
        /// message goes to onUncaught, as it would end the app on a phone.
        /// </summary>
        internal static void StartMainLooper(Action<Exception> onUncaught)
        {
            var looper = new Looper();
            var thread = new Thread(() =>
            {
                current = looper;
                SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(looper));
                while (true)
                {
                    var message = looper.Queue.Take();
                    try
                    {
                        message();
                    }
                    catch (Exception e)
                    {
                        onUncaught(e);
                    }
                    finally
                    {
                        looper.Queue.Done();
                    }
                }
            }) { IsBackground = true, Name = "main" };
            MainLooper = looper;
            thread.Start();
        }
    }

    public class Handler
    {
        readonly Looper looper;

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        public bool Post(Action action)
        {
            looper.Queue.Enqueue(action);
            return true;
        }
    }

    sealed class LooperSynchronizationContext : SynchronizationContext
    {
        readonly Looper looper;

        public LooperSynchronizationContext(Looper looper)
        {
            this.looper = looper;
        }

        public override void Post(SendOrPostCallback d, object state) => looper.Queue.Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Looper.MyLooper() == looper)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                looper.Queue.Enqueue(() =>
                {
                    try { d(state); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
