namespace torteRex
{
    /// <summary>
    /// The __gdScrollBar_Event events of the provider, each passed to its add_ and remove_ method.
    /// </summary>
    internal sealed partial class __gdScrollBar_EventProvider
    {
        event __gdScrollBar_ChangeEventHandler __gdScrollBar_Event.Change
        {
            add { add_Change(value); }
            remove { remove_Change(value); }
        }

        event __gdScrollBar_ScrollEventHandler __gdScrollBar_Event.Scroll
        {
            add { add_Scroll(value); }
            remove { remove_Scroll(value); }
        }

        event __gdScrollBar_KeyDownEventHandler __gdScrollBar_Event.KeyDown
        {
            add { add_KeyDown(value); }
            remove { remove_KeyDown(value); }
        }

        event __gdScrollBar_KeyPressEventHandler __gdScrollBar_Event.KeyPress
        {
            add { add_KeyPress(value); }
            remove { remove_KeyPress(value); }
        }

        event __gdScrollBar_KeyUpEventHandler __gdScrollBar_Event.KeyUp
        {
            add { add_KeyUp(value); }
            remove { remove_KeyUp(value); }
        }

        /// <summary>
        /// The cleanup that Dispose runs: every advised sink is unadvised and the connection point
        /// released, so the next add starts again through Init.
        /// </summary>
#pragma warning disable CS0465
        private void Finalize()
#pragma warning restore CS0465
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    return;
                }
                foreach (__gdScrollBar_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
}
