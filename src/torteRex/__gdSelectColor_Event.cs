namespace torteRex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// .NET events of the control's __gdSelectColor source interface, raised through __gdSelectColor_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(__gdSelectColor), typeof(__gdSelectColor_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface __gdSelectColor_Event
    {
        event __gdSelectColor_ChangedEventHandler Changed;
        event __gdSelectColor_DropDownEventHandler DropDown;
        event __gdSelectColor_ColorClickedEventHandler ColorClicked;
    }
}
