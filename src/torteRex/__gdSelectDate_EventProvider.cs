namespace torteRex
{
    /// <summary>
    /// The __gdSelectDate_Event events of the provider, each passed to its add_ and remove_ method.
    /// </summary>
    internal sealed partial class __gdSelectDate_EventProvider
    {
        event __gdSelectDate_ChangedEventHandler __gdSelectDate_Event.Changed
        {
            add { add_Changed(value); }
            remove { remove_Changed(value); }
        }

        event __gdSelectDate_ChangingEventHandler __gdSelectDate_Event.Changing
        {
            add { add_Changing(value); }
            remove { remove_Changing(value); }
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
                foreach (__gdSelectDate_SinkHelper helper in m_aEventSinkHelpers)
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
