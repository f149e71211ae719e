/*
 * Defines the WCF service contract that clients call for session login and logoff, instrument
 * structure lookups, option series retrieval, spread scans, price and volatility data, and profile
 * and log maintenance. The known-type list lets the serializer handle those concrete market types
 * wherever they travel in place of a declared base type. Several operations return extra results
 * through out parameters, which WCF carries back in the reply message. Two enums choose the kind
 * of spread a scan looks for and name the criteria that filters can test.
 */
using System;
using System.Collections.Generic;
using ValreNex.Models.SharedModels;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.Utility.InstrumentLib.Options.Spreads;
using Spread = ValreNex.Utility.InstrumentLib.Options.Spreads.Spread;

namespace ValreNex.OptionNavigator.Server.Common
{
	/// <summary>
	/// The namespace becomes part of every message's XML, so clients generated against this
	/// contract must use the same value or their calls will not match.
	/// </summary>
	[System.ServiceModel.ServiceContract( Namespace = "http://ValreNex.OptionNavigator" )]
	[System.ServiceModel.ServiceKnownType( typeof( Option ) )]
	[System.ServiceModel.ServiceKnownType( typeof( OptionSeries ) )]
	[System.ServiceModel.ServiceKnownType( typeof( Future ) )]
	[System.ServiceModel.ServiceKnownType( typeof( Equity ) )]
	[System.ServiceModel.ServiceKnownType( typeof( OptionDeliverables ) )]
	[System.ServiceModel.ServiceKnownType( typeof( DeliverableSecurity ) )]
	[System.ServiceModel.ServiceKnownType( typeof( ContractMultiplier ) )]
	[System.ServiceModel.ServiceKnownType( typeof( OptionSeriesDescriptor ) )]
	[System.ServiceModel.ServiceKnownType( typeof( OptionPricingInfo ) )]
	[System.ServiceModel.ServiceKnownType( typeof( Greeks ) )]
	public interface IOptionNavigatorService
	{
		[System.ServiceModel.OperationContract]
		bool Login( string id );

		[System.ServiceModel.OperationContract]
		void Logoff();

		[System.ServiceModel.OperationContract]
		FutureProduct GetFutureStructure( string ticker );

		[System.ServiceModel.OperationContract]
		Equity GetEquityStructure( string ticker );

		[System.ServiceModel.OperationContract]
		List<OptionSeriesDescriptor> GetOptionSeriesDescriptors( string underlyingSymbol, DateTime atDate );

		/// <summary>
		/// WCF needs each operation name in a contract to be unique, so this variant has its own
		/// name. It runs the same query and also returns the underlying securities through the out
		/// list.
		/// </summary>
		[System.ServiceModel.OperationContract]
		List<OptionSeriesDescriptor> GetOptionSeriesDescriptors2( string underlyingSymbol, DateTime atDate, out List<Security> underlyingSecurities );

		[System.ServiceModel.OperationContract]
		List<OptionSeries> GetOptionSeries( List<OptionSeriesDescriptor> descriptors );

		[System.ServiceModel.OperationContract]
		ScanResult Scan( ScanSpreadType type, Spread.SpreadSide direction, StrikeValues strikes, FilterSpecs filters, string[] symbols, int maxResults );

		/// <summary>
		/// Takes the same arguments as Scan plus an expiration span.
		/// </summary>
		[System.ServiceModel.OperationContract]
		ScanResult Scan2( ScanSpreadType type, Spread.SpreadSide direction, StrikeValues strikes, FilterSpecs filters, string[] symbols, int maxResults, int expirationSpan );

		[System.ServiceModel.OperationContract]
		Dictionary<string, Prices> RefreshPrices( string underlying );

		[System.ServiceModel.OperationContract]
		void RefreshTables( int table );

		[System.ServiceModel.OperationContract]
		void RemLog( int code, string p1, string p2, string p3 );

		[System.ServiceModel.OperationContract]
		void ResetProfile( uint fromID, uint toID );

		[System.ServiceModel.OperationContract]
		string[] GetProfiles( uint fromID, uint toID );

		[System.ServiceModel.OperationContract]
		void FlushLog();

		//DATA SERVICE
		// Client methods
		[System.ServiceModel.OperationContract]
		Dictionary<string, Security> GetSecurityList( List<string> symbolList, DateTime lastUpdated );

		[System.ServiceModel.OperationContract]
		Security[] GetPriceData( string symbol, DateTime beginDate, DateTime endDate );

		[System.ServiceModel.OperationContract]
		Dictionary<string, Security> GetSecurityHistory( List<string> symbolList, DateTime symbolDate, DateTime quoteDate );

		[System.ServiceModel.OperationContract]
		List<Security> HistoricalPricesForSymbol( string symbol, DateTime beginDate, DateTime endDate );

		[System.ServiceModel.OperationContract]
		bool GetVolatilitiesOnly( string symbol, out HVHistory hvHistory, out IVHistory ivHistory );

		/// <summary>
		/// This is the wire type from this namespace, not the model-layer class of the same name
		/// that its Convert method produces.
		/// </summary>
		[System.ServiceModel.OperationContract]
		Server.Common.VolatilityHistory GetVolatilities( string symbol );

		[System.ServiceModel.OperationContract]
		OptionATMQuote GetATMQuote( string symbol );

		[System.ServiceModel.OperationContract]
		bool GetSymbolChanges( DateTime fromDate, DateTime toDate, out List<string> retiredSymbols, out List<string> newSymbols );

		/// <summary>
		/// Each key pairs a symbol with a date, so one symbol can appear several times with
		/// different dates, and each pair maps to its own security.
		/// </summary>
		[System.ServiceModel.OperationContract]
		Dictionary<KeyValuePair<string, DateTime>, Security> GetSecurityAsFilled( List<KeyValuePair<string, DateTime>> symbolList, DateTime lastUpdated );
	}

	/// <summary>
	/// These enums cross the wire by member name, so renaming a member breaks existing clients.
	/// Adding a member can also fail on clients that do not know it.
	/// </summary>
	public enum ScanSpreadType
	{
		Single,
		Straddle,
		Strangle,
		Vertical,
		Ratio,
		Back,
		Butterfly,
		ButterflyIron,
		Condor,
		CondorIron,
		Calendar,
		Covered
	}

	/// <summary>
	/// Names the criterion a scan filter tests. Each member is matched by name on both ends of the
	/// service.
	/// </summary>
	public enum FilterType
	{
		Expiration,
		ExpirationShort,
		ExpirationLong,
		HistoricalVolatility,
		ImpliedVolatility,
		TradeCost,
		TradeRisk,
		TradeMaxReward,
		TradeRiskRewardRatio,
		OptionBid,
		OptionAsk,
		LiquidVolume,
		LiquidOpenInterest,
		StandardDeviation,
		ProbabilityProfit,
		ExpectedProfit,
		Delta,
		Theta,
		Gamma,
		Rho,
		Vega,
		DaysToEarnings
	}
}
