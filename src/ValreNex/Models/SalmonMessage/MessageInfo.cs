using System;
using System.Collections.Generic;
using System.Text;

namespace ValreNex.Models.SalmonMessage
{
	/// <summary>
	/// provides a base class for all message types in the Salmon Protocol
	/// </summary>
	[Serializable]
	public class MessageInfo
	{
	    #region Properties and Fields 
		protected string title = "";

		protected Dictionary<string, string> headers = new Dictionary<string, string>();

		protected ContentBuffer content = new ContentBuffer();

		#endregion
		
		#region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the MessageInfo class.
        /// </summary>
		public MessageInfo()
		{

		}
		#endregion 

		#region Methods

		/// <summary>
		/// returns string representation of this instance
		/// </summary>
		/// <returns>string representation of this instance</returns>
		public override string ToString()
		{
			StringBuilder returnString = new StringBuilder();
			if (headers != null && headers.Count > 0)
			{
				foreach (KeyValuePair<string, string> nameValue in headers)
				{
					returnString.Append(String.Format("[{0}] -> '{1}'\r\n", nameValue.Key, nameValue.Value));
				}
			}
			else
			{
				returnString.Append("MessageInfo: no Headers\r\n");
			}
			
            string output = returnString.ToString();
			return output;
		}

        /// <summary>
        /// Indexer to get items within this collection using array index syntax
        /// </summary>
        /// <param name="key">the Key of the header</param>
        /// <returns>the value of the header with the Key</returns>
        public string this[string key]
        {
            get
            {
                string returnVal = null;
                key = key.ToUpper();
                
                if (headers.ContainsKey(key))
                {
                    returnVal = headers[key];
                }

                return returnVal;
            }
            set
            {
                headers[key.ToUpper()] = value;
            }
        }

        /// <summary>
        /// returns true if the header exists in the Message
        /// </summary>
        /// <param name="key">the header Name to find</param>
        public bool ContainsHeader(string key)
        {
            bool returnVal = false;
            
            if (headers.ContainsKey(key.ToUpper()))
            {
                returnVal = true;
            }

            return returnVal;
        }

        /// <summary>
        /// Remove a header from the messageInfo itself
        /// </summary>
        /// <param name="key">Header to remove</param>
        public void RemoveHeader(string key)
        {
            if (headers.ContainsKey(key.ToUpper()))
            {
                headers.Remove(key.ToUpper());
            }
        }
        
        #endregion 
	}

	
}
