/*
 * Declares managed views of COM objects: a color-selector interface, a date-selector control class
 * and two date-selector interfaces. The runtime resolves all of them, not managed code. Every
 * member is an extern or an interface slot marked InternalCall with the Runtime code type. A call
 * therefore goes through a runtime callable wrapper to the COM object, either by vtable slot or,
 * when late bound, through IDispatch using the DispId. Creating gdSelectDateClass with new asks
 * COM for the object by the class GUID, and casting the result to one of the interfaces queries
 * the object for that interface's GUID. Member order, GUIDs, DispIds and parameter types must
 * match the COM type exactly, because nothing here checks them at compile time.
 */
namespace torteRex
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Dual interface for the color selector. Early-bound calls use the vtable slot given by each
    /// member's position, so members must keep this order, with each get before its set. Late-bound
    /// callers use the DispIds instead. FHidden only hides the interface from type browsers; it can
    /// still be cast to and called.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("D36A6324-3695-11D6-B28B-0080C7A5F099")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface gdSelectColor___v2
    {
        
        /// <summary>
        /// Takes and returns nothing, so all of its effect happens inside the COM object. A failure
        /// HRESULT from the call is turned by the runtime into an exception, typically a
        /// COMException.
        /// </summary>
        [DispIdAttribute(1610809358)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UserControl_Click();

        /// <summary>
        /// The OLE_COLOR alias tells COM tools what the value means, but the marshaller passes it
        /// as a plain unsigned 32-bit value. No conversion to or from System.Drawing.Color happens
        /// here.
        /// </summary>
        [DispIdAttribute(1745027076)]
        [ComAliasNameAttribute("stdole.OLE_COLOR")]
        uint Color
        {
            // The getter and setter share the property's DispId. Late-bound callers choose between
            // them by invoke kind (property get or put), not by a separate id.
            [DispIdAttribute(1745027076)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: ComAliasNameAttribute("stdole.OLE_COLOR")]
            get;
            // InAttribute marks the value as passed in only, so nothing flows back to the caller
            // from the setter.
            [DispIdAttribute(1745027076)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            [param: ComAliasNameAttribute("stdole.OLE_COLOR")]
            set;
        }
        
        /// <summary>
        /// A short is a 16-bit integer, so column counts outside -32768 to 32767 cannot be
        /// expressed. An unchecked cast from a larger int wraps; for example, 40000 becomes -25536
        /// before it ever reaches the COM object.
        /// </summary>
        [DispIdAttribute(1745027075)]
        short BoxColumns
        {
            [DispIdAttribute(1745027075)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027075)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        /// <summary>
        /// BoxSpacing and BoxSize are plain 32-bit ints. This declaration sets no units or range,
        /// so any limits come from the COM object.
        /// </summary>
        [DispIdAttribute(1745027074)]
        int BoxSpacing
        {
            [DispIdAttribute(1745027074)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027074)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027073)]
        int BoxSize
        {
            [DispIdAttribute(1745027073)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027073)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027072)]
        bool Enabled
        {
            [DispIdAttribute(1745027072)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027072)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027087)]
        bool AllowCustom
        {
            [DispIdAttribute(1745027087)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027087)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        /// <summary>
        /// Uses the same OLE_COLOR-as-uint marshalling as Color, under its own DispId.
        /// </summary>
        [DispIdAttribute(1745027088)]
        [ComAliasNameAttribute("stdole.OLE_COLOR")]
        uint CustomColor
        {
            [DispIdAttribute(1745027088)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: ComAliasNameAttribute("stdole.OLE_COLOR")]
            get;
            [DispIdAttribute(1745027088)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            [param: ComAliasNameAttribute("stdole.OLE_COLOR")]
            set;
        }
        
        /// <summary>
        /// Has only a getter, so assignment through this interface fails at compile time. Each read
        /// is a fresh call into the COM object; the wrapper does not cache the value.
        /// </summary>
        [DispIdAttribute(1745027089)]
        bool DropDownVisible
        {
            [DispIdAttribute(1745027089)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
    
    /// <summary>
    /// Coclass for the date-selector control. Its GUID is the class id used when new creates the
    /// object. ClassInterfaceType.None means no extra class interface is generated, so callers work
    /// through the interfaces listed after the colon. The source-interface string names event
    /// interfaces by full name, each ended by a null character, with an extra null closing the
    /// list. The runtime uses this string to connect Changed and Changing to the object's event
    /// source. DefaultMember Value lets reflection calls that pass an empty member name reach
    /// Value.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("0A09F198-58DB-11D4-B9AB-005004C2D746")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FControl)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [DefaultMemberAttribute("Value")]
    [ComSourceInterfacesAttribute("torteRex.__gdSelectDate\0\0")]
    public class gdSelectDateClass : _gdSelectDate, gdSelectDate, __gdSelectDate_Event
    {
        
        /// <summary>
        /// Font is exposed as a get_/set_ method pair rather than a C# property, because the setter
        /// takes its argument by ref and a property setter cannot. SpecialName marks the pair as
        /// accessor-style methods. The getter returns whatever font object the control hands back,
        /// wrapped as a COM interface.
        /// </summary>
        [DispIdAttribute(1745027091)]
        [SpecialName]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern stdole.StdFont get_Font();

        /// <summary>
        /// The font is passed by reference in both directions (In and Out), so the caller must
        /// supply a variable. After the call, that variable may refer to a different object if the
        /// COM side replaced it. This setter shares DispId 1745027091 with the getter above.
        /// </summary>
        [DispIdAttribute(1745027091)]
        [SpecialName]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void set_Font(
                [InAttribute()]
                [OutAttribute()]
                [MarshalAs(UnmanagedType.Interface)]
                ref stdole.StdFont p0);
        /// <summary>
        /// Adding a handler makes the runtime connect a sink to the COM object's event source for
        /// the interface named in ComSourceInterfaces. Events then arrive from the COM side, not
        /// from managed code.
        /// </summary>
        public virtual extern event __gdSelectDate_ChangedEventHandler Changed;
        /// <summary>
        /// Wired through the same source interface as Changed. The parameters a handler receives
        /// are defined by the delegate type, not here.
        /// </summary>
        public virtual extern event __gdSelectDate_ChangingEventHandler Changing;
    }

    /// <summary>
    /// One of two date-selector interfaces with identical members but different GUIDs. A cast to
    /// this type queries the COM object for this exact GUID and throws InvalidCastException if the
    /// object does not support it. DefaultMember Value matches DispId 0 below.
    /// </summary>
    [ComImportAttribute()]
    [DefaultMemberAttribute("Value")]
    [GuidAttribute("0A09F197-58DB-11D4-B9AB-005004C2D746")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface gdSelectDate___v0
    {
        
        /// <summary>
        /// DateTime crosses into COM as an OLE Automation DATE, a double that counts days and
        /// fractions of a day from a fixed epoch. Values reach the COM side in that form, and any
        /// range the control accepts is set by the COM object.
        /// </summary>
        [DispIdAttribute(1745027079)]
        System.DateTime MaxDate
        {
            [DispIdAttribute(1745027079)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027079)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        /// <summary>
        /// Uses the same DATE marshalling as MaxDate. Nothing in this declaration ties MinDate to
        /// MaxDate, so any check that MinDate is not after MaxDate must come from the COM object or
        /// the caller.
        /// </summary>
        [DispIdAttribute(1745027078)]
        System.DateTime MinDate
        {
            [DispIdAttribute(1745027078)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027078)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027077)]
        bool AllowWeekends
        {
            [DispIdAttribute(1745027077)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027077)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        /// <summary>
        /// DispId 0 is the standard default-member id, so a late-bound call with no member name
        /// reads or writes Value. The DefaultMember attribute on the interface says the same for
        /// reflection.
        /// </summary>
        [DispIdAttribute(0)]
        System.DateTime Value
        {
            [DispIdAttribute(0)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(0)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027076)]
        bool ShowDayOfWeek
        {
            [DispIdAttribute(1745027076)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027076)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        /// <summary>
        /// Held as a plain 32-bit int. The declaration adds no range or format check, so any int
        /// the caller passes reaches the COM object unchanged.
        /// </summary>
        [DispIdAttribute(1745027075)]
        int YYYYMMDD
        {
            [DispIdAttribute(1745027075)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027075)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        /// <summary>
        /// MaxDateIsToday and MinDateIsToday are separate boolean settings. How they interact with
        /// MaxDate and MinDate is decided by the COM object, not by this declaration.
        /// </summary>
        [DispIdAttribute(1745027074)]
        bool MaxDateIsToday
        {
            [DispIdAttribute(1745027074)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027074)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027073)]
        bool MinDateIsToday
        {
            [DispIdAttribute(1745027073)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027073)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        /// <summary>
        /// Enabled reuses the number 1745027072, which gdSelectColor___v2 also uses. DispIds are
        /// looked up per interface, so the match causes no clash.
        /// </summary>
        [DispIdAttribute(1745027072)]
        bool Enabled
        {
            [DispIdAttribute(1745027072)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027072)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        /// <summary>
        /// ShowCalendar and ScrollWidth have DispIds above MaxDate's yet sit after Enabled. Vtable
        /// slots follow declaration position, not DispId, so sorting these members by id would
        /// break early-bound calls.
        /// </summary>
        [DispIdAttribute(1745027081)]
        bool ShowCalendar
        {
            [DispIdAttribute(1745027081)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027081)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027080)]
        int ScrollWidth
        {
            [DispIdAttribute(1745027080)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027080)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        /// <summary>
        /// The eDateDisplays, eTimeDisplays and eAmPmDisplays enum types marshal as their
        /// underlying integers. Their members must therefore keep the numbers the COM type gives
        /// them.
        /// </summary>
        [DispIdAttribute(1745027090)]
        eDateDisplays ShowDate
        {
            [DispIdAttribute(1745027090)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027090)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027089)]
        eTimeDisplays ShowTime
        {
            [DispIdAttribute(1745027089)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027089)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027088)]
        eAmPmDisplays ShowPM
        {
            [DispIdAttribute(1745027088)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027088)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        /// <summary>
        /// Year through Second are getter-only, so no date part can be written through this
        /// interface. Each read is a separate call into the COM object, so reading several parts in
        /// a row can mix two values if the date changes between the calls. Reading Value once gives
        /// every part from a single call.
        /// </summary>
        [DispIdAttribute(1745027087)]
        int Year
        {
            [DispIdAttribute(1745027087)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispIdAttribute(1745027086)]
        int Month
        {
            [DispIdAttribute(1745027086)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispIdAttribute(1745027085)]
        int Day
        {
            [DispIdAttribute(1745027085)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispIdAttribute(1745027084)]
        int Hour
        {
            [DispIdAttribute(1745027084)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispIdAttribute(1745027083)]
        int Minute
        {
            [DispIdAttribute(1745027083)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispIdAttribute(1745027082)]
        int Second
        {
            [DispIdAttribute(1745027082)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// The Font accessors appear as interface methods too, placed last, which puts their vtable
        /// slots after Second. Both share DispId 1745027091.
        /// </summary>
        [DispIdAttribute(1745027091)]
        [SpecialName]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        stdole.StdFont get_Font();

        /// <summary>
        /// Follows the same by-ref in/out contract as the class's set_Font: pass a variable, and
        /// expect that it may be reassigned on return.
        /// </summary>
        [DispIdAttribute(1745027091)]
        [SpecialName]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Font(
                [InAttribute()]
                [OutAttribute()]
                [MarshalAs(UnmanagedType.Interface)]
                ref stdole.StdFont p0);
    }
    
    /// <summary>
    /// Second date-selector interface, matching gdSelectDate___v0 member for member but under its
    /// own GUID. Because a cast queries by GUID, a reference typed as one of the two cannot be used
    /// as the other without a fresh cast, and that cast can fail even though the declarations
    /// match.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("00A7A2D1-41E5-11D5-B285-0080C7A5F099")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    [DefaultMemberAttribute("Value")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface gdSelectDate___v1
    {
        
        /// <summary>
        /// Repeats the v0 layout. The two must be edited separately, and each must follow the
        /// vtable of the COM interface with its own GUID, not the other declaration.
        /// </summary>
        [DispIdAttribute(1745027079)]
        System.DateTime MaxDate
        {
            [DispIdAttribute(1745027079)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027079)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027078)]
        System.DateTime MinDate
        {
            [DispIdAttribute(1745027078)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027078)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027077)]
        bool AllowWeekends
        {
            [DispIdAttribute(1745027077)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027077)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        /// <summary>
        /// Default member at DispId 0, as in v0, so unnamed late-bound access reaches Value here
        /// too.
        /// </summary>
        [DispIdAttribute(0)]
        System.DateTime Value
        {
            [DispIdAttribute(0)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(0)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027076)]
        bool ShowDayOfWeek
        {
            [DispIdAttribute(1745027076)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027076)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027075)]
        int YYYYMMDD
        {
            [DispIdAttribute(1745027075)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027075)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027074)]
        bool MaxDateIsToday
        {
            [DispIdAttribute(1745027074)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027074)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027073)]
        bool MinDateIsToday
        {
            [DispIdAttribute(1745027073)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027073)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027072)]
        bool Enabled
        {
            [DispIdAttribute(1745027072)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027072)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027081)]
        bool ShowCalendar
        {
            [DispIdAttribute(1745027081)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027081)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027080)]
        int ScrollWidth
        {
            [DispIdAttribute(1745027080)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027080)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027090)]
        eDateDisplays ShowDate
        {
            [DispIdAttribute(1745027090)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027090)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027089)]
        eTimeDisplays ShowTime
        {
            [DispIdAttribute(1745027089)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027089)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        [DispIdAttribute(1745027088)]
        eAmPmDisplays ShowPM
        {
            [DispIdAttribute(1745027088)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispIdAttribute(1745027088)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: InAttribute()]
            set;
        }
        
        /// <summary>
        /// Read-only parts as in v0. Their vtable positions follow ShowPM in the same order.
        /// </summary>
        [DispIdAttribute(1745027087)]
        int Year
        {
            [DispIdAttribute(1745027087)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispIdAttribute(1745027086)]
        int Month
        {
            [DispIdAttribute(1745027086)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispIdAttribute(1745027085)]
        int Day
        {
            [DispIdAttribute(1745027085)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispIdAttribute(1745027084)]
        int Hour
        {
            [DispIdAttribute(1745027084)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispIdAttribute(1745027083)]
        int Minute
        {
            [DispIdAttribute(1745027083)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispIdAttribute(1745027082)]
        int Second
        {
            [DispIdAttribute(1745027082)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// The Font pair closes this interface's vtable, in the same place it holds in v0.
        /// </summary>
        [DispIdAttribute(1745027091)]
        [SpecialName]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        stdole.StdFont get_Font();

        /// <summary>
        /// By-ref in/out setter: the caller's variable may point to a different font object
        /// afterwards.
        /// </summary>
        [DispIdAttribute(1745027091)]
        [SpecialName]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Font(
                [InAttribute()]
                [OutAttribute()]
                [MarshalAs(UnmanagedType.Interface)]
                ref stdole.StdFont p0);
    }
}
