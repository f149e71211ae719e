using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;

namespace ValreNex.Models.SalmonMessage
{
	/// <summary>
	/// encapsulates specific data associated with a client request message
	/// </summary>
	[Serializable]
	public class ClientRequestInfo : MessageInfo
	{
		#region Declarations
		private int content_length_remain;
        
        //needed temporarily until header line is complete
		private string header_in_progress = "";

        private State state;
		#endregion
		
		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ClientRequestInfo"/> class.
		/// </summary>
		public ClientRequestInfo()
		{
			this.ValidResponse = null;
			this.IsPersistant = false;
		}
		#endregion
		
		#region Properties

		/// <summary>
		/// response to a valid request
		/// </summary>
		/// <value>valid response</value>
		public ValidatorResponse ValidResponse
		{
			get;
			set;
		}

		/// <summary>
		/// gets or sets the request ident.
		/// </summary>
		/// <value>The request ident.</value>
		public int RequestIdent
		{
			get;
			set;
		}

		/// <summary>
		/// gets or sets the request counter.
		/// </summary>
		/// <value>The request counter.</value>
		public int RequestCounter
		{
			get;
			set;
		}

		/// <summary>
		/// gets or sets a value indicating whether this instance is persistant.
		/// </summary>
		/// <value><c>true</c> if this instance is persistant; otherwise, <c>false</c>.</value>
		public bool IsPersistant
		{
			get;
			set;
		}

		
		/// <summary>
		/// gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		/// <summary>
		/// gets the content.
		/// </summary>
		/// <returns></returns>
		public byte[] GetContent()
		{
			return this.content.ToArray();
		}

		/// <summary>
		/// sets the new content
		/// </summary>
		/// <param name="newContent">buffer to be the new content</param>
		public void SetContent(byte[] newContent)
		{
			this.content = new ContentBuffer();
			this.content.Write(newContent, 0, newContent.Length);
		}

		/// <summary>
		/// Gets the headers.
		/// </summary>
		/// <returns></returns>
		public List<string> GetHeaders()
		{
			List<string> returnList = new List<string>();

            if( headers.Count > 0 )
            {
                foreach(KeyValuePair<string, string> nameValue in headers)
                {
                    string inValue = String.Format( "{0}={1}\n", nameValue.Key, nameValue.Value );
                    returnList.Add(inValue);
                }
            }
			return returnList;
		}

		/// <summary>
		/// Gets the header.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
        public string GetHeader(string name)
        {
            string value = "";
            name = name.ToUpper();

            if( headers.ContainsKey( name ) )
            {
                value = headers[name];
            }
            
            return value;
        }

		/// <summary>
		/// determines whether this instance contains header the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>
		/// 	<c>true</c> if [contains header] [the specified name]; otherwise, <c>false</c>.
		/// </returns>
        public bool ContainsHeader(string name)
        {
            bool returnVal = false;
            
            if( headers.ContainsKey( name.ToUpper() ) )
            {
                returnVal = true;
            }
            
            return returnVal;
        }

		/// <summary>
		/// adds the bytes to the message
		/// </summary>
		/// <param name="data">The data.</param>
		/// <returns>true if the message is complete</returns>
		public bool AddBytes(ref byte[] data, List<string> headerLines, List<string>dupHeaderLines )
        {

			while (this.state != State.Content)
			{
				if (data.Length == 0)
				{
					return false;
				}

				int cr = Array.IndexOf(data, (byte)10);
				if (cr < 0)
				{
					// cr not found so the entire line is in progress
					header_in_progress += Encoding.ASCII.GetString(data);
					return false;
				}

				string aLine = this.header_in_progress + Encoding.ASCII.GetString(data, 0, cr);
				this.header_in_progress = "";

				byte[] remaining = new byte[data.Length - (cr + 1)];  // exclude cr from copy
				if (remaining.Length > 0)
				{
					Array.Copy(data, cr + 1, remaining, 0, data.Length - (cr + 1));
				}
				data = remaining; // update the caller's array
				aLine = aLine.Trim();

				if (headerLines != null)
				{
					headerLines.Add(aLine);
				}

				if (this.state == State.Init)
				{
					if (aLine != "")
					{
						if (aLine.StartsWith("GET"))
						{
							if (aLine.Contains("HTTP/1.1") || aLine.Contains("HTTP/1.0"))
							{
								int start = aLine.IndexOf('/');
								int end = aLine.IndexOf(' ', start);
								this.title = aLine.Substring(start + 1, end - start - 1);

								this.state = State.Headers;
								continue;
							}
						}
                        if (aLine.StartsWith("GET"))
                        {
                            if (aLine.Contains("HTTP/1.1"))
                            {
                                continue;
                            }
                        }
                        if (!aLine.StartsWith("Host"))
                        {
						    this.title = aLine.ToUpper();
						    this.state = State.Headers;
                        }
					}
				}
				else if (this.state == State.Headers)
				{
					if (aLine.Length == 0)
					{
						this.state = State.Content;
						if (this.headers.ContainsKey("CONTENT-LENGTH"))
						{
							int.TryParse(this.headers["CONTENT-LENGTH"], out this.content_length_remain);
						}
						else
						{
							this.content_length_remain = 0;
						}
						break;
					}

					string[] headerItem = aLine.Split(new char[] { ':' }, 2);
					if (headerItem.Length > 1)
					{
					    string name = headerItem[0].Trim().ToUpper();
						if (!this.headers.ContainsKey(name))
						{
							this.headers.Add(name, headerItem[1].Trim());
						}
					}
					else
					{
					    string name = headerItem[0].Trim().ToUpper();
						if (!this.headers.ContainsKey(name))
						{
							this.headers.Add(name, "");
						}
                        else
                        {
                            dupHeaderLines.Add(name);
                        }
					}

					if (this.headers.ContainsKey("PERSIST-CONNECTION"))
					{
						if (this.headers["PERSIST-CONNECTION"] == "true")
						{
							this.IsPersistant = true;
						}
						else
						{
							this.IsPersistant = false;
						}
					}
				}
			}

			if (this.content_length_remain > 0)
			{
				if (data.Length > 0)
				{
					if (data.Length <= this.content_length_remain)
					{
						this.content.Write(data, 0, data.Length);
						this.content_length_remain -= data.Length;
						data = new byte[0];
					}
					else
					{
						this.content.Write(data, 0, this.content_length_remain);
						byte[] remaining = new byte[data.Length - this.content_length_remain];
						Array.Copy(data, this.content_length_remain, remaining, 0, data.Length - this.content_length_remain);
						this.content_length_remain = 0;
						data = remaining;
					}
				}
			}

			return (this.content_length_remain == 0);
		}
		#endregion

		#region Nested Types

		private enum State
		{
			Init, Headers, Content
		} 
		#endregion
	}
}
