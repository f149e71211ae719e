namespace ValreNex.Models.SalmonMessage
{
	/// <summary>
	/// Represents  an Error response to a client request.
	/// provides ancestor for more specific ErrorResponses...
	/// </summary>
	public class ErrorResponse : ResponseInfo
	{
		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorResponse"/> class.
		/// </summary>
		/// <param name="type">Error type.</param>
		/// <param name="reason">response reason.</param>
		/// <param name="code">Response code.</param>
		/// <param name="req">original client request.</param>
		public ErrorResponse(Types type, string reason, int code, ClientRequestInfo req ) : base()
		{
			// The enum name, "BAD" or "FAILED", becomes the title, which is written as the first
			// line of the response.
			this.title = type.ToString();
			this["REASON"] = reason;
			this["CODE"] = code.ToString();
			// The request may be null. REQUESTID is copied only when the request carries one, so
			// the error reply bears the same id.
			if (req != null && req.ContainsHeader("REQUESTID"))
			{
				this["REQUESTID"] = req["REQUESTID"];
			}
		} 
		#endregion
		
		#region Nested Types

		/// <summary>
		/// Salmon Error Types .
		/// </summary>
		public enum Types
		{
            BAD,
			FAILED
		} 
		#endregion
	}

	
}
