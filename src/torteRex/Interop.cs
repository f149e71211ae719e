/*
 * Declares the COM interop surface that lets managed code drive an external messaging control and
 * its message objects, along with a few selection controls and the enums they exchange. Each
 * method carries InternalCall with Runtime code type and a DispId, so the CLR supplies every body
 * and turns each call into a COM call on the underlying object. gdAppMailClass is the creatable
 * entry point: callers queue messages with CreateMessage or CreateBinaryMessage, release them with
 * SendNow or the bSendNow flag, and receive through the MessageReceived event. gdAppMailMsgClass
 * exposes a message's read-only fields.
 */
namespace torteRex
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Without an InterfaceType attribute a ComImport interface is treated as dual, which matches
    /// the FDual type library flag. The GUID must equal the interface's IID in the control's type
    /// library, or QueryInterface fails when the runtime casts to this type.
    /// </summary>
    [ComImport, Guid("061BC574-DE54-11D5-B285-0080C7A5F099"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FHidden)]
    public interface _gdAppMailMsg : gdAppMailMsg___v0
    {
        /// <summary>
        /// Dispatch ids only need to be unique within one interface, so reusing this value on other
        /// interfaces in this namespace does not clash.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), 
        DispId(1610809358)]
        bool Create();
    }

    /// <summary>
    /// The GUID and dispatch ids here identify the control's main automation interface. Changing
    /// any of them breaks binding against the registered control.
    /// </summary>
    [ComImport, Guid("3EB63B64-CAD6-4E02-A7AB-2FE25F37ECBA"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FHidden)]
    public interface _gdAppMail : gdAppMail___v4
    {
        /// <summary>
        /// ClearOutbox and ClearInbox take no arguments and return nothing. Any failure HRESULT
        /// from the control therefore reaches managed code only as an exception.
        /// </summary>
        [DispId(1610809357), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ClearOutbox();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1610809358)]
        void ClearInbox();
        /// <summary>
        /// strMessage is passed in and out as a BSTR, so the control may rewrite it. When omitted,
        /// MsgRepliedFrom defaults to 0 and bSendNow defaults to true.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1610809359)]
        int CreateMessage([MarshalAs(UnmanagedType.Struct), In] object ToControl, [In] int MsgType, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strMessage, [In, Optional, DefaultParameterValue(0)] int MsgRepliedFrom, [In, Optional, DefaultParameterValue(true)] bool bSendNow);
        /// <summary>
        /// SendNow returns the control's int result as is; this declaration gives that number no
        /// meaning of its own.
        /// </summary>
        [DispId(1610809361), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int SendNow();
        /// <summary>
        /// bSkipDefaultProc is by-ref so the control can tell the caller whether to skip its own
        /// default handling of the window message.
        /// </summary>
        [DispId(1610809362), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int Callback([In] int wMsg, [In] int wParam, [In] int lParam, [In, Out] ref bool bSkipDefaultProc);
        /// <summary>
        /// The name goes out as a BSTR. FindControlName below is the matching lookup in the other
        /// direction, from an int id back to a BSTR name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), 
        DispId(1610809369)]
        int FindControlID([In, MarshalAs(UnmanagedType.BStr)] string strControlName);
        /// <summary>
        /// The BStr return marshalling makes the runtime convert the returned BSTR into a managed
        /// string and free the native copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1610809370)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string FindControlName([In] int nControlID);
        /// <summary>
        /// ptrMessage and nMsgLen are plain 32-bit integers that describe the payload. The optional
        /// arguments take the same defaults as in CreateMessage.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1610809380)]
        int CreateBinaryMessage([MarshalAs(UnmanagedType.Struct), In] object ToControl, [In] int MsgType, [In] int ptrMessage, [In] int nMsgLen, [In, DefaultParameterValue(0), Optional] int MsgRepliedFrom, [DefaultParameterValue(true), Optional, In] bool bSendNow);
        /// <summary>
        /// Unload has its own dispatch id, well apart from the others. Only the id decides which
        /// member is invoked, so it must stay as declared.
        /// </summary>
        [DispId(1610809400), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Unload();
    }

    /// <summary>
    /// The numeric values are part of the COM contract and must not be renumbered. A value of 0
    /// keeps the control's default.
    /// </summary>
    [Guid("FBE7FAE8-6726-11D5-B285-0080C7A5F099")]
    public enum eAmPmDisplays
    {
        /// <summary>
        /// Default12or24 = 0 leaves the choice between 12-hour and 24-hour display to the control.
        /// </summary>
        Default12or24 = 0,
        As12Hour = 1,
        As24Hour = 2
    }

    /// <summary>
    /// The GUID ties the enum to its type library entry. Across COM the values travel as plain
    /// 32-bit integers, so the numbers must not change.
    /// </summary>
    [Guid("DC660D28-662B-11D5-B285-0080C7A5F099")]
    public enum eDateDisplays
    {
        /// <summary>
        /// NoDate = 0 leaves the date out. The values 1 to 3 pick which parts of year, month and
        /// day appear.
        /// </summary>
        NoDate = 0,
        YearMonthDay = 1,
        YearMonth = 2,
        MonthDay = 3
    }

    /// <summary>
    /// A value of 0 lets the control choose the alignment. Values 1 to 9 form a three-by-three grid
    /// of vertical and horizontal placements.
    /// </summary>
    [Guid("F6A6637A-58FC-11D5-B285-0080C7A5F099")]
    public enum eScrollTipAlignment
    {
        DefaultAlignment = 0,
        /// <summary>
        /// Within each row of three, the order runs centered, left, right. For example, 5 is
        /// BelowLeft: the second row, second position.
        /// </summary>
        AboveCentered = 1,
        AboveLeft = 2,
        AboveRight = 3,
        BelowCentered = 4,
        BelowLeft = 5,
        BelowRight = 6,
        MiddleCentered = 7,
        MiddleLeft = 8,
        MiddleRight = 9
    }

    /// <summary>
    /// NoTime = 0 leaves the time out. The values 1 to 3 drop parts from the right, from
    /// hour-minute-second down to hour only.
    /// </summary>
    [Guid("DC660D29-662B-11D5-B285-0080C7A5F099")]
    public enum eTimeDisplays
    {
        NoTime = 0,
        HourMinuteSecond = 1,
        HourMinute = 2,
        HourOnly = 3
    }

    /// <summary>
    /// ClassInterface None means the runtime generates no class interface of its own. Members reach
    /// the object only through the interfaces it lists, and the GUID is the CLSID used to find the
    /// registered object.
    /// </summary>
    [ComImport, Guid("CBCAF8A1-A343-11D4-B284-0080C7A5F099"), ClassInterface(ClassInterfaceType.None)]
    public class gdAppMailMsgClass : _gdAppMailMsg, gdAppMailMsg
    {
        /// <summary>
        /// Each read-only property repeats its DispId on both the property and its getter, so
        /// early-bound and late-bound callers use the same id.
        /// </summary>
        [DispId(1745027082)]
        public virtual extern int ToControlID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027082)] get; }
        [DispId(1745027081)]
        public virtual extern int FromControlID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027081)] get; }
        /// <summary>
        /// Name properties return BSTRs, which the runtime copies into managed strings.
        /// </summary>
        [DispId(1745027080)]
        public virtual extern string ToControlName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027080)] get; }
        [DispId(1745027079)]
        public virtual extern string FromControlName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027079)] get; }
        /// <summary>
        /// Message marshals its value as a BSTR. For binary payloads, MsgPtr and MsgLength describe
        /// the data as plain 32-bit integers, matching the arguments that CreateBinaryMessage
        /// takes.
        /// </summary>
        [DispId(1745027078)]
        public virtual extern string Message { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027078)] get; }
        [DispId(1745027077)]
        public virtual extern int MsgLength { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027077)] get; }
        [DispId(1745027076)]
        public virtual extern int MsgType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027076)] get; }
        [DispId(1745027075)]
        public virtual extern int MsgNumber { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027075)] get; }
        [DispId(1745027074)]
        public virtual extern int MsgRepliedFrom { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027074)] get; }
        /// <summary>
        /// A COM DATE maps to System.DateTime. The runtime converts the OLE Automation date value
        /// for both WhenSent and WhenReceived.
        /// </summary>
        [DispId(1745027073)]
        public virtual extern System.DateTime WhenSent { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027073)] get; }
        [DispId(1745027072)]
        public virtual extern System.DateTime WhenReceived { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027072)] get; }
        [DispId(1745027087)]
        public virtual extern int MsgPtr { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027087)] get; }
        /// <summary>
        /// The extern body has the same DispId as _gdAppMailMsg.Create, so a call through the class
        /// or through the interface reaches the same COM member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), 
        DispId(1610809358)]
        public virtual extern bool Create();
    }

    /// <summary>
    /// The ComSourceInterfaces string lists event interfaces separated by NUL and ends with a
    /// double NUL. Here it names only __gdAppMail, so MessageReceived is the single event source.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("CBCAF8A3-A343-11D4-B284-0080C7A5F099"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("torteRex.__gdAppMail\0\0")]
    public class gdAppMailClass : _gdAppMail, gdAppMail, __gdAppMail_Event
    {
        /// <summary>
        /// The properties use ids that count down from one value, and AutoSendInterval and RunTime
        /// sit above that range. Each id must match the type library entry exactly.
        /// </summary>
        [DispId(1745027078)]
        public virtual extern int ControlID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027078)] get; }
        /// <summary>
        /// Active has both a getter and a setter under one DispId. COM tells them apart as a
        /// property get and a property put, not by separate ids.
        /// </summary>
        [DispId(1745027077)]
        public virtual extern bool Active { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027077)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027077)] [param: In] set; }
        [DispId(1745027076)]
        public virtual extern DateTime WhenActivated { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027076)] get; }
        /// <summary>
        /// The setter marks its value as In with BStr marshalling, so a new BSTR is built from the
        /// managed string for each assignment.
        /// </summary>
        [DispId(1745027075)]
        public virtual extern string ControlName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027075)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027075)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(1745027074)]
        public virtual extern int ChildWindow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027074)] get; }
        [DispId(1745027073)]
        public virtual extern int InboxCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027073)] get; }
        [DispId(1745027072)]
        public virtual extern int OutboxCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027072)] get; }
        /// <summary>
        /// AutoSendInterval is a plain int in both directions. This declaration fixes no unit or
        /// range; the control interprets the value.
        /// </summary>
        [DispId(1745027099)]
        public virtual extern int AutoSendInterval { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027099)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027099)] [param: In] set; }
        [DispId(1745027100)]
        public virtual extern bool RunTime { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027100)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027100)] [param: In] set; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), 
        DispId(1610809357)]
        public virtual extern void ClearOutbox();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1610809358)]
        public virtual extern void ClearInbox();
        /// <summary>
        /// This declaration must keep the same dispatch ids and parameter marshalling as
        /// _gdAppMail. The class forwards calls straight through the interface layout.
        /// </summary>
        [DispId(1610809359), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int CreateMessage([MarshalAs(UnmanagedType.Struct), In] object ToControl, [In] int MsgType, [In, MarshalAs(UnmanagedType.BStr), Out] ref string strMessage, [In, DefaultParameterValue(0), Optional] int MsgRepliedFrom, [Optional, DefaultParameterValue(true), In] bool bSendNow);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1610809361)]
        public virtual extern int SendNow();
        [DispId(1610809362), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int Callback([In] int wMsg, [In] int wParam, [In] int lParam, [Out, In] ref bool bSkipDefaultProc);
        [DispId(1610809369), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int FindControlID([MarshalAs(UnmanagedType.BStr), In] string strControlName);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(1610809370), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string FindControlName([In] int nControlID);
        [DispId(1610809380), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int CreateBinaryMessage([MarshalAs(UnmanagedType.Struct), In] object ToControl, [In] int MsgType, [In] int ptrMessage, [In] int nMsgLen, [In, DefaultParameterValue(0), Optional] int MsgRepliedFrom, [Optional, In, DefaultParameterValue(true)] bool bSendNow);
        [DispId(1610809400), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Unload();
        /// <summary>
        /// Adding or removing a handler goes through the COM connection point of the __gdAppMail
        /// source named on the class. Handlers run when the control raises MessageReceived.
        /// </summary>
        public virtual extern event __gdAppMail_MessageReceivedEventHandler MessageReceived;
    }

    /// <summary>
    /// This interface declares only UserControl_Click and has no base interface, so its dual vtable
    /// holds just that one method after the IDispatch entries.
    /// </summary>
    [ComImport, Guid("9255EBA8-2859-4E1C-8CBA-0A9AE3A07E42"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FHidden)]
    public interface _gdSelectColor
    {
        /// <summary>
        /// Calling this member asks the control to run its click handling, dispatched by the id on
        /// the line.
        /// </summary>
        [DispId(1610809358), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UserControl_Click();
    }

    /// <summary>
    /// DefaultMember marks Value as the default member for late-bound callers, even though only
    /// Font is declared here.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FHidden), Guid("C0014A92-290B-4965-BEC9-14E7709F95B6"), DefaultMember("Value")]
    public interface _gdSelectDate
    {
        /// <summary>
        /// Font is declared as explicit get_ and set_ methods rather than a property, so the setter
        /// can take its argument by ref. Callers invoke the two methods by these names.
        /// </summary>
        [DispId(1745027091), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        stdole.StdFont get_Font();
        /// <summary>
        /// The font is handed to the setter by reference as an interface pointer. The getter and
        /// setter share one dispatch id as the two halves of a single property.
        /// </summary>
        [DispId(1745027091), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Font([In, Out, MarshalAs(UnmanagedType.Interface)] ref stdole.StdFont p0);
    }

    /// <summary>
    /// Unlike _gdSelectColor, this interface extends a base interface while declaring its own
    /// UserControl_Click under a different dispatch id.
    /// </summary>
    [ComImport, Guid("5EF0C44C-B065-4C62-A8D7-26AD14FFE3F3"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FHidden), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _gdSelectIcon : gdSelectIcon___v0
    {
        /// <summary>
        /// This id differs from the one on _gdSelectColor.UserControl_Click. Each interface
        /// resolves its own ids, so the two methods must not be swapped.
        /// </summary>
        [DispId(1610809353), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UserControl_Click();
    }
}
