namespace ValreNex.Models.SalmonMessage
{
	/// <summary>
	/// Alerts the client that the request has not been found
	/// </summary>
	public class NotFoundResponse : ErrorResponse
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NotFoundResponse"/> class.
		/// </summary>
		/// <param name="method">The method.</param>
		/// <param name="req">The req.</param>
        public NotFoundResponse(string method, ClientRequestInfo req)
			: base(ErrorResponse.Types.BAD, method + " not found", -1, req)
		{
		}
	}
}
