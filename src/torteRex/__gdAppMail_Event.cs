namespace torteRex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// .NET events of the control's __gdAppMail source interface, raised through __gdAppMail_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(__gdAppMail), typeof(__gdAppMail_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface __gdAppMail_Event
    {
        event __gdAppMail_MessageReceivedEventHandler MessageReceived;
    }
}
