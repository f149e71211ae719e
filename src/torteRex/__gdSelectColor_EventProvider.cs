namespace torteRex
{
    /// <summary>
    /// The __gdSelectColor_Event events of the provider, each passed to its add_ and remove_ method.
    /// </summary>
    internal sealed partial class __gdSelectColor_EventProvider
    {
        event __gdSelectColor_ChangedEventHandler __gdSelectColor_Event.Changed
        {
            add { add_Changed(value); }
            remove { remove_Changed(value); }
        }

        event __gdSelectColor_DropDownEventHandler __gdSelectColor_Event.DropDown
        {
            add { add_DropDown(value); }
            remove { remove_DropDown(value); }
        }

        event __gdSelectColor_ColorClickedEventHandler __gdSelectColor_Event.ColorClicked
        {
            add { add_ColorClicked(value); }
            remove { remove_ColorClicked(value); }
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
                foreach (__gdSelectColor_SinkHelper helper in m_aEventSinkHelpers)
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
