namespace torteRex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// .NET events of the control's __gdScrollBar source interface, raised through __gdScrollBar_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(__gdScrollBar), typeof(__gdScrollBar_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface __gdScrollBar_Event
    {
        event __gdScrollBar_ChangeEventHandler Change;
        event __gdScrollBar_ScrollEventHandler Scroll;
        event __gdScrollBar_KeyDownEventHandler KeyDown;
        event __gdScrollBar_KeyPressEventHandler KeyPress;
        event __gdScrollBar_KeyUpEventHandler KeyUp;
    }
}
