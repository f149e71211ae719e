namespace torteRex
{
    /// <summary>
    /// The __gdAppMail_Event events of the provider, each passed to its add_ and remove_ method.
    /// </summary>
    internal sealed partial class __gdAppMail_EventProvider
    {
        event __gdAppMail_MessageReceivedEventHandler __gdAppMail_Event.MessageReceived
        {
            add { add_MessageReceived(value); }
            remove { remove_MessageReceived(value); }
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
                foreach (__gdAppMail_SinkHelper helper in m_aEventSinkHelpers)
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
