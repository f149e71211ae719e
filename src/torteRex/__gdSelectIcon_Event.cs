namespace torteRex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// .NET events of the control's __gdSelectIcon source interface, raised through __gdSelectIcon_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(__gdSelectIcon), typeof(__gdSelectIcon_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface __gdSelectIcon_Event
    {
        event __gdSelectIcon_ChangedEventHandler Changed;
        event __gdSelectIcon_DropDownEventHandler DropDown;
        event __gdSelectIcon_ClickEventHandler Click;
    }
}
