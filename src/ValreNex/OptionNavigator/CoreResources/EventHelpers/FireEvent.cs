/*
 * Raises delegates of three handler shapes, and only when they are non-null. The plain methods
 * call the handler directly, so a handler's exception reaches the caller. The Async methods hand
 * the call to Post, which queues it on the thread pool and returns at once; their event arguments
 * are built inside the queued call, on the pool thread.
 */
using System;
using System.Threading;

namespace ValreNex.OptionNavigator.CoreResources.EventHelpers
{
    /// <summary>
    /// Raises an event when it has handlers, on the calling thread or (Async) on the thread pool.
    /// </summary>
    public static class FireEvent
    {
        public static void FireEventHandler(EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Only this overload is an extension method, so it can be called as
        /// handler.FireEventHandlerAsync(sender, e).
        /// </summary>
        public static void FireEventHandlerAsync(this EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null)
            {
                Post(() => handler(sender, e));
            }
        }

        public static void FireSingleEventArg<T>(SingleEventArgHandler<T> handler, object sender, T argument)
        {
            if (handler != null)
            {
                handler(sender, new SingleEventArg<T>(argument));
            }
        }

        public static void FireSingleEventArgAsync<T>(SingleEventArgHandler<T> handler, object sender, T argument)
        {
            if (handler != null)
            {
                Post(() => handler(sender, new SingleEventArg<T>(argument)));
            }
        }

        public static void FireDoubleEventArg<T, V>(DoubleArgEventHandler<T, V> handler, object sender, T argumentT, V argumentV)
        {
            if (handler != null)
            {
                handler(sender, new DoubleArgEvent<T, V>(argumentT, argumentV));
            }
        }

        public static void FireDoubleEventArgAsync<T, V>(DoubleArgEventHandler<T, V> handler, object sender, T argumentT, V argumentV)
        {
            if (handler != null)
            {
                Post(() => handler(sender, new DoubleArgEvent<T, V>(argumentT, argumentV)));
            }
        }

        private static void Post(Action raise)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    // Runs the whole multicast invocation list; if one handler throws, the
                    // remaining handlers are skipped and the exception is logged rather than left
                    // unhandled on a pool thread.
                    raise();
                }
                catch (Exception exp)
                {
                    Log.Error(exp);
                }
            });
        }
    }
}
