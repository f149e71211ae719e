/*
 * Declares managed views of COM objects from a type library: a scroll bar interface, two
 * interfaces for a messaging object, two for a color picker, and the color picker's class. No
 * member has a body. Because of ComImport and InternalCall, the runtime forwards each call to
 * native code: the Guid selects the interface through QueryInterface, and the member's slot or
 * DispId selects the method. Each v3/v4 and v0/v1 pair has the same member list under different
 * Guids, so a caller binds to whichever interface identity the native object answers for.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace torteRex
{
	/// <summary>
	/// DefaultMember("Value") and DispId(0) on Value make Value the default property, so late-bound
	/// code reading the object itself reads Value. With no InterfaceType attribute the interface
	/// counts as dual, so declaration order fixes the vtable slots. Moving, adding or removing a
	/// member shifts every later slot and sends early-bound calls to the wrong native method.
	/// </summary>
	[ComImport]
	[Guid("F6A66378-58FC-11D5-B285-0080C7A5F099")]
	[DefaultMember("Value")]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface gdScrollBar___v0
	{
		[DispId(0)]
		double Value
		{
			// Each accessor repeats the property's DispId so the late-bound and vtable paths reach
			// the same member. The getter and setter take separate slots in the order written.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			get;
			// [param: In] marshals the new value one way only; nothing is copied back to the
			// caller.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[param: In]
			set;
		}
		/// <summary>
		/// Nothing in this declaration enforces Min &lt;= Value &lt;= Max; any range checking lies
		/// with the native object.
		/// </summary>
		[DispId(1745027077)]
		double Min
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027077)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027077)]
			[param: In]
			set;
		}
		[DispId(1745027076)]
		double Max
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027076)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027076)]
			[param: In]
			set;
		}
		[DispId(1745027075)]
		double SmallChange
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027075)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027075)]
			[param: In]
			set;
		}
		[DispId(1745027074)]
		double LargeChange
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027074)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027074)]
			[param: In]
			set;
		}
		/// <summary>
		/// The enum crosses the boundary as its underlying integer, so its managed values must
		/// match the native ones.
		/// </summary>
		[DispId(1745027073)]
		eScrollTipAlignment ScrollTipAlign
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027073)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027073)]
			[param: In]
			set;
		}
		[DispId(1745027072)]
		bool Horizontal
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027072)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027072)]
			[param: In]
			set;
		}
		/// <summary>
		/// MinIncrement comes last although its DispId is the highest, because slots follow
		/// declaration order, not DispId order. Sorting members by DispId would break early
		/// binding.
		/// </summary>
		[DispId(1745027078)]
		double MinIncrement
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027078)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027078)]
			[param: In]
			set;
		}
	}
	/// <summary>
	/// Same members and DispIds as gdAppMail___v4, only the Guid differs. Casting the object to
	/// this interface fails with InvalidCastException unless the native object answers
	/// QueryInterface for this Guid.
	/// </summary>
	[ComImport]
	[Guid("919853B6-D540-11D5-B285-0080C7A5F099")]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface gdAppMail___v3
	{
		[DispId(1745027078)]
		int ControlID
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027078)]
			get;
		}
		[DispId(1745027077)]
		bool Active
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027077)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027077)]
			[param: In]
			set;
		}
		/// <summary>
		/// DateTime is marshaled as a COM DATE, an OLE Automation double, and converted on return.
		/// </summary>
		[DispId(1745027076)]
		DateTime WhenActivated
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027076)]
			get;
		}
		/// <summary>
		/// BStr marshaling copies the returned native string into a managed string and frees the
		/// native copy; the setter allocates a fresh BSTR for the call.
		/// </summary>
		[DispId(1745027075)]
		string ControlName
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027075)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027075)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		/// <summary>
		/// ChildWindow and the two counts are read-only; no setter slot exists, so assigning them
		/// does not compile.
		/// </summary>
		[DispId(1745027074)]
		int ChildWindow
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027074)]
			get;
		}
		[DispId(1745027073)]
		int InboxCount
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027073)]
			get;
		}
		[DispId(1745027072)]
		int OutboxCount
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027072)]
			get;
		}
		[DispId(1610809357)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ClearOutbox();
		[DispId(1610809358)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ClearInbox();
		/// <summary>
		/// ToControl travels as a VARIANT, so any value a VARIANT can hold may be passed.
		/// strMessage is in/out: the native side may replace it, and the caller's variable then
		/// holds the new string. The defaults are compiled into each call site, so a three-argument
		/// call sends MsgRepliedFrom 0 and bSendNow true.
		/// </summary>
		[DispId(1610809359)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int CreateMessage([In] [MarshalAs(UnmanagedType.Struct)] object ToControl, [In] int MsgType, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string strMessage, [In] int MsgRepliedFrom = 0, [In] bool bSendNow = true);
		[DispId(1610809361)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int SendNow();
		/// <summary>
		/// bSkipDefaultProc is in/out: the native side sees the caller's starting value and may
		/// overwrite it, and the caller reads the flag after the call returns.
		/// </summary>
		[DispId(1610809362)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int Callback([In] int wMsg, [In] int wParam, [In] int lParam, [In] [Out] ref bool bSkipDefaultProc);
		/// <summary>
		/// FindControlID and FindControlName are the two directions of one lookup between a
		/// control's name and its integer ID.
		/// </summary>
		[DispId(1610809369)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int FindControlID([In] [MarshalAs(UnmanagedType.BStr)] string strControlName);
		[DispId(1610809370)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string FindControlName([In] int nControlID);
		[DispId(1745027099)]
		int AutoSendInterval
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027099)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027099)]
			[param: In]
			set;
		}
		[DispId(1745027100)]
		bool RunTime
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027100)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027100)]
			[param: In]
			set;
		}
		/// <summary>
		/// ptrMessage and nMsgLen are plain ints, so the marshaler neither copies nor pins the
		/// buffer. The caller must keep the memory at that address fixed and valid at least for the
		/// duration of the call.
		/// </summary>
		[DispId(1610809380)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int CreateBinaryMessage([In] [MarshalAs(UnmanagedType.Struct)] object ToControl, [In] int MsgType, [In] int ptrMessage, [In] int nMsgLen, [In] int MsgRepliedFrom = 0, [In] bool bSendNow = true);
		[DispId(1610809400)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Unload();
	}
	/// <summary>
	/// Same member list, DispIds and slot order as gdAppMail___v3; keep both in step if either
	/// changes.
	/// </summary>
	[ComImport]
	[Guid("061BC577-DE54-11D5-B285-0080C7A5F099")]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface gdAppMail___v4
	{
		[DispId(1745027078)]
		int ControlID
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027078)]
			get;
		}
		[DispId(1745027077)]
		bool Active
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027077)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027077)]
			[param: In]
			set;
		}
		[DispId(1745027076)]
		DateTime WhenActivated
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027076)]
			get;
		}
		[DispId(1745027075)]
		string ControlName
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027075)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027075)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(1745027074)]
		int ChildWindow
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027074)]
			get;
		}
		[DispId(1745027073)]
		int InboxCount
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027073)]
			get;
		}
		[DispId(1745027072)]
		int OutboxCount
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027072)]
			get;
		}
		[DispId(1610809357)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ClearOutbox();
		[DispId(1610809358)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ClearInbox();
		[DispId(1610809359)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int CreateMessage([In] [MarshalAs(UnmanagedType.Struct)] object ToControl, [In] int MsgType, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string strMessage, [In] int MsgRepliedFrom = 0, [In] bool bSendNow = true);
		[DispId(1610809361)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int SendNow();
		[DispId(1610809362)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int Callback([In] int wMsg, [In] int wParam, [In] int lParam, [In] [Out] ref bool bSkipDefaultProc);
		[DispId(1610809369)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int FindControlID([In] [MarshalAs(UnmanagedType.BStr)] string strControlName);
		[DispId(1610809370)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string FindControlName([In] int nControlID);
		[DispId(1745027099)]
		int AutoSendInterval
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027099)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027099)]
			[param: In]
			set;
		}
		[DispId(1745027100)]
		bool RunTime
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027100)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027100)]
			[param: In]
			set;
		}
		[DispId(1610809380)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int CreateBinaryMessage([In] [MarshalAs(UnmanagedType.Struct)] object ToControl, [In] int MsgType, [In] int ptrMessage, [In] int nMsgLen, [In] int MsgRepliedFrom = 0, [In] bool bSendNow = true);
		[DispId(1610809400)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Unload();
	}
	/// <summary>
	/// Color picker interface; gdSelectColor___v1 repeats it under another Guid.
	/// </summary>
	[ComImport]
	[Guid("0A09F194-58DB-11D4-B9AB-005004C2D746")]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface gdSelectColor___v0
	{
		/// <summary>
		/// The control's click handler is exposed as a callable interface method, so calling it
		/// through this interface runs the native handler directly.
		/// </summary>
		[DispId(1610809358)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void UserControl_Click();
		/// <summary>
		/// OLE_COLOR travels as a uint, and ComAliasName only records the stdole alias in metadata
		/// without changing marshaling. With a high byte of 0 the value is 0x00BBGGRR, so pure red
		/// is 0x000000FF; a high byte of 0x80 marks a system color index.
		/// </summary>
		[DispId(1745027076)]
		[ComAliasName("stdole.OLE_COLOR")]
		uint Color
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027076)]
			[return: ComAliasName("stdole.OLE_COLOR")]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027076)]
			[param: In]
			[param: ComAliasName("stdole.OLE_COLOR")]
			set;
		}
		/// <summary>
		/// BoxColumns is a 16-bit short while BoxSpacing and BoxSize are 32-bit ints; widening it
		/// would misalign the native call.
		/// </summary>
		[DispId(1745027075)]
		short BoxColumns
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027075)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027075)]
			[param: In]
			set;
		}
		[DispId(1745027074)]
		int BoxSpacing
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027074)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027074)]
			[param: In]
			set;
		}
		[DispId(1745027073)]
		int BoxSize
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027073)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027073)]
			[param: In]
			set;
		}
		[DispId(1745027072)]
		bool Enabled
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027072)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027072)]
			[param: In]
			set;
		}
		[DispId(1745027087)]
		bool AllowCustom
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027087)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027087)]
			[param: In]
			set;
		}
		[DispId(1745027088)]
		[ComAliasName("stdole.OLE_COLOR")]
		uint CustomColor
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027088)]
			[return: ComAliasName("stdole.OLE_COLOR")]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027088)]
			[param: In]
			[param: ComAliasName("stdole.OLE_COLOR")]
			set;
		}
		/// <summary>
		/// DropDownVisible only reports state; it has no setter.
		/// </summary>
		[DispId(1745027089)]
		bool DropDownVisible
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027089)]
			get;
		}
	}
	/// <summary>
	/// Mirrors gdSelectColor___v0 exactly except for the Guid, including slot order.
	/// </summary>
	[ComImport]
	[Guid("4F05CC63-367D-11D6-B28B-0080C7A5F099")]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface gdSelectColor___v1
	{
		[DispId(1610809358)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void UserControl_Click();
		[DispId(1745027076)]
		[ComAliasName("stdole.OLE_COLOR")]
		uint Color
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027076)]
			[return: ComAliasName("stdole.OLE_COLOR")]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027076)]
			[param: In]
			[param: ComAliasName("stdole.OLE_COLOR")]
			set;
		}
		[DispId(1745027075)]
		short BoxColumns
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027075)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027075)]
			[param: In]
			set;
		}
		[DispId(1745027074)]
		int BoxSpacing
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027074)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027074)]
			[param: In]
			set;
		}
		[DispId(1745027073)]
		int BoxSize
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027073)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027073)]
			[param: In]
			set;
		}
		[DispId(1745027072)]
		bool Enabled
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027072)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027072)]
			[param: In]
			set;
		}
		[DispId(1745027087)]
		bool AllowCustom
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027087)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027087)]
			[param: In]
			set;
		}
		[DispId(1745027088)]
		[ComAliasName("stdole.OLE_COLOR")]
		uint CustomColor
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027088)]
			[return: ComAliasName("stdole.OLE_COLOR")]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027088)]
			[param: In]
			[param: ComAliasName("stdole.OLE_COLOR")]
			set;
		}
		[DispId(1745027089)]
		bool DropDownVisible
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027089)]
			get;
		}
	}
	/// <summary>
	/// Creating an instance asks COM to make the object with this class Guid.
	/// ClassInterfaceType.None means no class interface is generated, so calls go through the
	/// listed interfaces. The ComSourceInterfaces string names the event source interface, ends in
	/// a double null, and lets the runtime wire the events below.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FControl)]
	[Guid("0A09F195-58DB-11D4-B9AB-005004C2D746")]
	[ComSourceInterfaces("torteRex.__gdSelectColor\0\0")]
	[ClassInterface(ClassInterfaceType.None)]
	public class gdSelectColorClass : _gdSelectColor, gdSelectColor, __gdSelectColor_Event
	{
		/// <summary>
		/// extern with InternalCall leaves dispatch to the runtime, which routes the call to the
		/// matching interface slot on the native object.
		/// </summary>
		[DispId(1610809358)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void UserControl_Click();
		/// <summary>
		/// Adding a handler to any of these events connects the managed delegate to the native
		/// event source.
		/// </summary>
		public virtual extern event __gdSelectColor_ChangedEventHandler Changed;
		public virtual extern event __gdSelectColor_DropDownEventHandler DropDown;
		public virtual extern event __gdSelectColor_ColorClickedEventHandler ColorClicked;
	}
}
