/*
 * Declares COM dispatch interfaces for events raised by several controls, plus the delegate types
 * that carry those events to managed handlers. For __gdSelectIcon it also connects managed
 * handlers to a COM object's connection point. Each handler added through
 * __gdSelectIcon_EventProvider gets its own __gdSelectIcon_SinkHelper. The provider advises that
 * helper on the connection point it finds through the wrapped object's IConnectionPointContainer,
 * and the helper forwards the source's Changed, DropDown or Click calls to the stored delegate.
 * The provider keeps the helpers and their cookies in a list so remove or Dispose can unadvise
 * them, and it locks on itself around every add, remove and Dispose.
 */
namespace torteRex
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// ComVisible(false) keeps the delegate out of COM. msg is passed by reference in both
    /// directions, so if a handler assigns a different gdAppMailMsg, that interface is marshaled
    /// back to the caller.
    /// </summary>
    [ComVisible(false)]
    public delegate void __gdAppMail_MessageReceivedEventHandler([In, Out, MarshalAs(UnmanagedType.Interface)] ref gdAppMailMsg msg);

    /// <summary>
    /// A dispatch-only interface: COM reaches its methods through IDispatch using each method's
    /// DispId, so the DispId, not the declaration order, ties an incoming call to a method.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FHidden), Guid("80FC7407-0E74-46D6-982C-93AF14973C55")]
    public interface __gdAppMail
    {
        /// <summary>
        /// The method has no managed body; the runtime turns the call into a COM call, and
        /// PreserveSig keeps the signature exactly as declared.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void MessageReceived([In, Out, MarshalAs(UnmanagedType.Interface)] ref gdAppMailMsg msg);
    }

    [ComVisible(false)]
    public delegate void __gdScrollBar_ChangeEventHandler();

    /// <summary>
    /// KeyCode and Shift go in and come back out, so a handler may change them and the caller sees
    /// the new values; a handler that sets KeyCode to 0 returns 0.
    /// </summary>
    [ComVisible(false)]
    public delegate void __gdScrollBar_KeyDownEventHandler([In, Out] ref short KeyCode, [In, Out] ref short Shift);

    [ComVisible(false)]
    public delegate void __gdScrollBar_KeyPressEventHandler([In, Out] ref short KeyAscii);

    [ComVisible(false)]
    public delegate void __gdScrollBar_KeyUpEventHandler([In, Out] ref short KeyCode, [In, Out] ref short Shift);

    /// <summary>
    /// ScrollValue is input only, while ScrollTipText is a BSTR passed in and out, so a string the
    /// handler assigns replaces the caller's text.
    /// </summary>
    [ComVisible(false)]
    public delegate void __gdScrollBar_ScrollEventHandler([In] double ScrollValue, [Out, In, MarshalAs(UnmanagedType.BStr)] ref string ScrollTipText);

    /// <summary>
    /// Follows the same dispatch pattern as __gdAppMail, with five methods at DispIds 1 to 5; any
    /// sink has to keep these DispIds for calls to land on the right method.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FHidden), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("E35F2F1A-5B43-11D5-B285-0080C7A5F099")]
    public interface __gdScrollBar
    {
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Change();
        /// <summary>
        /// A call arriving with DispId 2 reaches Scroll even though Scroll is declared second only
        /// by position.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Scroll([In] double ScrollValue, [MarshalAs(UnmanagedType.BStr), In, Out] ref string ScrollTipText);
        [DispId(3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void KeyDown([In, Out] ref short KeyCode, [In, Out] ref short Shift);
        [DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void KeyPress([In, Out] ref short KeyAscii);
        [DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void KeyUp([In, Out] ref short KeyCode, [In, Out] ref short Shift);
    }

    /// <summary>
    /// Each of these three parameterless delegates matches one method of __gdSelectColor.
    /// </summary>
    [ComVisible(false)]
    public delegate void __gdSelectColor_ChangedEventHandler();

    [ComVisible(false)]
    public delegate void __gdSelectColor_ColorClickedEventHandler();

    [ComVisible(false)]
    public delegate void __gdSelectColor_DropDownEventHandler();

    [ComImport, Guid("A06F023B-E113-4BEC-8B68-9DB79F8B09A3"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FHidden), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface __gdSelectColor
    {
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Changed();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void DropDown();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void ColorClicked();
    }

    /// <summary>
    /// These two delegates match Changed and Changing on __gdSelectDate.
    /// </summary>
    [ComVisible(false)]
    public delegate void __gdSelectDate_ChangedEventHandler();

    [ComVisible(false)]
    public delegate void __gdSelectDate_ChangingEventHandler();

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("9E45F642-4221-440C-8684-8DB3BC7BE0A9"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FHidden)]
    public interface __gdSelectDate
    {
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Changed();
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Changing();
    }

    [ComVisible(false)]
    public delegate void __gdSelectIcon_ChangedEventHandler();

    [ComVisible(false)]
    public delegate void __gdSelectIcon_ClickEventHandler();

    [ComVisible(false)]
    public delegate void __gdSelectIcon_DropDownEventHandler();

    /// <summary>
    /// The interface that __gdSelectIcon_SinkHelper implements; DispIds 1, 2 and 3 map to Changed,
    /// DropDown and Click, the same-named public methods on the helper.
    /// </summary>
    [ComImport, Guid("A3930666-191B-4D1A-8D6F-2B2D78E47BA2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FHidden)]
    public interface __gdSelectIcon
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void Changed();
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void DropDown();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void Click();
    }

    /// <summary>
    /// ClassInterface(None) means COM sees only the implemented __gdSelectIcon interface, with no
    /// automatic class interface. The provider makes one helper per added handler and fills only
    /// the delegate for that event, so the helper's other two methods do nothing.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class __gdSelectIcon_SinkHelper : __gdSelectIcon
    {
        public __gdSelectIcon_ChangedEventHandler m_ChangedDelegate;
        public __gdSelectIcon_DropDownEventHandler m_DropDownDelegate;
        public __gdSelectIcon_ClickEventHandler m_ClickDelegate;
        /// <summary>
        /// Holds the cookie returned by IConnectionPoint.Advise, and stays 0 until then; the
        /// provider hands it back to Unadvise, so it must not change while the helper is advised.
        /// </summary>
        public int m_dwCookie;

        internal __gdSelectIcon_SinkHelper()
        {
            m_dwCookie = 0;
            m_ChangedDelegate = null;
            m_DropDownDelegate = null;
            m_ClickDelegate = null;
        }

        /// <summary>
        /// A source that fires Changed on every advised sink also reaches helpers made for Click or
        /// DropDown; this null check turns those calls into no-ops, so each handler runs once per
        /// event.
        /// </summary>
        public void Changed()
        {
            if (m_ChangedDelegate != null)
            {
                m_ChangedDelegate();
            }
        }

        public void DropDown()
        {
            if (m_DropDownDelegate != null)
            {
                m_DropDownDelegate();
            }
        }

        public void Click()
        {
            if (m_ClickDelegate != null)
            {
                m_ClickDelegate();
            }
        }
    }

    /// <summary>
    /// Provides the events of __gdSelectIcon_Event over a COM object wrapper. The connection point
    /// is found lazily on the first add, not in the constructor. It is released when the last
    /// helper is removed or on Dispose.
    /// </summary>
    internal sealed class __gdSelectIcon_EventProvider : __gdSelectIcon_Event, IDisposable
    {
        /// <summary>
        /// Holds the advised helpers in the order they were added. It is null before the first add
        /// and after the last removal or Dispose, and the remove methods treat null as nothing to
        /// remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Set once by the constructor and kept for the provider's lifetime, so an add after
        /// Dispose or after the last removal can call Init again and get a fresh connection point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Every call advises a new helper, so adding the same handler twice gives two helpers, two
        /// cookies and two calls per Changed event.
        /// </summary>
        public void add_Changed(__gdSelectIcon_ChangedEventHandler handler)
        {
            lock (this)
            {
                // The first add after construction, after Dispose or after the last removal finds
                // the connection point and creates the helper list.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __gdSelectIcon_SinkHelper helper = new __gdSelectIcon_SinkHelper();
                int num = 0;
                // Advise runs before the delegate is stored and before the helper is listed; if
                // Advise throws, the helper never enters the list, so nothing is left to unadvise.
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                // Combining the null field with handler yields handler itself, so the field holds
                // just this one handler and remove_Changed can match it with Equals.
                helper.m_ChangedDelegate = (__gdSelectIcon_ChangedEventHandler) Delegate.Combine(helper.m_ChangedDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Works like add_Changed but fills only m_ClickDelegate on the new helper.
        /// </summary>
        public void add_Click(__gdSelectIcon_ClickEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __gdSelectIcon_SinkHelper helper = new __gdSelectIcon_SinkHelper();
                int num = 0;
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                helper.m_ClickDelegate = (__gdSelectIcon_ClickEventHandler) Delegate.Combine(helper.m_ClickDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Works like add_Changed but fills only m_DropDownDelegate on the new helper.
        /// </summary>
        public void add_DropDown(__gdSelectIcon_DropDownEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __gdSelectIcon_SinkHelper helper = new __gdSelectIcon_SinkHelper();
                int num = 0;
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                helper.m_DropDownDelegate = (__gdSelectIcon_DropDownEventHandler) Delegate.Combine(helper.m_DropDownDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException unless the object implements
        /// IConnectionPointContainer; no COM call is made until the first handler is added.
        /// </summary>
        public __gdSelectIcon_EventProvider(object RCWObj)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) RCWObj;
        }

        /// <summary>
        /// Unadvises every helper that is still advised, releases the connection point and
        /// suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                // A provider that never had a handler, or whose last handler was removed, has a
                // null connection point and goes straight to SuppressFinalize.
                if (this.m_ConnectionPoint != null)
                {
                    // Helpers taken out by a remove method are no longer listed, so each cookie is
                    // unadvised at most once.
                    foreach (__gdSelectIcon_SinkHelper helper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    // Drops the runtime wrapper's reference to the connection point; nulling both
                    // fields lets a later add start over through Init.
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            GC.SuppressFinalize(this);
        }

        private void Init()
        {
            IConnectionPoint point;
            // FindConnectionPoint selects the connection point by this interface ID, and Advise
            // then needs each helper to support that interface.
            Guid riid = new Guid(new byte[] { 
                0x66, 6, 0x93, 0xa3, 0x1b, 0x19, 0x1a, 0x4d, 0x8d, 0x6f, 0x2b, 0x2d, 120, 0xe4, 0x7b, 0xa2
             });
            // If the container has no connection point for the ID, the failing HRESULT surfaces as
            // an exception and m_ConnectionPoint stays null.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out point);
            this.m_ConnectionPoint = (IConnectionPoint) point;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Removes only the first helper whose Changed delegate equals handler, then stops, so a
        /// handler added twice needs two removals; a handler that isn't found is ignored.
        /// </summary>
        public void remove_Changed(__gdSelectIcon_ChangedEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    // count is read before RemoveAt, so count <= 1 after a match means the list
                    // has just become empty. With one helper, count is 1, and the match empties
                    // the list and releases the connection point.
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            __gdSelectIcon_SinkHelper helper = (__gdSelectIcon_SinkHelper) this.m_aEventSinkHelpers[index];
                            if ((helper.m_ChangedDelegate != null) && helper.m_ChangedDelegate.Equals(handler))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                // The cookie stored by add_Changed tells the connection point
                                // which sink to disconnect.
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            // Walks indices 0 to count - 1 and returns once none has matched; with
                            // count 3 and no match, index reaches 3 and the method returns.
                            if (++index >= count)
                            {
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like remove_Changed but compares m_ClickDelegate.
        /// </summary>
        public void remove_Click(__gdSelectIcon_ClickEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            __gdSelectIcon_SinkHelper helper = (__gdSelectIcon_SinkHelper) this.m_aEventSinkHelpers[index];
                            if ((helper.m_ClickDelegate != null) && helper.m_ClickDelegate.Equals(handler))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            if (++index >= count)
                            {
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like remove_Changed but compares m_DropDownDelegate.
        /// </summary>
        public void remove_DropDown(__gdSelectIcon_DropDownEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            __gdSelectIcon_SinkHelper helper = (__gdSelectIcon_SinkHelper) this.m_aEventSinkHelpers[index];
                            if ((helper.m_DropDownDelegate != null) && helper.m_DropDownDelegate.Equals(handler))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            if (++index >= count)
                            {
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These explicit implementations route the interface's event accessors to the public add_
        /// and remove_ methods, so += and -= through __gdSelectIcon_Event take the same locked
        /// path.
        /// </summary>
        event __gdSelectIcon_ChangedEventHandler __gdSelectIcon_Event.Changed
        {
            add { this.add_Changed(value); }
            remove { this.remove_Changed(value); }
        }

        event __gdSelectIcon_DropDownEventHandler __gdSelectIcon_Event.DropDown
        {
            add { this.add_DropDown(value); }
            remove { this.remove_DropDown(value); }
        }

        event __gdSelectIcon_ClickEventHandler __gdSelectIcon_Event.Click
        {
            add { this.add_Click(value); }
            remove { this.remove_Click(value); }
        }
    }
}
