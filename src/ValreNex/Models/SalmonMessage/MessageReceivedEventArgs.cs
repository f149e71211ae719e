using System;
using System.Diagnostics;

namespace ValreNex.Models.SalmonMessage
{
	/// <summary>
	/// capture a received message and submit it as an event
	/// </summary>
	public class MessageReceivedEventArgs : EventArgs
	{
		#region Declarations
		private ClientRequestInfo dataMessage;
		
        private RequestTypes.SalmonRequest theRequest;
		#endregion 

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MessageReceivedEventArgs"/> class.
		/// </summary>
		/// <param name="inDataMessage">The data message.</param>
		[DebuggerStepThrough]
		public MessageReceivedEventArgs(ClientRequestInfo inDataMessage)
		{
            // Request starts out null and is filled in later through its setter, if at all.
            this.theRequest = null;
			this.dataMessage = inDataMessage;
		} 
		#endregion
		
		#region Properties

		/// <summary>
		/// Gets the data message recieved on the socket.
		/// </summary>
		/// <value>The data message as <see cref="ClientRequestInfo"/> </value> 
		public ClientRequestInfo DataMessage
		{
			[DebuggerStepThrough]
			get { return this.dataMessage; }
		}

        /// <summary>
        /// Unlike DataMessage, this can be set or replaced by any code holding the event args.
        /// </summary>
        public RequestTypes.SalmonRequest Request
        {
            [DebuggerStepThrough]
            get { return this.theRequest; }
            [DebuggerStepThrough]
            set { this.theRequest = value; }
        }

		#endregion
	}
}
