namespace torteRex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// .NET events of the control's __gdSelectDate source interface, raised through __gdSelectDate_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(__gdSelectDate), typeof(__gdSelectDate_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface __gdSelectDate_Event
    {
        event __gdSelectDate_ChangedEventHandler Changed;
        event __gdSelectDate_ChangingEventHandler Changing;
    }
}
