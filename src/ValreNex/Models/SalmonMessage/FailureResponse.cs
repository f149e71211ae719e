namespace ValreNex.Models.SalmonMessage
{
	/// <summary>
	/// Represents a FAILURE response to client request
	/// </summary>
	public class FailureResponse : ErrorResponse
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="FailureResponse"/> class.
        /// </summary>
        /// <param name="reason">The reason for the failure.</param>
        /// <param name="code">failure code.</param>
        /// <param name="req">original <see cref="ClientRequestInfo" />  client request that caused failure.</param>
        public FailureResponse(string reason, int code, ClientRequestInfo req)
			: base(ErrorResponse.Types.FAILED, reason, code, req)
		{
		}
	}
}
