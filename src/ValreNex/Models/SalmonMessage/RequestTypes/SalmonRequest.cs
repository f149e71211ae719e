/*
 * Builds the plain-text request messages that go to the data service. Each subclass's Serialize
 * writes a command line, the shared header lines from AddCommonHeaders, its own headers, a
 * CONTENT-LENGTH equal to the body's character count, a blank line, and then the body produced by
 * SymbolLine. The abstract base holds the request counter, id, session GUID, optional date range,
 * buffering flag and symbol list. Callers must add symbols with AddSymbol or AddSymbolRange before
 * calling Serialize, because the body is built from them at that moment. History, full and minute
 * requests take exactly one symbol, end-of-day and realtime requests take any number, and the
 * other requests send no body. SecType derives each symbol line's security-type code from the
 * symbol's form.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ValreNex.Models.SalmonMessage.RequestTypes
{
    /// <summary>
    /// Base of the request types: it keeps the counter, id, session GUID, dates, buffering flag and
    /// symbols that the subclasses' Serialize and SymbolLine read.
    /// </summary>
    public abstract class SalmonRequest : ISalmonRequest
    {
        protected internal byte[] _payload;
        /// <summary>
        /// Symbols in the order they were added; SymbolLine turns each one into a body line.
        /// </summary>
        internal List<string> _genesisSymbol;
        internal string _salmonClientVersion;
        internal string _sessionGUID;
        /// <summary>
        /// _requestCount goes out as REQUEST-NUMBER and _requestId as RequestId; both are stored
        /// exactly as given, with no checks.
        /// </summary>
        internal int _requestCount;
        internal int _requestId;
        /// <summary>
        /// Only the year, month and day of these two dates reach the symbol lines; the time of day
        /// is dropped.
        /// </summary>
        internal DateTime _startDate;
        internal DateTime _stopDate;
        /// <summary>
        /// Read through CanBuffer; it stays false unless a subclass constructor sets it after the
        /// base constructor, as EODRequest and RealtimeRequest do.
        /// </summary>
        internal bool _canBuffer;


        public abstract string Serialize();

        /// <summary>
        /// Used by the dated requests (history, full, end-of-day and minute), whose symbol lines
        /// carry the date range.
        /// </summary>
        public SalmonRequest(int requestCounter, string inSessionGuid, int id, DateTime inStartDate, DateTime inStopDate)
        {
            Initialize(requestCounter, inSessionGuid, id);
            this._startDate = inStartDate;
            this._stopDate = inStopDate;
            this._canBuffer = false;
        }

        /// <summary>
        /// For requests without dates; both dates become DateTime.MinValue, which the date
        /// formatting would write as 00010101.
        /// </summary>
        public SalmonRequest(int requestCounter, string inSessionGuid, int id)
        {
            Initialize(requestCounter, inSessionGuid, id);
            this._startDate = DateTime.MinValue;
            this._stopDate = DateTime.MinValue;
            this._canBuffer = false;
        }

        /// <summary>
        /// Shared by both constructors and run before they set the dates, so it leaves the dates
        /// alone.
        /// </summary>
        private void Initialize(int requestCounter, string inSessionGuid, int id)
        {
            this._requestCount = requestCounter;
            this._payload = null;
            this._genesisSymbol = new List<string>();
            this._requestId = id;
            this._sessionGUID = inSessionGuid;
            // The version text carries its own line break, so AddCommonHeaders can append it as a
            // complete line.
            this._salmonClientVersion = "FRESH-SALMON: 0.3" + Environment.NewLine;
            this._canBuffer = false; // default
        }

        /// <summary>
        /// Determines whether this request can be buffered.
        /// </summary>
        public bool CanBuffer
        {
            get { return this._canBuffer;}
        }

        /// <summary>
        /// Replaces the session GUID. Call it before Serialize, because the CLIENTGUID header (and
        /// KEY in RealtimeRequest) is read from this value at serialize time.
        /// </summary>
        public virtual void Guid(string value) 
        {
            this._sessionGUID = value;
        }

        public virtual int RequestId()
        {
            return this._requestId;
        }

        public virtual string SymbolLine()
        {
            throw new NotImplementedException();
        }
        
        /// <summary>
        /// Appends four lines after the command line, in this order: the version line, CLIENTGUID,
        /// RequestId and REQUEST-NUMBER, each ending in Environment.NewLine.
        /// </summary>
        public void AddCommonHeaders(StringBuilder builder)
        {
            builder.Append(this._salmonClientVersion);
            builder.Append(String.Format("CLIENTGUID: {0}{1}",this._sessionGUID, Environment.NewLine));
            builder.Append(String.Format("RequestId: {0}{1}", this._requestId, Environment.NewLine));
        	builder.Append(String.Format("REQUEST-NUMBER: {0}{1}", this._requestCount, Environment.NewLine));

        }
        
        /// <summary>
        /// Duplicates are kept; in request types that accept several symbols, each added symbol
        /// becomes its own body line.
        /// </summary>
        public void AddSymbol(string inGenesisSymbols)
        {
            this._genesisSymbol.Add(inGenesisSymbols);
        }


        /// <summary>
        /// Appends the items in order; a null list makes List.AddRange throw ArgumentNullException.
        /// </summary>
        public void AddSymbolRange(List<string> genesisSymbols)
        {
            this._genesisSymbol.AddRange(genesisSymbols);
        }


        /// <summary>
        /// Returns the live list rather than a copy, so changes made through it alter what
        /// Serialize sends.
        /// </summary>
        public List<string> GenesisSymbol()
        {
            return this._genesisSymbol;
        }

    }

    /// <summary>
    /// Asks to join the stream, with fixed headers and an empty body.
    /// </summary>
    public class ConnectToStreamingRequest : SalmonRequest
    {
        public ConnectToStreamingRequest(string inClientGuid, string inEntitlements, string inDataServiceId, int requestCount, int requestId): base(requestCount, inClientGuid, requestId)
        {
           
        }

        public override string Serialize()
        {
            StringBuilder requestString = new StringBuilder();
            // This line and the CONNECTTOSTREAMING line end in a literal \r\n; on Windows that
            // equals Environment.NewLine, which the other lines use.
            requestString.Append("REALTIME\r\n");
            this.AddCommonHeaders(requestString);
            requestString.Append("CONNECTTOSTREAMING: true\r\n");
			// CONTENT-LENGTH 0 followed by the blank line ends the message, because there is no
			// body.
			requestString.Append("CONTENT-LENGTH: 0");
			requestString.Append(Environment.NewLine);
			requestString.Append(Environment.NewLine);
			return requestString.ToString();
        }

    }

    /// <summary>
    /// History request for exactly one symbol; the period text given to the constructor is copied
    /// unchanged into the symbol line.
    /// </summary>
    public class HistoryRequest : SalmonRequest
    {
        private HistDataTypes _historyRequestType;
        private string _periodType;



        public HistoryRequest(string inClientGuid, int requestCount, int requestId, DateTime inStartDate, DateTime inStopDate, HistDataTypes requestType, string periodType): 
            base(requestCount, inClientGuid, requestId, inStartDate, inStopDate)
        {
            this._historyRequestType = requestType;
            this._periodType = periodType;
        }

        /// <summary>
        /// Builds the single body line: @, the start and stop dates as yyyyMMdd joined by -, then
        /// ;period;I;, the SecType code, ;, the symbol and ;-1.
        /// </summary>
        public override string SymbolLine()
        {
            // Zero symbols or more than one throw ArgumentException; Serialize calls this method,
            // so the exception comes out of Serialize.
            if (this._genesisSymbol.Count != 1)
			{
				throw new ArgumentException("Only one Symbol per Minute Request");
			}

			StringBuilder requestString = new StringBuilder();

            string symbolLine;
			string salmonString = this._genesisSymbol[0];
			
            symbolLine = SecType.SecurityType(salmonString);
			


            requestString.Append("@");
            // The formats "0000" and "00" zero-pad, so each date always takes eight digits; for
            // example, month 3 is written as 03.
            requestString.Append(this._startDate.Year.ToString("0000"));
            requestString.Append(this._startDate.Month.ToString("00"));
            requestString.Append(this._startDate.Day.ToString("00"));
            requestString.Append("-");
            requestString.Append(this._stopDate.Year.ToString("0000"));
            requestString.Append(this._stopDate.Month.ToString("00"));
            requestString.Append(this._stopDate.Day.ToString("00"));

            // EOD, MINUTE and FULL all write the same ;period;I; segment; any other HistDataTypes
            // value throws ArgumentException.
            if (this._historyRequestType == HistDataTypes.EOD)
            {
                requestString.Append(String.Format(";{0};I;", this._periodType));
            }    
            else if (this._historyRequestType == HistDataTypes.MINUTE)
            {
                requestString.Append(String.Format(";{0};I;", this._periodType));
            }
            else if (this._historyRequestType == HistDataTypes.FULL)
            {
                requestString.Append(String.Format(";{0};I;", this._periodType));      
            }
            else
            {
                throw new ArgumentException(string.Format("_historyRequestType Unknown {0}", this._historyRequestType.ToString()));
            }
            requestString.Append(symbolLine);
			requestString.Append(";");
			requestString.Append(salmonString);
			// History lines end in ;-1, whereas the other dated symbol lines end in ;0.
			requestString.Append(";-1");
			requestString.Append(Environment.NewLine);

			return requestString.ToString();
        }

        /// <summary>
        /// Whatever the history type, the command line is REX, followed by the EOD: true,
        /// REQUEST-TYPE: EOD and ISHISTORY headers; only MINUTE also adds TICK_VALS.
        /// </summary>
        public override string Serialize()
        {
            
            StringBuilder requestString = new StringBuilder();

            requestString.Append("REX");
            requestString.Append(Environment.NewLine);
            requestString.Append("EOD: true");
            requestString.Append(Environment.NewLine);
            
            this.AddCommonHeaders(requestString);

            requestString.Append("REQUEST-TYPE: EOD");
            requestString.Append(Environment.NewLine);
            requestString.Append("ISHISTORY: true");
            requestString.Append(Environment.NewLine);

            if (this._historyRequestType == HistDataTypes.MINUTE)
            {
                requestString.Append("TICK_VALS: true");
                requestString.Append(Environment.NewLine);
            }

            // The body is built before the headers are finished so that its length can go into
            // CONTENT-LENGTH; that count is in characters and includes the trailing line break.
            string symbolLines = this.SymbolLine();
            requestString.Append(String.Format("CONTENT-LENGTH: {0}", symbolLines.Length));
            requestString.Append(Environment.NewLine);
            // This is the empty line that separates the headers from the body, which follows
            // directly after it.
            requestString.Append(Environment.NewLine);
            requestString.Append(symbolLines);

            return requestString.ToString();
        }
    }

    /// <summary>
    /// Full-detail request for exactly one symbol, sent with the COMPRESS: true header.
    /// </summary>
    public class FullRequest : SalmonRequest
    {
        public FullRequest(string inClientGuid, int requestCount, int requestId, DateTime inStartDate, DateTime inStopDate):
            base(requestCount, inClientGuid, requestId, inStartDate, inStopDate)
        {
        }

        /// <summary>
        /// Has the same shape as the other single-symbol lines, using the fixed segment ;T;X; for
        /// FX symbols and ;T;I; for all others, and ending in ;0.
        /// </summary>
        public override string SymbolLine()
        {
			if (_genesisSymbol.Count != 1)
			{
				throw new ArgumentException("Only one Symbol per Minute Request");
			}

            StringBuilder requestString = new StringBuilder();
            
			string symbolLine;
			string salmonString = _genesisSymbol[0];
            bool fxLineWanted = false;

			symbolLine = SecType.SecurityType(salmonString);
			
			// The FX test reads the same SecType code that is later written into the line.
			if (symbolLine == "FX")
			{
				fxLineWanted = true;
			}

			// add start date
            requestString.Append("@");
            requestString.Append(this._startDate.Year.ToString("0000"));
            requestString.Append(this._startDate.Month.ToString("00"));
            requestString.Append(this._startDate.Day.ToString("00"));
			requestString.Append("-");
			
			// add end date
            requestString.Append(this._stopDate.Year.ToString("0000"));
            requestString.Append(this._stopDate.Month.ToString("00"));
            requestString.Append(this._stopDate.Day.ToString("00")); 


			// add request type
			if (fxLineWanted)
			{
                requestString.Append(";T;X;");
			}
			else
			{
                requestString.Append(";T;I;");
			}


			requestString.Append(symbolLine);
			requestString.Append(";");
			requestString.Append(salmonString);
			requestString.Append(";0");
			requestString.Append(Environment.NewLine);
            
			return requestString.ToString();
        }


        public override string Serialize()
        {

            StringBuilder requestString = new StringBuilder();

            requestString.Append("REX");
            requestString.Append(Environment.NewLine);
            requestString.Append("FULL: true");
            requestString.Append(Environment.NewLine);
            requestString.Append("COMPRESS: true");
            requestString.Append(Environment.NewLine);
            this.AddCommonHeaders(requestString);
            requestString.Append("REQUEST-TYPE: FULL");
            requestString.Append(Environment.NewLine);
           

			string symbolLines = this.SymbolLine();
            requestString.Append(String.Format("CONTENT-LENGTH: {0}", symbolLines.Length));
			requestString.Append(Environment.NewLine);
			requestString.Append(Environment.NewLine);
            requestString.Append(symbolLines);

			return requestString.ToString();
        }
    }

    /// <summary>
    /// Shutdown message: the SHUTDOWN command line, an empty SHUTDOWN: header, the common headers,
    /// and no body.
    /// </summary>
    public class StopRequest : SalmonRequest
    {


        public StopRequest(string inClientGuid, int requestCount, int requestId): base(requestCount, inClientGuid, requestId)
        {
        }

        public override string Serialize()
        {

            StringBuilder requestString = new StringBuilder();

            requestString.Append("SHUTDOWN");
            requestString.Append(Environment.NewLine);
            requestString.Append("SHUTDOWN:");
            requestString.Append(Environment.NewLine);
            this.AddCommonHeaders(requestString);
            requestString.Append("CONTENT-LENGTH: 0");
            requestString.Append(Environment.NewLine);
            requestString.Append(Environment.NewLine);
			
            return requestString.ToString();
        }
    }

    /// <summary>
    /// End-of-day request; it is the only dated type that takes many symbols, which all share one
    /// date range, and it can be buffered.
    /// </summary>
    public class EODRequest : SalmonRequest
    {

        public EODRequest(string inClientGuid, int requestCount, int requestId, DateTime inStartDate, DateTime inStopDate):
            base(requestCount, inClientGuid, requestId, inStartDate, inStopDate)
        {
            // Set after the base constructor has run, because that constructor resets the flag to
            // false.
            this._canBuffer = true;
        }

        public override string SymbolLine()
        {
			StringBuilder requestString = new StringBuilder();

            string symbolLine;
			
            foreach (string salmonString in this._genesisSymbol)
            {
                requestString.Append("@");
                requestString.Append(this._startDate.Year.ToString("0000"));
                requestString.Append(this._startDate.Month.ToString("00"));
                requestString.Append(this._startDate.Day.ToString("00"));
                requestString.Append("-");
                requestString.Append(this._stopDate.Year.ToString("0000"));
                requestString.Append(this._stopDate.Month.ToString("00"));
                requestString.Append(this._stopDate.Day.ToString("00"));
                requestString.Append(";D;I;");

                // Each symbol is typed separately, so one request can mix codes, for example a
                // stock line with S and an index line with I.
                symbolLine = SecType.SecurityType(salmonString);
				
				requestString.Append(symbolLine);
				requestString.Append(";");
				requestString.Append(salmonString);
				requestString.Append(";0");
				requestString.Append(Environment.NewLine);
            }
            return requestString.ToString();
        }


        public override string Serialize()
        {

            StringBuilder requestString = new StringBuilder();

            requestString.Append("REX");
            requestString.Append(Environment.NewLine);
            requestString.Append("EOD: true");
            requestString.Append(Environment.NewLine);
            
            this.AddCommonHeaders(requestString);
			
            requestString.Append("REQUEST-TYPE: EOD");
            requestString.Append(Environment.NewLine);

            string symbolLines = this.SymbolLine();
            requestString.Append(String.Format("CONTENT-LENGTH: {0}", symbolLines.Length));
			requestString.Append(Environment.NewLine);
			requestString.Append(Environment.NewLine);
            requestString.Append(symbolLines);
			
			
            return requestString.ToString();
        }
    }

    /// <summary>
    /// Minute-bar request for exactly one symbol.
    /// </summary>
    public class MinuteRequest : SalmonRequest
    {
        public MinuteRequest(string inClientGuid, int requestCount, int requestId, DateTime inStartDate, DateTime inStopDate):
            base(requestCount, inClientGuid, requestId, inStartDate, inStopDate)
        {
        }

        /// <summary>
        /// Works like FullRequest.SymbolLine, except that the segment is ;1;X; for FX symbols and
        /// ;1;I; for all others.
        /// </summary>
        public override string SymbolLine()
        {
			if (this._genesisSymbol.Count != 1)
			{
				throw new ArgumentException("Only one Symbol per Minute Request");
			}

			StringBuilder requestString = new StringBuilder();

			string symbolLine;
			string salmonString = this._genesisSymbol[0];
			bool fxLineWanted = false; 
					
            symbolLine = SecType.SecurityType(salmonString);
			
			if (symbolLine == "FX")
			{
				fxLineWanted = true;
			}

			// add start date
            requestString.Append("@");
            requestString.Append(this._startDate.Year.ToString("0000"));
            requestString.Append(this._startDate.Month.ToString("00"));
            requestString.Append(this._startDate.Day.ToString("00"));
			requestString.Append("-");
			
			// add end date
            requestString.Append(this._stopDate.Year.ToString("0000"));
            requestString.Append(this._stopDate.Month.ToString("00"));
            requestString.Append(this._stopDate.Day.ToString("00")); 


			// add request type
			if (fxLineWanted)
			{
				requestString.Append(";1;X;");
			}
			else
			{
				requestString.Append(";1;I;");
			}

			
			requestString.Append(symbolLine);
			requestString.Append(";");
			requestString.Append(salmonString);
			requestString.Append(";0");
			requestString.Append(Environment.NewLine);
            
			return requestString.ToString();
        }

        public override string Serialize()
        {

            StringBuilder requestString = new StringBuilder();

            requestString.Append("REX");
            requestString.Append(Environment.NewLine);
            requestString.Append("MINUTE: true");
            requestString.Append(Environment.NewLine);
            
            this.AddCommonHeaders(requestString);

            requestString.Append("REQUEST-TYPE: MINUTE");
            requestString.Append(Environment.NewLine);

			string symbolLines = this.SymbolLine();
            requestString.Append(String.Format("CONTENT-LENGTH: {0}", symbolLines.Length));
			requestString.Append(Environment.NewLine);
			requestString.Append(Environment.NewLine);
            requestString.Append(symbolLines);

			
            return requestString.ToString();
        }
    }

    /// <summary>
    /// Adds or removes streaming symbols through the given splitter address; isRemove chooses
    /// which.
    /// </summary>
    public class RealtimeRequest : SalmonRequest
    {
        private bool _isRemove;
        private string _splitterIp;
        

        public RealtimeRequest(string inClientGuid, int requestCount, int requestId, string splitterIp, bool isRemove)
            : base(requestCount, inClientGuid, requestId)
        {
            this._isRemove = isRemove;
            this._splitterIp = splitterIp;
            this._canBuffer = true;
        }

        /// <summary>
        /// An add writes symbol;0 on each line, while a removal writes the bare symbol; for
        /// example, ABC;0 versus ABC.
        /// </summary>
        public override string SymbolLine()
        {
            StringBuilder requestString = new StringBuilder();

            foreach (string salmonString in this._genesisSymbol)
            {
                requestString.Append(salmonString);

                if (!this._isRemove)
                {
                   requestString.Append(";0");
                }
                requestString.Append(Environment.NewLine);
            }
            return requestString.ToString();
        }

        public override string Serialize()
        {
            StringBuilder requestString = new StringBuilder();
            //assemble header

            // the first line
           requestString = new StringBuilder();
            requestString.Append("REALTIME");
            requestString.Append(Environment.NewLine);
            this.AddCommonHeaders(requestString);
            // SPLITTER carries the address passed to the constructor, and KEY repeats the session
            // GUID already sent as CLIENTGUID.
            requestString.Append(String.Format("SPLITTER: {0}", this._splitterIp));
            requestString.Append(Environment.NewLine);
            requestString.Append(String.Format("KEY: {0}{1}", this._sessionGUID, Environment.NewLine));

            // REMOVE: true marks the whole message as a removal; without it, the lines are
            // subscriptions.
            if (this._isRemove)
            {
                requestString.Append("REMOVE: true");
                requestString.Append(Environment.NewLine);
            }

			string symbolLines = this.SymbolLine();
            requestString.Append(String.Format("CONTENT-LENGTH: {0}", symbolLines.Length));
			requestString.Append(Environment.NewLine);
			requestString.Append(Environment.NewLine);
            requestString.Append(symbolLines);
			

            return requestString.ToString();
        }
    }

    public class RemoveRequest : SalmonRequest
    {
        public RemoveRequest(string inClientGuid, string inEntitlements, string inDataServiceId, int requestCount, int requestId)
            : base(requestCount, string.Empty, requestId)
        {
        }

        public override string Serialize()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Derives a short security-type code from the symbol's form; the checks run in order and the
    /// first match wins.
    /// </summary>
    public class SecType
    {

	    public static string SecurityType(string genesisSymbol)
	    {
		    int testIndex;
		    string symbolLine = "S";

		    // The symbol must not be empty: indexing position 0 of an empty string throws
		    // IndexOutOfRangeException, and a null symbol throws NullReferenceException.
		    if (genesisSymbol[0] == '$')
		    {
			    int indexOfMinus = genesisSymbol.IndexOf("-");
			    testIndex = indexOfMinus;
			    // A leading $ with a - at index 3 or later gives FX, so $AB-C gives FX; a leading
			    // $ with no -, or with an earlier one such as $A-B, gives I.
			    if (indexOfMinus > 2 && testIndex > 0) 
				    symbolLine = "FX";
			    else
				    symbolLine = "I";
		    }
		    else if (genesisSymbol.IndexOf("-") > 0)
		    {
			    testIndex = genesisSymbol.IndexOf(" ");
			    if (testIndex > 0 || (testIndex = genesisSymbol.IndexOf("*/*")) > 0)
				    symbolLine = "FO";
			    else
				    symbolLine = "F";
		    }
		    else if (genesisSymbol.Length == 5 && genesisSymbol[4] == 'X')
		    {
			    // Reached only when there is no leading $ and no - after index 0: a five-character
			    // symbol ending in X, such as ABCDX, gives M.
			    symbolLine = "M";
		    }
		    else if ((testIndex = genesisSymbol.IndexOf(" ")) > 0)
		    {
			    // A space after the first character gives SO, as in ABC D; anything that matches
			    // no rule stays S.
			    symbolLine = "SO";
		    }
		    else
			    symbolLine = "S";

		    return symbolLine;
	    }
    }

    /// <summary>
    /// Sends the client GUID, service id, entitlements, and machine and product details; this
    /// message has no body.
    /// </summary>
    public class SetClientGuidRequest : SalmonRequest
    {
        private string _entitlements;
        private string _dataServiceId;
        private string _machineId;
        private string _password;
        private string _product;
        private string _build;
        private string _operatingSystem;

        public SetClientGuidRequest(string inClientGuid, string inEntitlements, string inDataServiceId, string machineId, string password, string product, string build, string operatingSystem, int requestCount, int requestId)
            : base(requestCount, string.Empty, requestId)
        {
            _entitlements = inEntitlements;
            // The base constructor received an empty session GUID; because this assignment runs
            // after it, the CLIENTGUID header carries inClientGuid.
            this._sessionGUID = inClientGuid;
            this._dataServiceId = inDataServiceId;
            this._machineId = machineId;
            this._password = password;
            this._product = product;
            this._build = build;
            this._operatingSystem = operatingSystem;
        }

        public override string Serialize()
        {
            StringBuilder requestString = new StringBuilder();
            requestString.Append("CLIENTGUID");
            requestString.Append(Environment.NewLine);;
            this.AddCommonHeaders(requestString);
            requestString.Append("SERVICEID: ");
            requestString.Append(this._dataServiceId);
            requestString.Append(Environment.NewLine);;
            requestString.Append("ENTITLEMENTS: ");
            requestString.Append(this._entitlements);
            requestString.Append(Environment.NewLine);
            requestString.Append(String.Format("MACHINEID: {0}{1}", this._machineId, Environment.NewLine));
            requestString.Append(String.Format("PASSWORD: {0}{1}", this._password, Environment.NewLine));
            requestString.Append(String.Format("PRODUCT: {0}{1}", this._product, Environment.NewLine));
            requestString.Append(String.Format("BUILD: {0}{1}", this._build, Environment.NewLine));
            requestString.Append(String.Format("OPERATINGSYSTEM: {0}{1}", this._operatingSystem, Environment.NewLine));
            // ISPHONE and REQUESTTYPE are fixed values that no constructor argument changes.
            requestString.Append("ISPHONE: true");
            requestString.Append(Environment.NewLine);;
            requestString.Append("REQUESTTYPE: BASE");
            requestString.Append(Environment.NewLine);;
            requestString.Append("CONTENT-LENGTH: 0");
            requestString.Append(Environment.NewLine);;
            requestString.Append(Environment.NewLine);

            return requestString.ToString();
        }
    }

    /// <summary>
    /// Asks for the symbol list; metaRequest and exchangeSyms control optional headers.
    /// </summary>
    public class SymbolsRequest : SalmonRequest
    {
        bool _metaRequest;
        bool _exchangeSyms;



        public SymbolsRequest(string inClientGuid, int requestCount, int requestId, bool metaRequest, bool exchangeSyms)
            : base(requestCount, inClientGuid, requestId)
        {
            this._metaRequest = metaRequest;
            this._exchangeSyms = exchangeSyms;
        }

        public override string Serialize()
        {
            StringBuilder requestString = new StringBuilder();

            requestString.Append("SYMBOLS");
            requestString.Append(Environment.NewLine);
            // SYMBOLMETA is written without a line break. When EXCHSYMS is wanted, a line break is
            // added before it, and the break after the if statement ends whichever header came
            // last.
            requestString.Append(String.Format("SYMBOLMETA: {0}", this._metaRequest ? 1:0));

            if (_exchangeSyms == true)
            {
                requestString.Append(Environment.NewLine);
                requestString.Append("EXCHSYMS: 1");
            }
            
            requestString.Append(Environment.NewLine);

            // Here the common headers come after the type-specific ones, unlike in the other
            // requests.
            this.AddCommonHeaders(requestString);
            requestString.Append("CONTENT-LENGTH: 0");
			requestString.Append(Environment.NewLine);
			requestString.Append(Environment.NewLine);


            return requestString.ToString();
        }
    }
}
