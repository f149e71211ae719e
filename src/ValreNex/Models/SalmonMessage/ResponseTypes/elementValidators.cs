/*
 * Holds reply data for a streaming connection: a splitter IP kept as given and a client GUID
 * rebuilt into four eight-character groups. EODResponse is an empty type. Both values are set only
 * in the constructor and are exposed read-only.
 */
using System;
using System.Diagnostics;

namespace ValreNex.Models.SalmonMessage.ResponseTypes

{
    public class ConnectToStreamingResponse
    {
        private string _splitterIP;
        public string SplitterIP
        {
	        [DebuggerStepThrough]
	        get { return this._splitterIP; }
        }
        private string _clientGUID;
        public string ClientGUID 
        {
            [DebuggerStepThrough]
            get { return this._clientGUID; }
        }

        [DebuggerStepThrough]
        public ConnectToStreamingResponse(string splitterIP, string clientGUID)
        {
            this._splitterIP = splitterIP;
            // Dashes are stripped first, so where any dashes sit in the input does not matter.
            // Only the remaining characters are counted.
            this._clientGUID = clientGUID.Replace("-", "");

            // Any other length throws before regrouping, so the Substring calls below never run
            // past the end.
            if (this._clientGUID.Length != 32)
                throw new ArgumentException("invalid guid");
            
            // put the guid back together
            this._clientGUID = this._clientGUID.Substring(0, 8) + "-" + this._clientGUID.Substring(8, 8) + "-" + this._clientGUID.Substring(16, 8) + "-" + this._clientGUID.Substring(24, 8);
        }

    }

    public class EODResponse
    {
        public EODResponse()
        {
        }
    }
}
