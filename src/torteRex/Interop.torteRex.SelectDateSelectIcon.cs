/*
 * Declares COM interop bindings for two ActiveX controls in the torteRex type library: a date
 * selector, reached through two interfaces with identical members, and an icon selector, reached
 * through a coclass and an interface. Every member is extern or InternalCall, so the runtime
 * forwards each call to the underlying COM object and none has a managed body. Calls bind through
 * the interface GUID and the vtable slot, or through the DispId for late binding. The declarations
 * must therefore keep their GUIDs, DispIds, member order and marshaling exactly in step with the
 * registered type library.
 */
namespace torteRex {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security;
    
    
    /// <summary>
    /// The Guid is the interface ID that the runtime passes to QueryInterface when a COM object is
    /// cast to this type. As a ComImport interface with no InterfaceType attribute, it is treated
    /// as dual. Its declaration order fixes the vtable slots, so inserting, removing or reordering
    /// members moves every later slot and early-bound calls reach the wrong method.
    /// </summary>
    [Guid("DC660D26-662B-11D5-B285-0080C7A5F099")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [System.Reflection.DefaultMember("Value")]
    [ComImport()]
    public interface gdSelectDate___v2 {
        
        [DispId(1745027079)]
        System.DateTime MaxDate { [DispId(1745027079)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027079)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027078)]
        System.DateTime MinDate { [DispId(1745027078)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027078)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027077)]
        bool AllowWeekends { [DispId(1745027077)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027077)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        /// <summary>
        /// DispId 0 is the standard COM value id, so a late-bound caller that uses the object
        /// without naming a member reaches this property. The DefaultMember attribute on the
        /// interface gives reflection-based callers the same default.
        /// </summary>
        [DispId(0)]
        System.DateTime Value { [DispId(0)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027076)]
        bool ShowDayOfWeek { [DispId(1745027076)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027076)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        /// <summary>
        /// The getter and setter share DispId 1745027075 and are told apart only by the dispatch
        /// flags. The pattern holds for every read-write property here, so a setter must keep the
        /// same id as its getter.
        /// </summary>
        [DispId(1745027075)]
        int YYYYMMDD { [DispId(1745027075)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027075)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027074)]
        bool MaxDateIsToday { [DispId(1745027074)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027074)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027073)]
        bool MinDateIsToday { [DispId(1745027073)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027073)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027072)]
        bool Enabled { [DispId(1745027072)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027072)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027081)]
        bool ShowCalendar { [DispId(1745027081)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027081)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027080)]
        int ScrollWidth { [DispId(1745027080)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027080)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027090)]
        eDateDisplays ShowDate { [DispId(1745027090)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027090)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027089)]
        eTimeDisplays ShowTime { [DispId(1745027089)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027089)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027088)]
        eAmPmDisplays ShowPM { [DispId(1745027088)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027088)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        /// <summary>
        /// Year through Second have getters only, so the vtable has no setter slot for them. Adding
        /// a setter here would shift every later slot.
        /// </summary>
        [DispId(1745027087)]
        int Year { [DispId(1745027087)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(1745027086)]
        int Month { [DispId(1745027086)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(1745027085)]
        int Day { [DispId(1745027085)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(1745027084)]
        int Hour { [DispId(1745027084)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(1745027083)]
        int Minute { [DispId(1745027083)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(1745027082)]
        int Second { [DispId(1745027082)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        /// <summary>
        /// Font is declared as a pair of SpecialName accessor methods instead of a C# property
        /// because the setter takes its argument by ref, which a property setter cannot express.
        /// The font crosses the boundary as a COM interface pointer rather than as a copied value.
        /// </summary>
        [DispId(1745027091)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        stdole.StdFont get_Font();
        
        /// <summary>
        /// With In and Out on a ref parameter, the marshaler passes the caller's font reference in
        /// and writes back whatever reference the control leaves in the slot. The caller's variable
        /// can therefore point at a different object after the call.
        /// </summary>
        [DispId(1745027091)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_Font([In, Out, MarshalAs(UnmanagedType.Interface)] ref stdole.StdFont p0);
    }
    
    /// <summary>
    /// This interface carries the same members, DispIds and order as gdSelectDate___v2 but has its
    /// own Guid. Late-bound calls by DispId behave the same through either one. A cast to this type
    /// succeeds only if the object answers QueryInterface for this Guid, and editing one
    /// declaration leaves the other unchanged.
    /// </summary>
    [Guid("FBE7FAE6-6726-11D5-B285-0080C7A5F099")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [System.Reflection.DefaultMember("Value")]
    [ComImport()]
    public interface gdSelectDate___v3 {
        
        [DispId(1745027079)]
        System.DateTime MaxDate { [DispId(1745027079)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027079)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027078)]
        System.DateTime MinDate { [DispId(1745027078)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027078)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027077)]
        bool AllowWeekends { [DispId(1745027077)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027077)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(0)]
        System.DateTime Value { [DispId(0)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027076)]
        bool ShowDayOfWeek { [DispId(1745027076)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027076)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027075)]
        int YYYYMMDD { [DispId(1745027075)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027075)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027074)]
        bool MaxDateIsToday { [DispId(1745027074)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027074)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027073)]
        bool MinDateIsToday { [DispId(1745027073)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027073)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027072)]
        bool Enabled { [DispId(1745027072)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027072)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027081)]
        bool ShowCalendar { [DispId(1745027081)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027081)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027080)]
        int ScrollWidth { [DispId(1745027080)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027080)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027090)]
        eDateDisplays ShowDate { [DispId(1745027090)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027090)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027089)]
        eTimeDisplays ShowTime { [DispId(1745027089)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027089)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027088)]
        eAmPmDisplays ShowPM { [DispId(1745027088)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1745027088)] [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        
        [DispId(1745027087)]
        int Year { [DispId(1745027087)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(1745027086)]
        int Month { [DispId(1745027086)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(1745027085)]
        int Day { [DispId(1745027085)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(1745027084)]
        int Hour { [DispId(1745027084)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(1745027083)]
        int Minute { [DispId(1745027083)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(1745027082)]
        int Second { [DispId(1745027082)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(1745027091)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        stdole.StdFont get_Font();
        
        [DispId(1745027091)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_Font([In, Out, MarshalAs(UnmanagedType.Interface)] ref stdole.StdFont p0);
    }
    
    /// <summary>
    /// Because the class is ComImport, its Guid is used as the CLSID, and new gdSelectIconClass()
    /// creates the registered COM object instead of running managed code. ClassInterfaceType.None
    /// generates no extra class interface. Members come only from the listed interfaces. The
    /// ComSourceInterfaces string is a null-separated list of event source interface names, closed
    /// by a double null. The runtime uses that name to connect the three events to the control's
    /// connection point. TypeLibTypeFlags.FControl marks the coclass as a control.
    /// </summary>
    [ComSourceInterfaces("torteRex.__gdSelectIcon\0\0")]
    [Guid("A2212F24-77A1-4E2A-BFFD-BA70057B75D6")]
    [TypeLibType(TypeLibTypeFlags.FControl)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class gdSelectIconClass : _gdSelectIcon, gdSelectIcon, __gdSelectIcon_Event {
        /// <summary>
        /// MethodCodeType.Runtime with InternalCall gives the extern accessors a runtime-supplied
        /// body that dispatches to the COM object. The DispIds match those in gdSelectIcon___v0, so
        /// either route reaches the same member.
        /// </summary>
        [DispId(1745027073)]
        public virtual extern object Icon { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027073)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027073)] [param: In] set; }
        [DispId(1745027072)]
        public virtual extern bool Enabled { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027072)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027072)] [param: In] set; }
        [DispId(1745027084)]
        public virtual extern object Ascii { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027084)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027084)] [param: In] set; }
        [DispId(1745027083)]
        public virtual extern bool AllowCustom { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027083)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027083)] [param: In] set; }
        /// <summary>
        /// MaxIndex has a getter only, so callers can read the value but not assign it through this
        /// binding.
        /// </summary>
        [DispId(1745027082)]
        public virtual extern int MaxIndex { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1745027082)] get; }
        
        /// <summary>
        /// UserControl_Click is exposed as an ordinary callable method. Its DispId equals the one
        /// in gdSelectIcon___v0, so invoking it through the class or the interface reaches the same
        /// COM member.
        /// </summary>
        [DispId(1610809353)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UserControl_Click();
        /// <summary>
        /// Adding the first handler to any of these events makes the runtime advise the control's
        /// connection point for the source interface. Removing handlers unadvises it. The events
        /// are raised from the COM side, not from managed code.
        /// </summary>
        public virtual extern event __gdSelectIcon_ChangedEventHandler Changed;
        public virtual extern event __gdSelectIcon_DropDownEventHandler DropDown;
        public virtual extern event __gdSelectIcon_ClickEventHandler Click;
    }
    
    /// <summary>
    /// This interface binds the same members as gdSelectIconClass under its own Guid. Unlike the
    /// date interfaces, its accessors state their marshaling explicitly.
    /// </summary>
    [Guid("CEB6F1AE-7D17-445F-81F3-95FB3F6D7839")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComImport()]
    public interface gdSelectIcon___v0 {
        
        /// <summary>
        /// As the first member, UserControl_Click takes the first vtable slot after the inherited
        /// ones, so it must stay ahead of the properties.
        /// </summary>
        [DispId(1610809353)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UserControl_Click();
        
        [DispId(1745027073)]
        object Icon {
            // UnmanagedType.Struct on an object return means the control hands back a VARIANT,
            // which the marshaler converts to the matching managed type or boxed value.
            [DispId(1745027073)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            // The setter converts the managed object into a VARIANT before the call. A value whose
            // type has no VARIANT form cannot be passed here.
            [DispId(1745027073)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        [DispId(1745027072)]
        bool Enabled {
            [DispId(1745027072)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(1745027072)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// Ascii uses the same VARIANT marshaling as Icon in both directions, so any value whose
        /// type maps to a VARIANT can be passed in or come back.
        /// </summary>
        [DispId(1745027084)]
        object Ascii {
            [DispId(1745027084)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(1745027084)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        [DispId(1745027083)]
        bool AllowCustom {
            [DispId(1745027083)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(1745027083)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// A lone getter gives MaxIndex one slot at the end of the vtable, and the property stays
        /// read-only for callers of this interface.
        /// </summary>
        [DispId(1745027082)]
        int MaxIndex {
            [DispId(1745027082)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }
}
