/*
 * Builds an application configuration from tab-separated text lines. The first line holds the
 * real-time id, comma-separated entitlement codes, tilde-separated servers, the start symbol and
 * an optional next group id. Later "[Brokers]" and "[Accounts]" sections become Broker and Account
 * lists. Both text constructors first run the default constructor and then Load, which fills the
 * scalar settings before LoadAccountDetails sets the mode and reads the two sections.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MathLib;

using ValreNex.OptionNavigator.CoreResources;

using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Client.OEControl
{	
	public class Configuration
	{
		/// <summary>
		/// Starts with empty lists, so a later Load appends brokers and accounts. OptionControlMode
		/// is not set here and keeps its enum default unless the entitlements contain OPTNAV.
		/// </summary>
		public Configuration( )
		{
			Accounts = new List<Account>();
			Brokers = new List<Broker>();
			EntitlementCodes = string.Empty;
			RealTimeId = "0";
			ServerStrings = new List<string>();
			StartSymbol = string.Empty;
			NextGroupID = 0;
		}

		/// <summary>
		/// Reads the stream to its end into a list and then parses it exactly like the list
		/// constructor; the reader is left open.
		/// </summary>
		public Configuration( StreamReader reader ) : this()
		{
			List<string> stringList = new List<string>();

			for ( string line = reader.ReadLine(); line != null; line = reader.ReadLine() )
				stringList.Add( line );
        
			Load( stringList );
		}

		public Configuration( List<string> lstrLines ) : this()
		{
			Load( lstrLines );
		}

		#region Public Methods
		public List<Account> Accounts
		{
			get { return _accounts; }
			set { _accounts = value; }
		}

		public List<Broker> Brokers
		{
			get { return _brokers; }
			set { _brokers = value; }
		}

		public string EntitlementCodes
		{
			get { return _strEntitlements; }
			set { _strEntitlements = value; }
		}

		public OptionNavMode OptionControlMode
		{
			get { return _optionNavMode; }
			set { _optionNavMode = value; }
		}

		public string RealTimeId
		{
			get { return _strRealTimeId; }
			set { _strRealTimeId = value; }
		}

		public List<string> ServerStrings
		{
			get { return _lstrServerStrings; }
			set { _lstrServerStrings = value; }
		}

		public string StartSymbol
		{
			get { return _strStartingSymbol; }
			set { _strStartingSymbol = value; }
		}

		public int NextGroupID
		{
			get { return _iNextGroupId; }
			set { _iNextGroupId = value; }
		}

		public void Load( List<string> lstrLines )
		{
			// Only the first line carries the scalar settings; fewer than four tab fields there
			// throws IndexOutOfRangeException. Brokers and accounts are appended rather than
			// replaced, so calling Load twice duplicates them.
			string[] lines = lstrLines[ 0 ].Split( '\t' );
			RealTimeId = lines[ 0 ];
			EntitlementCodes = lines[ 1 ];
			ServerStrings = ParseServerStrings( lines[ 2 ], "~" );
			StartSymbol = lines[ 3 ];

			//The Portfolio GroupID was added later.
			//If it's not there, then just initialize it to 0.
			NextGroupID = ( lines.Length > 4 && lines[ 4 ].Length > 0 ) ? lines[ 4 ].ToInteger() : 0;

			LoadAccountDetails( lines[ 1 ], lstrLines );
		}
        
		/*
		* Server = server1:port1~server2:port2~server3:port3~serverN:portN
		* We need to split each of the tokens.
		*/
		private List<string> ParseServerStrings( string strServers, string strDelimiter )
		{
			List<string> lstrParsedString = new List<string>();
			// The first character is dropped before splitting, so "~a:1~b:2" yields "a:1" and
			// "b:2". An empty servers field makes Substring throw ArgumentOutOfRangeException.
			lstrParsedString.AddRange( strServers.Substring( 1 ).Split( strDelimiter.ToCharArray() ) );

			return lstrParsedString;
		}

		private void LoadAccountDetails( string strEntitlementCodes, List<string> lstrLines )
		{
			// The mode changes only on an exact, case-sensitive "OPTNAV" token; "optnav" or "
			// OPTNAV" leaves it unchanged.
			string[] lstrEntitlements = strEntitlementCodes.Split( new char[] { ',' } );

			foreach ( string entitlement in lstrEntitlements )
			{
				if ( entitlement == "OPTNAV" )
				{
					OptionControlMode = OptionNavMode.Full_RT;						//default
					break;
				}
			}

			// IndexOf finds the first line that equals "[Brokers]" exactly. Each section must end
			// with a line that is exactly "END", or the index runs past the list and throws.
			int iBrokerIndex = lstrLines.IndexOf( "[Brokers]" );
			if ( iBrokerIndex == -1 )
				throw new ArgumentException( "Missing [Brokers] block from configuration." );
			iBrokerIndex += 2;				// skip over the "[Brokers]" and "ID/Name/UserID" lines

			//For Brokers
			while ( lstrLines[ iBrokerIndex ] != "END" )
			{
				string[] lstrItems = lstrLines[ iBrokerIndex ].Split( '\t' );
				// The fallback expiry is the whole number of days from 1 January 1900 to now, plus
				// two, kept as a string.
				string strExpireDate = ( ( int ) ( DateTime.Now - new DateTime( 1900, 1, 1 ) ).TotalDays + 2 ).ToString();	//Add two to be secure about leap year day

				//Force to fail if the configuration wasn't updated
				int iPort = 7000;
				// Lines with four or fewer tab fields are skipped but still advance the index.
				// Field 2 gives the account make and falls back to 4 when it is not an integer.
				if ( lstrItems.Length > 3 )
				{
					int iAccountMake;

					if ( !int.TryParse( lstrItems[ 2 ], out iAccountMake ) )
						iAccountMake = 4;

					string strTemp = lstrItems[ 3 ];
					// Field 3 packs the expiry followed by a four-digit port: "450007001" gives
					// expiry "45000" and port 7001. A value of four characters or fewer keeps both
					// defaults, and a non-numeric tail makes int.Parse throw.
					if ( strTemp.Length > 4 )
					{
						strExpireDate = strTemp.Substring( 0, strTemp.Length - 4 );
						iPort = int.Parse( strTemp.Substring( strTemp.Length - 4 ) );
					}

					Broker broker = new Broker( int.Parse( lstrItems[ 0 ] ), lstrItems[ 1 ], strExpireDate, iPort, iAccountMake );
					Brokers.Add( broker );
				}

				iBrokerIndex++;
			}

			int iAccountIndex = lstrLines.IndexOf( "[Accounts]" );
			if ( iAccountIndex == -1 )
				throw new ArgumentException( "Missing [Accounts] block from configuration." );
			iAccountIndex += 2;				// skip over the "[Accounts]" and "ID/Name/Broker/Balance" lines

			while ( lstrLines[ iAccountIndex ] != "END" )
			{
				// Fields 0 to 5 and 7 are read, so each account line needs at least eight tab
				// fields.
				string[] lstrItems = lstrLines[ iAccountIndex ].Split( '\t' );

				int iBrokerNumber = 0;
				// These TryParse checks give clear messages before the constructor call parses the
				// same fields again.
				if ( !int.TryParse( lstrItems[ 2 ], out iBrokerNumber ) )
					throw new ArgumentException( "Failed to retrieve BrokerNumber from Account in configuration." );

				decimal mAccountBalance = 0;
				if ( !decimal.TryParse( lstrItems[ 3 ], NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out mAccountBalance ) )
					throw new ArgumentException( "Failed to retrieve AccountBalance from Account in configuration." );

				// Type and status are numeric casts of fields 4 and 5. The fill mode is matched by
				// enum name in field 7, ignoring case, and an unknown name throws.
				Account account = new Account( lstrItems[ 0 ], lstrItems[ 1 ], int.Parse( lstrItems[ 2 ] ), lstrItems[ 3 ].SafeParseDecimal( decimal.MinValue, -1, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat ), ( AccountType )( int ) int.Parse( lstrItems[ 4 ] ),
					                (AccountStatus)(int)int.Parse(lstrItems[5]), (FillMatchMode)Enum.Parse(typeof(FillMatchMode), lstrItems[7], true));
				Accounts.Add( account );

				iAccountIndex++;
			}
		}
		#endregion

		#region Data Members
		private List<Account> _accounts;
		private List<Broker> _brokers;
		private string _strEntitlements;
		private OptionNavMode _optionNavMode;
		private string _strRealTimeId;
		private List<string> _lstrServerStrings;
		private string _strStartingSymbol;
		private int _iNextGroupId;
		#endregion
	}
}
