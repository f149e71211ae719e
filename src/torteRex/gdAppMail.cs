namespace torteRex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of the control's gdAppMailClass: its default interface _gdAppMail and its events.
    /// </summary>
    [ComImport, Guid("3EB63B64-CAD6-4E02-A7AB-2FE25F37ECBA"), CoClass(typeof(gdAppMailClass))]
    public interface gdAppMail : _gdAppMail, __gdAppMail_Event
    {
    }
}
