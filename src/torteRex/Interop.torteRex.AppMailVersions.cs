/*
 * Declares COM interfaces that let managed code call an external COM object. The runtime forwards
 * each call over COM, since no member has a C# body. gdAppMailMsg___v0 exposes the read-only
 * fields of one message plus a Create call. gdAppMail___v0, v1 and v2 declare the same eighteen
 * members, in the same order and with the same DispIds, and differ only in their interface GUID. A
 * caller casts a COM object to whichever of these interfaces the object answers to, and nothing is
 * stored on the managed side: every value comes back from the COM object at the moment it is read.
 */
namespace torteRex
{
    /// <summary>
    /// ComImport tells the runtime that this interface is defined by COM, so calls are built from
    /// this metadata. The Guid is the interface ID sent in QueryInterface when an object is cast to
    /// this type; if the COM object does not answer to it, the cast throws InvalidCastException.
    /// TypeLibType 16 is the FHidden flag of TypeLibTypeFlags.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("CBCAF8A0-A343-11D4-B284-0080C7A5F099")]
    [System.Runtime.InteropServices.TypeLibType((short)(16))]
    public interface gdAppMailMsg___v0
    {
        /// <summary>
        /// DispId is the dispatch ID that late-bound IDispatch callers use, and it must equal the
        /// COM type's own ID for this member. There is no InterfaceType attribute, so this
        /// ComImport interface is dual. Early-bound calls therefore go through vtable slots laid
        /// out in declaration order, and reordering, adding or removing a member shifts every later
        /// slot.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027082)]
        int ToControlID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027082)] get; }
        /// <summary>
        /// Only a getter is declared here, as for every property of this interface, so managed code
        /// can read a message's fields but never assign them.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027081)]
        int FromControlID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027081)] get; }
        /// <summary>
        /// The BStr return means the COM side hands back a BSTR, which the marshaler copies into a
        /// managed string and then frees. A null BSTR arrives as null rather than as an empty
        /// string.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027080)]
        string ToControlName { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027080)] get; }
        [System.Runtime.InteropServices.DispId(1745027079)]
        string FromControlName { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027079)] get; }
        /// <summary>
        /// The message text crosses as a BSTR like the control names, so it is a fresh managed copy
        /// on every read; repeated reads allocate again.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027078)]
        string Message { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027078)] get; }
        /// <summary>
        /// A C# int maps to a 4-byte signed COM long with no conversion, so every int member here
        /// carries exactly the 32-bit value the COM side returns.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027077)]
        int MsgLength { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027077)] get; }
        [System.Runtime.InteropServices.DispId(1745027076)]
        int MsgType { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027076)] get; }
        [System.Runtime.InteropServices.DispId(1745027075)]
        int MsgNumber { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027075)] get; }
        /// <summary>
        /// This is read back as a plain int with no conversion. CreateMessage and
        /// CreateBinaryMessage also have a MsgRepliedFrom parameter, whose default there is 0.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027074)]
        int MsgRepliedFrom { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027074)] get; }
        /// <summary>
        /// DateTime marshals from a COM DATE, the OLE Automation double that counts days. The value
        /// carries no time zone, so treat its Kind as Unspecified and do not assume local or UTC
        /// time.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027073)]
        System.DateTime WhenSent { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027073)] get; }
        /// <summary>
        /// This uses the same DATE conversion as WhenSent, so the two values can be compared
        /// directly only as unzoned timestamps.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027072)]
        System.DateTime WhenReceived { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027072)] get; }
        /// <summary>
        /// Methods take their DispIds from a different sequence than the properties above. The same
        /// ID is used by ClearInbox in the gdAppMail interfaces, which is allowed because DispIds
        /// only have to be unique within one interface. The bool return crosses as a VARIANT_BOOL,
        /// the default for bool in COM interop.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809358)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool Create();
        /// <summary>
        /// MsgPtr's DispId is above every other property ID here, yet it is declared last. Its
        /// vtable slot comes from its position, not its DispId, so it has to stay at the end. The
        /// value is returned as a 32-bit int.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027087)]
        int MsgPtr { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027087)] get; }
    }

    /// <summary>
    /// This uses the same ComImport, Guid and hidden-flag pattern as the message interface. This
    /// GUID is the only thing that separates this interface from v1 and v2, whose members are
    /// identical.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("CBCAF8A2-A343-11D4-B284-0080C7A5F099")]
    [System.Runtime.InteropServices.TypeLibType((short)(16))]
    public interface gdAppMail___v0
    {
        /// <summary>
        /// This is get-only, so the ID can be read but is never set through this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027078)]
        int ControlID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027078)] get; }
        /// <summary>
        /// The setter is declared before the getter, and vtable slots follow the order in which the
        /// accessor methods appear, so keep that order. [param: In] marks the value as input only,
        /// and the bool crosses as a VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027077)]
        bool Active { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispId(1745027077)] set; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027077)] get; }
        /// <summary>
        /// This uses the same COM DATE conversion as the message timestamps, so it carries no time
        /// zone.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027076)]
        System.DateTime WhenActivated { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027076)] get; }
        /// <summary>
        /// The setter converts the managed string into a BSTR for the callee, and the getter copies
        /// the returned BSTR back into a new managed string. Both directions are marshaled as BStr.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027075)]
        string ControlName { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispId(1745027075)] set; [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027075)] get; }
        [System.Runtime.InteropServices.DispId(1745027074)]
        int ChildWindow { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027074)] get; }
        /// <summary>
        /// The count is fetched from the COM object on each access and nothing is cached here, so
        /// two reads can differ if the object changed in between.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027073)]
        int InboxCount { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027073)] get; }
        [System.Runtime.InteropServices.DispId(1745027072)]
        int OutboxCount { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027072)] get; }
        /// <summary>
        /// No PreserveSig is applied, so the runtime checks the HRESULT of the COM method. A
        /// failure HRESULT is raised as an exception, typically a COMException, instead of being
        /// returned, and this holds for every member in these interfaces.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809357)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearOutbox();
        [System.Runtime.InteropServices.DispId(1610809358)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearInbox();
        /// <summary>
        /// ToControl is marshaled as a VARIANT (UnmanagedType.Struct on object), so a boxed int, a
        /// string or a COM object each becomes the matching VARIANT type. strMessage is In/Out: it
        /// goes out as a BSTR, and whatever the callee leaves in it is copied back into the
        /// caller's variable. The defaults 0 and true are compiled into each call site, so omitting
        /// the last two arguments passes them.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809359)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int CreateMessage([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ToControl, [System.Runtime.InteropServices.In()] int MsgType, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string strMessage, [System.Runtime.InteropServices.In()] int MsgRepliedFrom = 0, [System.Runtime.InteropServices.In()] bool bSendNow = true);

        /// <summary>
        /// This takes no arguments. The int result is the COM method's return value, and on a
        /// failure HRESULT an exception is thrown instead.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809361)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int SendNow();
        /// <summary>
        /// wMsg, wParam and lParam pass by value as 32-bit ints. bSkipDefaultProc is In/Out, so the
        /// caller's value on entry reaches the COM side and the callee's value is written back.
        /// Read it only after the call returns.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809362)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int Callback([System.Runtime.InteropServices.In()] int wMsg, [System.Runtime.InteropServices.In()] int wParam, [System.Runtime.InteropServices.In()] int lParam, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool bSkipDefaultProc);

        /// <summary>
        /// The name goes out as a BSTR; a null string passes a null BSTR rather than an empty one.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809369)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int FindControlID([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strControlName);

        /// <summary>
        /// This is the reverse direction: an int goes in, and the returned BSTR is copied into a
        /// managed string, which is null if the callee returns a null BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809370)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string FindControlName([System.Runtime.InteropServices.In()] int nControlID);
        /// <summary>
        /// This is a read-write int whose setter is declared first for vtable order. Nothing here
        /// states its units or range, so any int value reaches the COM side unchecked.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027099)]
        int AutoSendInterval { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispId(1745027099)] set; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027099)] get; }
        /// <summary>
        /// Both accessors marshal bool as a VARIANT_BOOL. The setter-then-getter order matches the
        /// other writable properties and fixes its slots.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027100)]
        bool RunTime { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispId(1745027100)] set; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027100)] get; }
        /// <summary>
        /// ptrMessage is a memory address passed as a 32-bit int, and the marshaler does not touch
        /// what it points to. The caller must keep that memory allocated and unmoved, for example
        /// pinned or unmanaged, at least until the call returns. nMsgLen is passed through exactly
        /// as given, and MsgRepliedFrom and bSendNow default to 0 and true as in CreateMessage.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809380)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int CreateBinaryMessage([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ToControl, [System.Runtime.InteropServices.In()] int MsgType, [System.Runtime.InteropServices.In()] int ptrMessage, [System.Runtime.InteropServices.In()] int nMsgLen, [System.Runtime.InteropServices.In()] int MsgRepliedFrom = 0, [System.Runtime.InteropServices.In()] bool bSendNow = true);

        /// <summary>
        /// This is the last slot of the interface. Calling it does not release the runtime-callable
        /// wrapper's reference to the COM object; that happens through Marshal.ReleaseComObject or
        /// when the wrapper is collected.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809400)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Unload();
    }

    /// <summary>
    /// This declares the same members, order and DispIds as gdAppMail___v0 under another GUID. Its
    /// layout must match what the COM object exposes for this GUID, independently of the other two
    /// interfaces.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("4E2DBE56-C968-11D5-B285-0080C7A5F099")]
    [System.Runtime.InteropServices.TypeLibType((short)(16))]
    public interface gdAppMail___v1
    {
        [System.Runtime.InteropServices.DispId(1745027078)]
        int ControlID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027078)] get; }
        /// <summary>
        /// As in v0, the setter precedes the getter so the slot order stays aligned with the COM
        /// vtable for this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027077)]
        bool Active { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispId(1745027077)] set; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027077)] get; }
        [System.Runtime.InteropServices.DispId(1745027076)]
        System.DateTime WhenActivated { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027076)] get; }
        /// <summary>
        /// The string property marshals both ways as a BSTR, exactly as in v0.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027075)]
        string ControlName { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispId(1745027075)] set; [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027075)] get; }
        [System.Runtime.InteropServices.DispId(1745027074)]
        int ChildWindow { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027074)] get; }
        [System.Runtime.InteropServices.DispId(1745027073)]
        int InboxCount { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027073)] get; }
        [System.Runtime.InteropServices.DispId(1745027072)]
        int OutboxCount { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027072)] get; }
        [System.Runtime.InteropServices.DispId(1610809357)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearOutbox();
        [System.Runtime.InteropServices.DispId(1610809358)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearInbox();
        /// <summary>
        /// This has the same VARIANT, In/Out BSTR and call-site default rules as the v0
        /// CreateMessage. A caller holding a v1 reference gets the COM object's implementation for
        /// this GUID, which this declaration does not show.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809359)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int CreateMessage([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ToControl, [System.Runtime.InteropServices.In()] int MsgType, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string strMessage, [System.Runtime.InteropServices.In()] int MsgRepliedFrom = 0, [System.Runtime.InteropServices.In()] bool bSendNow = true);

        [System.Runtime.InteropServices.DispId(1610809361)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int SendNow();
        /// <summary>
        /// bSkipDefaultProc is written back after the call, as in v0, so pass a variable whose
        /// value you read afterwards.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809362)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int Callback([System.Runtime.InteropServices.In()] int wMsg, [System.Runtime.InteropServices.In()] int wParam, [System.Runtime.InteropServices.In()] int lParam, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool bSkipDefaultProc);

        [System.Runtime.InteropServices.DispId(1610809369)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int FindControlID([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strControlName);

        [System.Runtime.InteropServices.DispId(1610809370)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string FindControlName([System.Runtime.InteropServices.In()] int nControlID);
        /// <summary>
        /// The slot position and DispId of this int property match v0, so late-bound and
        /// early-bound callers reach the same COM member ID.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027099)]
        int AutoSendInterval { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispId(1745027099)] set; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027099)] get; }
        [System.Runtime.InteropServices.DispId(1745027100)]
        bool RunTime { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispId(1745027100)] set; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027100)] get; }
        /// <summary>
        /// As in v0, the pointer crosses as a 32-bit int and the memory it names must stay valid
        /// and in place for the call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809380)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int CreateBinaryMessage([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ToControl, [System.Runtime.InteropServices.In()] int MsgType, [System.Runtime.InteropServices.In()] int ptrMessage, [System.Runtime.InteropServices.In()] int nMsgLen, [System.Runtime.InteropServices.In()] int MsgRepliedFrom = 0, [System.Runtime.InteropServices.In()] bool bSendNow = true);

        /// <summary>
        /// This is the final slot in v1; any member added to the COM interface after it would have
        /// to be declared below this line.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809400)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Unload();
    }

    /// <summary>
    /// This is the third declaration of the same eighteen members, with another GUID. Cast an
    /// object to this interface only if it answers to this IID; otherwise the cast throws
    /// InvalidCastException.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("5E850896-D470-11D5-B285-0080C7A5F099")]
    [System.Runtime.InteropServices.TypeLibType((short)(16))]
    public interface gdAppMail___v2
    {
        [System.Runtime.InteropServices.DispId(1745027078)]
        int ControlID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027078)] get; }
        /// <summary>
        /// The setter is declared before the getter here too, and as in v0 and v1 that accessor
        /// order must be kept for the vtable.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1745027077)]
        bool Active { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispId(1745027077)] set; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027077)] get; }
        [System.Runtime.InteropServices.DispId(1745027076)]
        System.DateTime WhenActivated { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027076)] get; }
        [System.Runtime.InteropServices.DispId(1745027075)]
        string ControlName { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispId(1745027075)] set; [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027075)] get; }
        [System.Runtime.InteropServices.DispId(1745027074)]
        int ChildWindow { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027074)] get; }
        [System.Runtime.InteropServices.DispId(1745027073)]
        int InboxCount { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027073)] get; }
        [System.Runtime.InteropServices.DispId(1745027072)]
        int OutboxCount { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027072)] get; }
        /// <summary>
        /// As throughout, a failing HRESULT from this void call surfaces as an exception rather
        /// than being silently dropped.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809357)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearOutbox();
        [System.Runtime.InteropServices.DispId(1610809358)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearInbox();
        /// <summary>
        /// ToControl becomes a VARIANT and strMessage round-trips as a BSTR, as in the earlier
        /// versions. Omitted trailing arguments pass 0 and true from the call site.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809359)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int CreateMessage([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ToControl, [System.Runtime.InteropServices.In()] int MsgType, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string strMessage, [System.Runtime.InteropServices.In()] int MsgRepliedFrom = 0, [System.Runtime.InteropServices.In()] bool bSendNow = true);

        [System.Runtime.InteropServices.DispId(1610809361)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int SendNow();
        /// <summary>
        /// This is the same window-message-shaped signature as in v0 and v1, with the flag copied
        /// back to the caller after the call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809362)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int Callback([System.Runtime.InteropServices.In()] int wMsg, [System.Runtime.InteropServices.In()] int wParam, [System.Runtime.InteropServices.In()] int lParam, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] ref bool bSkipDefaultProc);

        [System.Runtime.InteropServices.DispId(1610809369)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int FindControlID([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strControlName);

        /// <summary>
        /// The returned BSTR is copied and freed by the marshaler, so the managed string stays
        /// valid after the call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809370)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string FindControlName([System.Runtime.InteropServices.In()] int nControlID);
        [System.Runtime.InteropServices.DispId(1745027099)]
        int AutoSendInterval { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispId(1745027099)] set; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027099)] get; }
        [System.Runtime.InteropServices.DispId(1745027100)]
        bool RunTime { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.DispId(1745027100)] set; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(1745027100)] get; }
        /// <summary>
        /// The address and length pass through unchanged as ints, so keep the buffer alive across
        /// the call, as in the other versions.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809380)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int CreateBinaryMessage([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ToControl, [System.Runtime.InteropServices.In()] int MsgType, [System.Runtime.InteropServices.In()] int ptrMessage, [System.Runtime.InteropServices.In()] int nMsgLen, [System.Runtime.InteropServices.In()] int MsgRepliedFrom = 0, [System.Runtime.InteropServices.In()] bool bSendNow = true);

        /// <summary>
        /// This is the last vtable slot of v2. Keeping every member in this order is what lets one
        /// layout serve v0, v1 and v2 alike.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809400)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Unload();
    }
}
