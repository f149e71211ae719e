namespace torteRex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The scroll bar control's default interface: the members of gdScrollBar___v0.
    /// </summary>
    [ComImport, Guid("F6A66378-58FC-11D5-B285-0080C7A5F099"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FHidden)]
    public interface _gdScrollBar : gdScrollBar___v0
    {
    }
}
