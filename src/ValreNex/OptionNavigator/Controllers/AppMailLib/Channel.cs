/*
 * Gives a named channel that wraps one Communicator: posts go straight through to it, and its
 * received messages are raised again as this channel's MessageReceived, with the channel as
 * sender. Each constructor builds a new Communicator, which starts its own background thread, and
 * Dispose passes on to that Communicator.
 */
using ValreNex.OptionNavigator.Models.DataProvider;
using System.Collections.Generic;

namespace ValreNex.OptionNavigator.Controllers.AppMailLib
{
    public class Channel : IChannel
    {
        private Communicator m_comm = null;

        public string Name
        {
            get;
            set;
        }

        public Communicator Communicator
        {
            get { return m_comm; }
            // The value must not be null, because it is subscribed to at once. The old
            // communicator is unsubscribed first so its messages no longer arrive through this
            // channel.
            set
            {
                if (m_comm != null)
                {
                    m_comm.MessageReceived -= m_comm_MessageReceived;
                }

                m_comm = value;
                m_comm.MessageReceived += m_comm_MessageReceived;
            }
        }

        public event OnChannelMessageReceived MessageReceived;

        private void m_comm_MessageReceived(object sender, CoreResources.EventHelpers.DoubleArgEvent<int, List<string>> e)
        {
            if (MessageReceived != null)
            {
                // The same event args object is passed on; only the sender changes.
                MessageReceived(this, e);
            }
        }

        public Channel()
        {
            Communicator = new Communicator();
        }

        public Channel(string name)
        {
            this.Name = name;
            Communicator = new Communicator();
        }

        /// <summary>
        /// The string goes on by value, so the caller's ref variable is never changed here.
        /// </summary>
        public void PostMessage(int code, ref string message)
        {
            if (this.Communicator != null)
            {
                this.Communicator.PostMessage(code, message);
            }
        }

        public void Dispose()
        {
            if (this.Communicator != null)
            {
                this.Communicator.Dispose();
            }
        }
    }
}
