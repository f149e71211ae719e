using System.Collections.Generic;
using System.Windows;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// The user started to drag a marquee item; the point is where it was taken, in the item.
    /// </summary>
    public delegate void BeginDragHandler(IMarqueeItem item, Point ptOffset);

    /// <summary>
    /// A row of a marquee: its cells line up under the marquee's header columns, and it can be
    /// dragged from one drop zone to another.
    /// </summary>
    public interface IMarqueeItem
    {
        BeginDragHandler BeginDrag { get; set; }

        /// <summary>
        /// The row's cells, one a header column (null when the row has none).
        /// </summary>
        List<UIElement> Columns { get; }

        IMarqueeDropZone ParentDropZone { get; set; }
    }

    /// <summary>
    /// A place that marquee items can be dropped on.
    /// </summary>
    public interface IMarqueeDropZone
    {
        /// <summary>
        /// Takes the item dropped; false when it does not belong here.
        /// </summary>
        bool DropItem(IMarqueeItem item);

        void HoverEnter(IMarqueeItem item);
        void HoverLeave();
        void RemoveItem(IMarqueeItem item);
    }
}
