using System;
using System.Collections.Generic;
using System.Text;

namespace ValreNex.Models.SalmonMessage
{
	/// <summary>
	/// encapsulates specific data associated with a Response message
	/// </summary>
	public class ResponseInfo : MessageInfo
	{
		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ResponseInfo"/> class.
		/// </summary>
		protected ResponseInfo()
		{
		}
		#endregion

		#region Methods

		/// <summary>
		/// returns a byte array of the content portion of the response
		/// </summary>
		/// <returns>Byte Array of response content</returns>
		public byte[] GetContent()
		{
			return this.content.ToArray();
		}

		/// <summary>
		/// Gets the content as string.
		/// </summary>
		/// <returns></returns>
		public string GetContentAsString()
		{
			string returnValue = string.Empty;
			byte[] content = this.GetContent();
			if (content.Length > 0)
			{
				// ASCII decoding turns bytes above 127 into '?'.
				returnValue = Encoding.ASCII.GetString(content);
			}
			return returnValue;
		}

		/// <summary>
		/// Adds the content.
		/// </summary>
		/// <param name="data">The data.</param>
		public void AddContent( string data )
		{
			// ASCII encoding turns non-ASCII characters into '?', one byte per character.
			AddContent(Encoding.ASCII.GetBytes(data));
		}

		/// <summary>
		/// Adds the content.
		/// </summary>
		/// <param name="data">The data.</param>
		public void AddContent(byte[] data)
		{
			this.content.Write(data, 0, data.Length);
		}
		
		/// <summary>
		/// Adds the content.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="start">The start.</param>
		/// <param name="length">The length.</param>
		public void AddContent(byte[] data, int start, int length )
		{
            this.content.Write( data, start, length);
		}

		/// <summary>
		/// Gets the headers.
		/// </summary>
		/// <returns></returns>
		public string GetHeaders()
		{
			StringBuilder headerItem = new StringBuilder();
			
			headerItem.Append( this.title + "\r\n" );
			foreach(KeyValuePair<string, string> nameValue in this.headers)
			{
				// Keys are upper-cased only on output; the stored keys keep their case.
				headerItem.AppendFormat( "{0}: {1}\r\n", nameValue.Key.ToUpper(), nameValue.Value );
			}

			return headerItem.ToString();
		}

		/// <summary>
		/// convert this message into a encodable data stream
		/// </summary>
		/// <returns>response as string</returns>
		public string GetResponseAsString()
		{
            // As a side effect, this sets CONTENT-LENGTH on the message itself. With no content,
            // the header is neither added nor removed.
            if (this.content.Length > 0)
			{
                this.headers["CONTENT-LENGTH"] = this.content.Length.ToString();
			}

			StringBuilder headerItem = new StringBuilder();
			
			headerItem.Append( this.title + "\r\n" );
			foreach(KeyValuePair<string, string> nameValue in this.headers)
			{
				headerItem.AppendFormat( "{0}: {1}\r\n", nameValue.Key.ToUpper(), nameValue.Value );
			}

			// The blank line ends the headers; GetBytes appends the content right after it.
			headerItem.Append( "\r\n" );
			return headerItem.ToString();
		}

		/// <summary>
		/// Gets the bytes representation for sending back to client
		/// </summary>
		/// <returns></returns>
		public byte[] GetBytes()
		{
			string headerString = GetResponseAsString();
			byte[] headerBytes = Encoding.ASCII.GetBytes(headerString);

            if (this.content.Length == 0)
			{
				// no content for the response
				return headerBytes;
			}

			// For example, 40 header bytes and 100 content bytes give 140, and the content is
			// written from offset 40.
			byte[] responseBytes = new byte[headerBytes.Length + this.content.Length];

			headerBytes.CopyTo(responseBytes, 0);
			this.content.Read(responseBytes, headerBytes.Length, 0, this.content.Length );

			return responseBytes;
		}

		#endregion 
	}
}
