/*
 * Connects COM connection-point events from four sources (scroll bar, app mail, date selector,
 * color selector) to .NET delegates. For each source, a sink helper implements the outgoing event
 * interface and forwards each incoming call to the delegate it holds. An event provider wraps the
 * source's IConnectionPointContainer and, on each add, creates one helper for that handler,
 * Advises it and stores it in a list with its cookie. The first add looks up the connection point,
 * and removing the last helper unadvises it, releases the connection point and drops the list, so
 * a later add starts over. Every add and remove locks on the provider instance.
 */
#pragma warning disable CS1591

namespace torteRex
{
    /// <summary>
    /// COM calls these methods when the scroll bar raises an event. Because each provider add fills
    /// exactly one delegate field, a helper forwards one event kind and lets the others fall
    /// through as no-ops. ClassInterfaceType.None means COM sees only the implemented interfaces,
    /// and FHidden hides the type from type-library browsers.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class __gdScrollBar_SinkHelper : __gdScrollBar
    {
        /// <summary>
        /// Set only by add_Change and stays null in helpers created for other events. remove_Change
        /// also compares against it to find the subscription to drop.
        /// </summary>
        public __gdScrollBar_ChangeEventHandler m_ChangeDelegate;

        public __gdScrollBar_ScrollEventHandler m_ScrollDelegate;

        public __gdScrollBar_KeyDownEventHandler m_KeyDownDelegate;

        public __gdScrollBar_KeyPressEventHandler m_KeyPressDelegate;

        public __gdScrollBar_KeyUpEventHandler m_KeyUpDelegate;

        /// <summary>
        /// Cookie returned by Advise for this helper. remove_* passes it to Unadvise, so it must
        /// stay paired with the helper in the list. It stays 0 until the provider assigns it after
        /// Advise returns.
        /// </summary>
        public int m_dwCookie;

        public void Change()
        {
            // The null check turns events this helper was not registered for into no-ops. The cast
            // to object forces a plain reference comparison rather than an overloaded operator.
            if ((object)m_ChangeDelegate != null)
            {
                m_ChangeDelegate();
            }
        }

        /// <summary>
        /// Action is passed by ref, so a value the handler assigns to it is written back to the COM
        /// caller once the delegate returns.
        /// </summary>
        public void Scroll(double X, ref string Action)
        {
            if ((object)m_ScrollDelegate != null)
            {
                m_ScrollDelegate(X, ref Action);
            }
        }

        /// <summary>
        /// KeyCode and Shift pass by ref through the delegate, so any new values the handler sets
        /// flow back to the source.
        /// </summary>
        public void KeyDown(ref short KeyCode, ref short Shift)
        {
            if ((object)m_KeyDownDelegate != null)
            {
                m_KeyDownDelegate(ref KeyCode, ref Shift);
            }
        }

        /// <summary>
        /// KeyAscii is forwarded by ref, so a handler's change to the character code reaches the
        /// caller.
        /// </summary>
        public void KeyPress(ref short KeyAscii)
        {
            if ((object)m_KeyPressDelegate != null)
            {
                m_KeyPressDelegate(ref KeyAscii);
            }
        }

        /// <summary>
        /// Same ref pass-through as KeyDown, for the key-release notification.
        /// </summary>
        public void KeyUp(ref short KeyCode, ref short Shift)
        {
            if ((object)m_KeyUpDelegate != null)
            {
                m_KeyUpDelegate(ref KeyCode, ref Shift);
            }
        }

        /// <summary>
        /// Internal, so only this assembly creates helpers. A helper starts with no cookie and no
        /// delegates, and the provider fills the cookie and one delegate after Advise succeeds.
        /// </summary>
        internal __gdScrollBar_SinkHelper()
        {
            m_dwCookie = 0;
            m_ChangeDelegate = null;
            m_ScrollDelegate = null;
            m_KeyDownDelegate = null;
            m_KeyPressDelegate = null;
            m_KeyUpDelegate = null;
        }
    }

    internal sealed partial class __gdScrollBar_EventProvider : global::torteRex.__gdScrollBar_Event, global::System.IDisposable
    {
        /// <summary>
        /// Source object cast in the constructor. It is read only by Init, to find the connection
        /// point.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// One sink helper per live subscription, across all five event kinds. It is null before
        /// the first add and after the last remove, and remove_* treats null as "nothing
        /// subscribed".
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// A null value means the provider is not connected. Each add_* checks it to decide whether
        /// Init must run first.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Asks the container for the connection point of the interface named by riid, then starts
        /// an empty helper list. Only the add_* methods call it, while holding the lock, so the
        /// connection point and the list are always created together.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP = null;
            // The 16 bytes form the interface ID handed to FindConnectionPoint. They select which
            // outgoing interface of the source this provider subscribes to.
            global::System.Guid riid = new global::System.Guid(new byte[16]
            {
                26, 47, 95, 227, 67, 91, 213, 17, 178, 133,
                0, 128, 199, 165, 240, 153
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            m_ConnectionPoint = (global::System.Runtime.InteropServices.ComTypes.IConnectionPoint)ppCP;
            // A new list is created here rather than in the constructor, so its lifetime matches
            // the connection point's; both are nulled together on the last remove.
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }

        /// <summary>
        /// Subscribes handler to Change. It connects lazily, advises a new helper, records the
        /// cookie and delegate, and keeps the helper in the list for a later remove.
        /// </summary>
        public void add_Change(global::torteRex.__gdScrollBar_ChangeEventHandler handler)
        {
            // Locking on the provider instance keeps concurrent add and remove calls from racing
            // over Init, the list or the connection point.
            object @lock = this;
            bool lockTaken = false;
            try
            {
                // The lockTaken overload sets the flag only once the monitor is held, so the
                // finally block exits only a lock that was actually taken.
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                // This is true on the very first subscription and again after the last remove has
                // released everything.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                int pdwCookie = 0;
                // A new helper is made per call, so adding the same handler twice gives two
                // helpers and two cookies, and the handler then runs twice per event.
                global::torteRex.__gdScrollBar_SinkHelper obj = new global::torteRex.__gdScrollBar_SinkHelper();
                this.m_ConnectionPoint.Advise(obj, out pdwCookie);
                obj.m_dwCookie = pdwCookie;
                obj.m_ChangeDelegate = handler;
                // Keeping the helper in the list holds its cookie for Unadvise and keeps the
                // managed object reachable while the source references it.
                m_aEventSinkHelpers.Add(obj);
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Drops one Change subscription whose delegate equals handler. Delegate equality compares
        /// target and method, so a separate delegate instance wrapping the same method on the same
        /// object also matches.
        /// </summary>
        public void remove_Change(global::torteRex.__gdScrollBar_ChangeEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                // Nothing was ever added, or everything was removed. The return still passes
                // through finally, so the lock is released.
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                // Count is captured before any removal. The loop breaks right after RemoveAt, so
                // the stale bound is never used on the shrunken list.
                int count = m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    global::torteRex.__gdScrollBar_SinkHelper _gdScrollBar_SinkHelper = (global::torteRex.__gdScrollBar_SinkHelper)m_aEventSinkHelpers[i];
                    // Helpers created for other event kinds have a null Change delegate and are
                    // skipped.
                    if ((object)_gdScrollBar_SinkHelper.m_ChangeDelegate != null && _gdScrollBar_SinkHelper.m_ChangeDelegate.Equals(handler))
                    {
                        // The entry leaves the list first. Unadvise then uses the helper's cookie
                        // to tell the source to stop calling it.
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(_gdScrollBar_SinkHelper.m_dwCookie);
                        // Count is the size before removal, so a value of 1 means this was the
                        // last subscription of any kind. For example, with 3 helpers, removing one
                        // leaves 2 and the connection point stays open.
                        if (count <= 1)
                        {
                            // Releases the runtime's reference to the connection point. Nulling
                            // both fields makes the next add run Init again.
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        // Only the first match is removed per call, so a handler added twice needs
                        // two removes.
                        break;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Same sequence as add_Change, but the new helper carries the Scroll delegate. The shared
        /// list therefore mixes helpers of every event kind.
        /// </summary>
        public void add_Scroll(global::torteRex.__gdScrollBar_ScrollEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                int pdwCookie = 0;
                global::torteRex.__gdScrollBar_SinkHelper obj = new global::torteRex.__gdScrollBar_SinkHelper();
                this.m_ConnectionPoint.Advise(obj, out pdwCookie);
                obj.m_dwCookie = pdwCookie;
                obj.m_ScrollDelegate = handler;
                m_aEventSinkHelpers.Add(obj);
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Matches only on the Scroll delegate. Change or key helpers in the list are passed over.
        /// </summary>
        public void remove_Scroll(global::torteRex.__gdScrollBar_ScrollEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                int count = m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    global::torteRex.__gdScrollBar_SinkHelper _gdScrollBar_SinkHelper = (global::torteRex.__gdScrollBar_SinkHelper)m_aEventSinkHelpers[i];
                    if ((object)_gdScrollBar_SinkHelper.m_ScrollDelegate != null && _gdScrollBar_SinkHelper.m_ScrollDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(_gdScrollBar_SinkHelper.m_dwCookie);
                        // The last-subscription test counts helpers of all kinds. For example, one
                        // Change plus one Scroll gives count 2, so removing Scroll keeps the
                        // connection point alive for Change.
                        if (count <= 1)
                        {
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Advises a helper whose only non-null delegate is KeyDown, so events of the other four
        /// kinds reach it as no-ops.
        /// </summary>
        public void add_KeyDown(global::torteRex.__gdScrollBar_KeyDownEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                int pdwCookie = 0;
                global::torteRex.__gdScrollBar_SinkHelper obj = new global::torteRex.__gdScrollBar_SinkHelper();
                this.m_ConnectionPoint.Advise(obj, out pdwCookie);
                obj.m_dwCookie = pdwCookie;
                obj.m_KeyDownDelegate = handler;
                m_aEventSinkHelpers.Add(obj);
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Removes the first helper whose KeyDown delegate equals handler. The connection point is
        /// released only when that helper was the last entry.
        /// </summary>
        public void remove_KeyDown(global::torteRex.__gdScrollBar_KeyDownEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                int count = m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    global::torteRex.__gdScrollBar_SinkHelper _gdScrollBar_SinkHelper = (global::torteRex.__gdScrollBar_SinkHelper)m_aEventSinkHelpers[i];
                    if ((object)_gdScrollBar_SinkHelper.m_KeyDownDelegate != null && _gdScrollBar_SinkHelper.m_KeyDownDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(_gdScrollBar_SinkHelper.m_dwCookie);
                        if (count <= 1)
                        {
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Subscribes a KeyPress handler on its own helper and cookie, connecting first if no
        /// connection point is held.
        /// </summary>
        public void add_KeyPress(global::torteRex.__gdScrollBar_KeyPressEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                int pdwCookie = 0;
                global::torteRex.__gdScrollBar_SinkHelper obj = new global::torteRex.__gdScrollBar_SinkHelper();
                this.m_ConnectionPoint.Advise(obj, out pdwCookie);
                obj.m_dwCookie = pdwCookie;
                obj.m_KeyPressDelegate = handler;
                m_aEventSinkHelpers.Add(obj);
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Unadvises and drops one KeyPress subscription. If the list is null, the method returns
        /// without touching the connection point.
        /// </summary>
        public void remove_KeyPress(global::torteRex.__gdScrollBar_KeyPressEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                int count = m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    global::torteRex.__gdScrollBar_SinkHelper _gdScrollBar_SinkHelper = (global::torteRex.__gdScrollBar_SinkHelper)m_aEventSinkHelpers[i];
                    if ((object)_gdScrollBar_SinkHelper.m_KeyPressDelegate != null && _gdScrollBar_SinkHelper.m_KeyPressDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(_gdScrollBar_SinkHelper.m_dwCookie);
                        if (count <= 1)
                        {
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Creates and advises a KeyUp-only helper, storing the cookie from Advise before the
        /// delegate.
        /// </summary>
        public void add_KeyUp(global::torteRex.__gdScrollBar_KeyUpEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                int pdwCookie = 0;
                global::torteRex.__gdScrollBar_SinkHelper obj = new global::torteRex.__gdScrollBar_SinkHelper();
                this.m_ConnectionPoint.Advise(obj, out pdwCookie);
                obj.m_dwCookie = pdwCookie;
                obj.m_KeyUpDelegate = handler;
                m_aEventSinkHelpers.Add(obj);
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Finds the first KeyUp helper equal to handler, unadvises it and tears down the
        /// connection if no other helpers remain.
        /// </summary>
        public void remove_KeyUp(global::torteRex.__gdScrollBar_KeyUpEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                int count = m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    global::torteRex.__gdScrollBar_SinkHelper _gdScrollBar_SinkHelper = (global::torteRex.__gdScrollBar_SinkHelper)m_aEventSinkHelpers[i];
                    if ((object)_gdScrollBar_SinkHelper.m_KeyUpDelegate != null && _gdScrollBar_SinkHelper.m_KeyUpDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(_gdScrollBar_SinkHelper.m_dwCookie);
                        if (count <= 1)
                        {
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Stores the source without connecting; no COM call to the connection point happens until
        /// the first add. For a COM object the cast queries for IConnectionPointContainer and
        /// throws InvalidCastException if it is not supported.
        /// </summary>
        public __gdScrollBar_EventProvider(object pointContainer)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pointContainer;
        }

        /// <summary>
        /// Runs the provider's Finalize cleanup directly, then GC.SuppressFinalize stops the
        /// garbage collector from running it a second time.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            global::System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for the mail source's single event. COM calls MessageReceived, and the helper forwards
    /// it when its delegate was set by add_MessageReceived.
    /// </summary>
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class __gdAppMail_SinkHelper : __gdAppMail
    {
        /// <summary>
        /// Filled after Advise by add_MessageReceived, and compared against the handler by
        /// remove_MessageReceived.
        /// </summary>
        public __gdAppMail_MessageReceivedEventHandler m_MessageReceivedDelegate;

        /// <summary>
        /// Advise cookie, kept so remove can Unadvise exactly this helper.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// msg travels by ref, so a handler that changes or replaces the message hands that back to
        /// the source when it returns.
        /// </summary>
        public void MessageReceived(ref gdAppMailMsg msg)
        {
            if ((object)m_MessageReceivedDelegate != null)
            {
                m_MessageReceivedDelegate(ref msg);
            }
        }

        /// <summary>
        /// Starts unconnected, with cookie 0 and no delegate, until the provider fills both.
        /// </summary>
        internal __gdAppMail_SinkHelper()
        {
            m_dwCookie = 0;
            m_MessageReceivedDelegate = null;
        }
    }

    internal sealed partial class __gdAppMail_EventProvider : global::torteRex.__gdAppMail_Event, global::System.IDisposable
    {
        /// <summary>
        /// Mail source, cast once in the constructor and used later only to find the connection
        /// point.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds every MessageReceived helper. It is null while nothing is subscribed.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null until the first add, and reset to null when the last subscription is removed.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the mail event interface and pairs it with a new,
        /// empty helper list.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP = null;
            // Raw bytes of the interface ID requested from the container; this provider listens on
            // that outgoing interface only.
            global::System.Guid riid = new global::System.Guid(new byte[16]
            {
                7, 116, 252, 128, 116, 14, 214, 70, 152, 44,
                147, 175, 20, 151, 60, 85
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            m_ConnectionPoint = (global::System.Runtime.InteropServices.ComTypes.IConnectionPoint)ppCP;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }

        /// <summary>
        /// Under the provider lock, connects if needed, advises a new helper, then records its
        /// cookie and handler in the list.
        /// </summary>
        public void add_MessageReceived(global::torteRex.__gdAppMail_MessageReceivedEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                int pdwCookie = 0;
                global::torteRex.__gdAppMail_SinkHelper obj = new global::torteRex.__gdAppMail_SinkHelper();
                this.m_ConnectionPoint.Advise(obj, out pdwCookie);
                obj.m_dwCookie = pdwCookie;
                obj.m_MessageReceivedDelegate = handler;
                m_aEventSinkHelpers.Add(obj);
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Removes at most one helper whose delegate equals handler, and returns at once if no list
        /// exists.
        /// </summary>
        public void remove_MessageReceived(global::torteRex.__gdAppMail_MessageReceivedEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                // Count is the pre-removal size, which the teardown test below relies on.
                int count = m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    global::torteRex.__gdAppMail_SinkHelper _gdAppMail_SinkHelper = (global::torteRex.__gdAppMail_SinkHelper)m_aEventSinkHelpers[i];
                    if ((object)_gdAppMail_SinkHelper.m_MessageReceivedDelegate != null && _gdAppMail_SinkHelper.m_MessageReceivedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(_gdAppMail_SinkHelper.m_dwCookie);
                        // With count at 1 before removal, the removed helper was the only one, so
                        // the connection point is released and both fields reset. For example, two
                        // subscribers need two removes before this branch runs.
                        if (count <= 1)
                        {
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Keeps the source for lazy lookup. No connection happens until a handler is added.
        /// </summary>
        public __gdAppMail_EventProvider(object pointContainer)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pointContainer;
        }

        /// <summary>
        /// Runs Finalize and then suppresses it, so cleanup is not repeated by the garbage
        /// collector.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            global::System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for the date selector's two notifications. Each helper forwards only the one its
    /// provider filled, and the other delegate stays null.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class __gdSelectDate_SinkHelper : __gdSelectDate
    {
        /// <summary>
        /// Set only by add_Changed.
        /// </summary>
        public __gdSelectDate_ChangedEventHandler m_ChangedDelegate;

        /// <summary>
        /// Set only by add_Changing. For any one helper, at most one of these two fields is
        /// non-null.
        /// </summary>
        public __gdSelectDate_ChangingEventHandler m_ChangingDelegate;

        public int m_dwCookie;

        /// <summary>
        /// Forwards the notification when a Changed handler is attached. Otherwise the call returns
        /// with no effect.
        /// </summary>
        public void Changed()
        {
            if ((object)m_ChangedDelegate != null)
            {
                m_ChangedDelegate();
            }
        }

        /// <summary>
        /// Same null-guarded forward for Changing. Both events carry no arguments, so nothing flows
        /// back to the source.
        /// </summary>
        public void Changing()
        {
            if ((object)m_ChangingDelegate != null)
            {
                m_ChangingDelegate();
            }
        }

        /// <summary>
        /// Both delegates and the cookie start cleared, and the provider assigns them after
        /// advising.
        /// </summary>
        internal __gdSelectDate_SinkHelper()
        {
            m_dwCookie = 0;
            m_ChangedDelegate = null;
            m_ChangingDelegate = null;
        }
    }

    internal sealed partial class __gdSelectDate_EventProvider : global::torteRex.__gdSelectDate_Event, global::System.IDisposable
    {
        /// <summary>
        /// Date source, cast in the constructor and used only by Init.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Mixed list of Changed and Changing helpers, null when none are subscribed.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// A null value tells the add methods that Init must run before Advise.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Finds the date interface's connection point and creates the helper list alongside it.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP = null;
            // Interface ID bytes naming which outgoing interface of the date source this provider
            // attaches to.
            global::System.Guid riid = new global::System.Guid(new byte[16]
            {
                66, 246, 69, 158, 33, 66, 12, 68, 134, 132,
                141, 179, 188, 123, 224, 169
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            m_ConnectionPoint = (global::System.Runtime.InteropServices.ComTypes.IConnectionPoint)ppCP;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }

        /// <summary>
        /// Connects lazily and advises a fresh helper carrying only the Changed delegate.
        /// </summary>
        public void add_Changed(global::torteRex.__gdSelectDate_ChangedEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                int pdwCookie = 0;
                global::torteRex.__gdSelectDate_SinkHelper obj = new global::torteRex.__gdSelectDate_SinkHelper();
                this.m_ConnectionPoint.Advise(obj, out pdwCookie);
                obj.m_dwCookie = pdwCookie;
                obj.m_ChangedDelegate = handler;
                m_aEventSinkHelpers.Add(obj);
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Scans for the first helper whose Changed delegate equals handler; Changing helpers are
        /// skipped by the null test.
        /// </summary>
        public void remove_Changed(global::torteRex.__gdSelectDate_ChangedEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                int count = m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    global::torteRex.__gdSelectDate_SinkHelper _gdSelectDate_SinkHelper = (global::torteRex.__gdSelectDate_SinkHelper)m_aEventSinkHelpers[i];
                    if ((object)_gdSelectDate_SinkHelper.m_ChangedDelegate != null && _gdSelectDate_SinkHelper.m_ChangedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(_gdSelectDate_SinkHelper.m_dwCookie);
                        if (count <= 1)
                        {
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Same flow as add_Changed, but fills the Changing delegate.
        /// </summary>
        public void add_Changing(global::torteRex.__gdSelectDate_ChangingEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                int pdwCookie = 0;
                global::torteRex.__gdSelectDate_SinkHelper obj = new global::torteRex.__gdSelectDate_SinkHelper();
                this.m_ConnectionPoint.Advise(obj, out pdwCookie);
                obj.m_dwCookie = pdwCookie;
                obj.m_ChangingDelegate = handler;
                m_aEventSinkHelpers.Add(obj);
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Removes one Changing subscription, with the same lock, null-list early return and
        /// first-match break.
        /// </summary>
        public void remove_Changing(global::torteRex.__gdSelectDate_ChangingEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                int count = m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    global::torteRex.__gdSelectDate_SinkHelper _gdSelectDate_SinkHelper = (global::torteRex.__gdSelectDate_SinkHelper)m_aEventSinkHelpers[i];
                    if ((object)_gdSelectDate_SinkHelper.m_ChangingDelegate != null && _gdSelectDate_SinkHelper.m_ChangingDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(_gdSelectDate_SinkHelper.m_dwCookie);
                        // Teardown looks at the total helper count, so a remaining Changed
                        // subscription keeps the connection point open after the last Changing one
                        // is removed.
                        if (count <= 1)
                        {
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Stores the source for later lookup. Adding a handler is what first touches the
        /// connection point.
        /// </summary>
        public __gdSelectDate_EventProvider(object pointContainer)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pointContainer;
        }

        /// <summary>
        /// Runs the Finalize cleanup now and suppresses the finalizer so it does not run again.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            global::System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for the color selector's three argument-free notifications. A helper invokes only the
    /// delegate its provider set and ignores the rest.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class __gdSelectColor_SinkHelper : __gdSelectColor
    {
        /// <summary>
        /// Set only by add_Changed of the color provider.
        /// </summary>
        public __gdSelectColor_ChangedEventHandler m_ChangedDelegate;

        /// <summary>
        /// Set only by add_DropDown.
        /// </summary>
        public __gdSelectColor_DropDownEventHandler m_DropDownDelegate;

        /// <summary>
        /// Set only by add_ColorClicked. Each helper has exactly one of these three set once its
        /// add finishes.
        /// </summary>
        public __gdSelectColor_ColorClickedEventHandler m_ColorClickedDelegate;

        public int m_dwCookie;

        /// <summary>
        /// Null-guarded forward, so calls reaching a DropDown or ColorClicked helper do nothing
        /// here.
        /// </summary>
        public void Changed()
        {
            if ((object)m_ChangedDelegate != null)
            {
                m_ChangedDelegate();
            }
        }

        /// <summary>
        /// Forwards DropDown when this helper was created for it.
        /// </summary>
        public void DropDown()
        {
            if ((object)m_DropDownDelegate != null)
            {
                m_DropDownDelegate();
            }
        }

        /// <summary>
        /// Forwards ColorClicked, and is a no-op for helpers of the other two kinds.
        /// </summary>
        public void ColorClicked()
        {
            if ((object)m_ColorClickedDelegate != null)
            {
                m_ColorClickedDelegate();
            }
        }

        /// <summary>
        /// Starts with cookie 0 and all three delegates cleared.
        /// </summary>
        internal __gdSelectColor_SinkHelper()
        {
            m_dwCookie = 0;
            m_ChangedDelegate = null;
            m_DropDownDelegate = null;
            m_ColorClickedDelegate = null;
        }
    }

    internal sealed partial class __gdSelectColor_EventProvider : global::torteRex.__gdSelectColor_Event, global::System.IDisposable
    {
        /// <summary>
        /// Color source, converted in the constructor and queried only in Init.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds helpers for all three color events. A null value means no subscriptions remain.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// A null value means disconnected, which triggers Init on the next add.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the color event connection point and starts a new helper list with it.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP = null;
            // Bytes of the interface ID passed to FindConnectionPoint for the color source.
            global::System.Guid riid = new global::System.Guid(new byte[16]
            {
                59, 2, 111, 160, 19, 225, 236, 75, 139, 104,
                157, 183, 159, 139, 9, 163
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            m_ConnectionPoint = (global::System.Runtime.InteropServices.ComTypes.IConnectionPoint)ppCP;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }

        /// <summary>
        /// Advises a new helper for a Changed handler, initializing the connection first if
        /// required.
        /// </summary>
        public void add_Changed(global::torteRex.__gdSelectColor_ChangedEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                int pdwCookie = 0;
                global::torteRex.__gdSelectColor_SinkHelper obj = new global::torteRex.__gdSelectColor_SinkHelper();
                this.m_ConnectionPoint.Advise(obj, out pdwCookie);
                obj.m_dwCookie = pdwCookie;
                obj.m_ChangedDelegate = handler;
                m_aEventSinkHelpers.Add(obj);
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Finds and unadvises the first Changed helper equal to handler. Teardown happens only if
        /// it was the last helper in the list.
        /// </summary>
        public void remove_Changed(global::torteRex.__gdSelectColor_ChangedEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                int count = m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    global::torteRex.__gdSelectColor_SinkHelper _gdSelectColor_SinkHelper = (global::torteRex.__gdSelectColor_SinkHelper)m_aEventSinkHelpers[i];
                    if ((object)_gdSelectColor_SinkHelper.m_ChangedDelegate != null && _gdSelectColor_SinkHelper.m_ChangedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(_gdSelectColor_SinkHelper.m_dwCookie);
                        if (count <= 1)
                        {
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Subscribes a DropDown handler through its own helper and cookie.
        /// </summary>
        public void add_DropDown(global::torteRex.__gdSelectColor_DropDownEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                int pdwCookie = 0;
                global::torteRex.__gdSelectColor_SinkHelper obj = new global::torteRex.__gdSelectColor_SinkHelper();
                this.m_ConnectionPoint.Advise(obj, out pdwCookie);
                obj.m_dwCookie = pdwCookie;
                obj.m_DropDownDelegate = handler;
                m_aEventSinkHelpers.Add(obj);
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Removes one matching DropDown subscription, or returns if nothing is subscribed.
        /// </summary>
        public void remove_DropDown(global::torteRex.__gdSelectColor_DropDownEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                int count = m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    global::torteRex.__gdSelectColor_SinkHelper _gdSelectColor_SinkHelper = (global::torteRex.__gdSelectColor_SinkHelper)m_aEventSinkHelpers[i];
                    if ((object)_gdSelectColor_SinkHelper.m_DropDownDelegate != null && _gdSelectColor_SinkHelper.m_DropDownDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(_gdSelectColor_SinkHelper.m_dwCookie);
                        if (count <= 1)
                        {
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Subscribes a ColorClicked handler, storing the helper so its cookie is available for
        /// removal.
        /// </summary>
        public void add_ColorClicked(global::torteRex.__gdSelectColor_ColorClickedEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                int pdwCookie = 0;
                global::torteRex.__gdSelectColor_SinkHelper obj = new global::torteRex.__gdSelectColor_SinkHelper();
                this.m_ConnectionPoint.Advise(obj, out pdwCookie);
                obj.m_dwCookie = pdwCookie;
                obj.m_ColorClickedDelegate = handler;
                m_aEventSinkHelpers.Add(obj);
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Removes the first ColorClicked helper whose delegate equals handler.
        /// </summary>
        public void remove_ColorClicked(global::torteRex.__gdSelectColor_ColorClickedEventHandler handler)
        {
            object @lock = this;
            bool lockTaken = false;
            try
            {
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                int count = m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    global::torteRex.__gdSelectColor_SinkHelper _gdSelectColor_SinkHelper = (global::torteRex.__gdSelectColor_SinkHelper)m_aEventSinkHelpers[i];
                    if ((object)_gdSelectColor_SinkHelper.m_ColorClickedDelegate != null && _gdSelectColor_SinkHelper.m_ColorClickedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(_gdSelectColor_SinkHelper.m_dwCookie);
                        // For example, with one Changed, one DropDown and one ColorClicked helper,
                        // count is 3 here, so removing ColorClicked leaves the connection open for
                        // the other two.
                        if (count <= 1)
                        {
                            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Casts and stores the color source. The connection point is not requested until a handler
        /// is added.
        /// </summary>
        public __gdSelectColor_EventProvider(object pointContainer)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pointContainer;
        }

        /// <summary>
        /// Finalize runs immediately, and SuppressFinalize keeps the garbage collector from calling
        /// it again later.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            global::System.GC.SuppressFinalize(this);
        }
    }
}
#pragma warning restore CS1591
