namespace torteRex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of the control's gdSelectIconClass: its default interface _gdSelectIcon and its events.
    /// </summary>
    [ComImport, Guid("5EF0C44C-B065-4C62-A8D7-26AD14FFE3F3"), CoClass(typeof(gdSelectIconClass))]
    public interface gdSelectIcon : _gdSelectIcon, __gdSelectIcon_Event
    {
    }
}
