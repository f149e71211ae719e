namespace torteRex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of the control's gdAppMailMsgClass: its default interface _gdAppMailMsg.
    /// </summary>
    [ComImport, Guid("061BC574-DE54-11D5-B285-0080C7A5F099"), CoClass(typeof(gdAppMailMsgClass))]
    public interface gdAppMailMsg : _gdAppMailMsg
    {
    }
}
