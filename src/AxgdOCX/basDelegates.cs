/*
 * Declares handler delegate types, each taking a sender and a matching event-argument object, for
 * scroll bar key-down, key-press, key-up and scroll events and for an app-mail message-received
 * event.
 */
using System.Drawing.Design;
using System.Windows.Forms;

namespace AxgdOCX
{
    // delegate declarations
    public delegate void __gdScrollBar_KeyDownEventHandler(object sender, __gdScrollBar_KeyDownEvent e);
    public delegate void __gdScrollBar_KeyPressEventHandler(object sender, __gdScrollBar_KeyPressEvent e);
    public delegate void __gdScrollBar_KeyUpEventHandler(object sender, __gdScrollBar_KeyUpEvent e);
    public delegate void __gdScrollBar_ScrollEventHandler(object sender, __gdScrollBar_ScrollEvent e);

    // delegate declarations
    public delegate void __gdAppMail_MessageReceivedEventHandler(object sender, __gdAppMail_MessageReceivedEvent e);
}
