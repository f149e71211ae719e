/*
 * Hosts an AxgdAppMail ActiveX control on a hidden Form, on its own STA thread that runs a message
 * loop. The constructor starts that thread and waits up to five seconds for the form's Load
 * handler to activate the control. PostMessage and Dispose queue their work onto the form thread
 * with BeginInvoke, so the control is only touched on the thread that created it. Each message
 * from the control is raised as MessageReceived with its type and a one-item list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Controllers.AppMailLib
{
    public class Communicator : IDisposable
    {
        string m_strChannel = null;
        /// <summary>
        /// Set by m_form_Load once the control is active, which releases the waiting constructor.
        /// </summary>
        readonly ManualResetEvent threadEvent;
        bool _disposed;

        private object m_lockSend = new Object();
        Thread m_thread = null;
        Form m_form = null;
        AxgdOCX.AxgdAppMail m_appMail = null;

        private delegate void VoidMessageHandler();
        private delegate List<string> SendMessageHandler(int msgType, string message);
        private delegate void PostMessageHandler(int msgType, string message);

        public Communicator()
        {
            threadEvent = new ManualResetEvent(false);
            m_strChannel = "OptNavTN";
            _disposed = false;

            m_thread = new Thread(new ThreadStart(ThreadLoop));
            // ActiveX controls need STA, and the apartment state can only be set before Start.
            m_thread.TrySetApartmentState(ApartmentState.STA);
            m_thread.Start();

            // If Load has not run within 5000 ms, construction returns anyway and the form handle
            // may not exist yet.
            threadEvent.WaitOne(5000);
        }

        public event DoubleArgEventHandler<int, List<string>> MessageReceived;

        public void Dispose()
        {
            // _disposed is only set on the form thread, so Communicator_Dispose checks it again
            // when it runs.
            if (m_form.IsHandleCreated && !_disposed)
            {
                m_form.BeginInvoke(new VoidMessageHandler(this.Communicator_Dispose));
            }
        }

        public void PostMessage(int msgType, string message)
        {
            // Without a handle the message is dropped silently.
            if (m_form.IsHandleCreated)
            {
                m_form.BeginInvoke(new PostMessageHandler(this.Communicator_PostMessage), msgType, message);
            }
        }

        private void ThreadLoop()
        {
            try
            {
                Thread.CurrentThread.Name = "Communicator";
                m_form = new Form();
                m_appMail = new AxgdOCX.AxgdAppMail();
                m_appMail.MessageReceived += new AxgdOCX.__gdAppMail_MessageReceivedEventHandler(m_appMail_MessageReceived);

                m_form.Load += new EventHandler(m_form_Load);
                m_form.Controls.Add(m_appMail);

                // Hide the Form
                m_form.StartPosition = FormStartPosition.Manual;
                m_form.Width = 0;
                m_form.Height = 0;
                m_form.FormBorderStyle = FormBorderStyle.None;
                m_form.Opacity = 0;
                m_form.ShowInTaskbar = false;

                // Showing the form once creates its handle and fires Load, which activates the
                // control. Hiding it again keeps it invisible.
                m_form.Visible = true;
                m_form.Visible = false;

                // Pumps messages for the hidden form on this thread until Application.ExitThread is
                // called from Communicator_Dispose.
                Application.Run();
            }
            catch (Exception ex)
            {

                Log.Error(ex);
            }
        }

        private void m_appMail_MessageReceived(object sender, AxgdOCX.__gdAppMail_MessageReceivedEvent e)
        {
            if (MessageReceived != null)
            {
                // This runs on the Communicator thread, so subscribers are called there, not on
                // the caller's thread.
                MessageReceived(this, new DoubleArgEvent<int, List<string>>(((torteRex._gdAppMailMsg)e.msg).MsgType, new List<string> { ((torteRex._gdAppMailMsg)e.msg).Message }));
            }
        }

        private void Communicator_PostMessage(int msgType, string message)
        {
            try
            {
                lock (this.m_lockSend)
                {
                    // Errors are only logged, because the call runs through BeginInvoke and no
                    // caller is waiting for the result.
                    m_appMail.CreateMessage(m_strChannel, msgType, ref message);
                }
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }

        private void Communicator_Dispose()
        {
            try
            {
                if (!_disposed)
                {
                    // The flag is set before teardown, so a second queued dispose does nothing.
                    _disposed = true;
                    m_appMail.Active = false;
                    m_appMail.Unload();
                    // Ends the Application.Run loop on this thread, which lets ThreadLoop return.
                    Application.ExitThread();
                }
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }

        private void m_form_Load(object sender, EventArgs e)
        {
            try
            {
                // If any of these steps throws, threadEvent is never set and the constructor waits
                // the full five seconds.
                m_appMail.RunTime = true;
                m_appMail.ControlName = "OptNavClient";
                m_appMail.Active = true;
                threadEvent.Set();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
