namespace torteRex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of the control's gdSelectColorClass: its default interface _gdSelectColor and its events.
    /// </summary>
    [ComImport, Guid("9255EBA8-2859-4E1C-8CBA-0A9AE3A07E42"), CoClass(typeof(gdSelectColorClass))]
    public interface gdSelectColor : _gdSelectColor, __gdSelectColor_Event
    {
    }
}
