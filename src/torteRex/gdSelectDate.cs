namespace torteRex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of the control's gdSelectDateClass: its default interface _gdSelectDate and its events.
    /// </summary>
    [ComImport, Guid("C0014A92-290B-4965-BEC9-14E7709F95B6"), CoClass(typeof(gdSelectDateClass))]
    public interface gdSelectDate : _gdSelectDate, __gdSelectDate_Event
    {
    }
}
