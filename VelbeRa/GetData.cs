/*
 * Requests two sets of trade signal rows from a web service client, converts each returned row
 * into one or two display records and appends the kept records to two public lists. GenerateTrades
 * and GenerateGmajTrades store an edition name and start an asynchronous call. The matching
 * completion handler then parses the row's strings, splits a row carrying both a buy and a sell
 * signal into a Buy record followed by a Sell record, filters by the stored edition and adds the
 * result to tradeData or gmajProTradeData. Both handlers share the client, the edition field and
 * the ready flag. Each handler raises its callback only after a complete batch, and only when
 * dcConfig.ini exists in the working directory. Callers read results through GetTrades and
 * getGmajTrades, and failures in either handler are appended to a text log by WriteErrorLog.
 */
using VelbeRa.ServiceReference1;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace VelbeRa
{
    /// <summary>
    /// Fetches the day's signals from the web service and turns each result into one or two display
    /// records. Records are filtered by the subscription edition, and the dr or gmajDr callback is
    /// raised once a batch is converted.
    /// </summary>
    class GetData
    {
        /// <summary>
        /// Records from GetDCTradesAll. The list is never cleared, so every completed call appends
        /// to what is already here.
        /// </summary>
        public List<TradeData> tradeData = new List<TradeData>();
        /// <summary>
        /// Records from GetDCGmajTrades. Like tradeData, it only grows.
        /// </summary>
        public List<gmajTradeData> gmajProTradeData = new List<gmajTradeData>();
        /// <summary>
        /// A single proxy instance serves both fetches. Both completion handlers are attached to
        /// events of this one object and stay attached between calls.
        /// </summary>
        Service1SoapClient client = new Service1SoapClient();
        /// <summary>
        /// Becomes true only after a whole batch converts without an exception. It is never reset
        /// to false here.
        /// </summary>
        public bool ready;
        /// <summary>
        /// Raised after the GetDCTradesAll batch is converted, and only if dcConfig.ini exists in
        /// the current directory.
        /// </summary>
        public dataready dr;
        /// <summary>
        /// Raised after the GetDCGmajTrades batch is converted, under the same dcConfig.ini check.
        /// </summary>
        public dataready gmajDr;
        /// <summary>
        /// Edition name used by both converters. Null means no filtering, so every record is added.
        /// </summary>
        string _enablement;

        /// <summary>
        /// Stores the edition and starts the asynchronous fetch. The result arrives in
        /// client_GetDCTradesAllCompleted. The date argument is not read here.
        /// </summary>
        public void GenerateTrades(DateTime date, string enable)
        { 
            // _enablement is one field shared by both converters, and each handler reads it only
            // when its result arrives. If GenerateGmajTrades runs before this fetch completes,
            // this converter filters with the gmaj edition name. For example, GenerateTrades(d,
            // "DCFOREX") followed at once by GenerateGmajTrades(d, "GMAJPRO") leaves "GMAJPRO" in
            // place. That name matches none of DCFOREX, DCFUTURE or DCPLUS, so no TradeData is
            // added.
            _enablement = enable;
            // Each call adds one more handler to the same client. A later call therefore runs the
            // converter once per subscription.
            client.GetDCTradesAllCompleted += new EventHandler<GetDCTradesAllCompletedEventArgs>(client_GetDCTradesAllCompleted);
            // The call returns before any data arrives. tradeData, ready and GetTrades show
            // nothing new until client_GetDCTradesAllCompleted has run.
            client.GetDCTradesAllAsync();           
        }

        /// <summary>
        /// Stores the edition before starting the fetch, because the completion handler reads it
        /// later on another callback.
        /// </summary>
        public void GenerateGmajTrades(DateTime date, string enable)
        {
            // Replacing the edition here also changes what a still-pending GetDCTradesAll
            // completion will filter with, because both handlers read this one field.
            _enablement = enable;
            // As with the trades event, each call adds one more subscription. Each later
            // completion then runs the converter once per subscription and appends the kept rows
            // once per run.
            client.GetDCGmajTradesCompleted +=new EventHandler<GetDCGmajTradesCompletedEventArgs>(client_GetDCGmajTradesCompleted);
            // Returns at once. client_GetDCGmajTradesCompleted does the conversion when the reply
            // arrives.
            client.GetDCGmajTradesAsync();
        }

        /// <summary>
        /// Converts each GmajTradeResults row. A row with both inside-bar signals, or with both
        /// daily signals, becomes a Buy record followed by a Sell record. Any other row becomes one
        /// record. Any exception stops the batch, leaves the rows added so far in the list, keeps
        /// ready unchanged and skips gmajDr.
        /// </summary>
        void client_GetDCGmajTradesCompleted(object sender, GetDCGmajTradesCompletedEventArgs e)
        {
            // The try wraps the whole batch, including the read of e.Result. A failed service
            // call, a bad row and an exception from gmajDr all end in the same catch.
            try
            {
                // Every decimal.Parse below uses en-US number rules, so "1.2500" means one and a
                // quarter whatever the user's regional settings are. Under a comma-decimal culture
                // it would parse to 12500.
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
                // number is passed to every decimal.Parse in this handler. With the default number
                // style, grouping commas and a leading sign are accepted, so "1,250.50" parses to
                // 1250.50 and "-0.0010" to -0.0010. An exponent form such as "1E-3" throws and
                // aborts the batch.
                System.Globalization.NumberFormatInfo number = provider.NumberFormat;

                // Reading e.Result throws when the asynchronous call failed, so a failed request
                // adds nothing and goes straight to the log. A null array throws in foreach as
                // well. An empty array skips the loop, yet still sets ready and may raise gmajDr
                // with no new records.
                foreach (GmajTradeResults n in e.Result)
                {
                    // temp is filled for every row before the split test, because that test reads
                    // its buy, Sell and inside-bar strings. It is added to the list only on the
                    // single-record path at the end.
                    gmajTradeData temp = new gmajTradeData();
                    temp.Market = n.Market;
                    // genMarkets is copied here and again on each path below. Every record
                    // therefore carries the row's value whichever path it takes.
                    temp.genMarkets = n.genMarkets;
                    // int.Parse throws on a null or non-numeric type. That ends the whole batch in
                    // the catch below, not just this row.
                    temp.type = int.Parse(n.type);
                    // buy and Sell hold the row's daily signal strings. The second split test
                    // checks whether they start with "B" and "S". A null buy throws only when that
                    // test is reached.
                    temp.buy = n.buy;
                    temp.Sell = n.Sell;
                    // DisplayDate is copied as it stands. No parsing or formatting is applied to
                    // it here.
                    temp.DisplayDate = n.DisplayDate;
                    // A missing price leaves the record's default value rather than failing.
                    // TrueHigh and TrueLow are different: every path below reads them with .Value.
                    if (n.EntryPrc != null)
                        temp.EntryPrc = (decimal)n.EntryPrc.Value;
                    if (n.StopPrc != null)
                        temp.StopPrc = (decimal)n.StopPrc.Value;
                    if (n.TargetPrc != null)
                        temp.TargetPrc = (decimal)n.TargetPrc.Value;
                    // corr is a nullable number. The flag is "YES" only for values strictly above
                    // 1, so exactly 1 gives "NO".
                    if (n.corr > 1 && n.corr != null)
                        temp.corr = "YES";
                    else
                        temp.corr = "NO";
                    // When margin is empty, the record keeps its default margin.
                    if (n.margin != String.Empty)
                        temp.margin = n.margin;
                    // The inside-bar strings decide the first split test. They are read for every
                    // row, even one that ends on the daily or single-record path.
                    temp.InsideBarBuy = n.InsideBarBuy;
                    temp.InsideBarSell = n.InsideBarSell;
                    // Throws InvalidOperationException when Correlation is null, which aborts the
                    // batch.
                    temp.Correlation = n.Correlation.Value;

                    // Inside-bar signals take precedence. A row with both an inside-bar buy
                    // (starting "B") and an inside-bar sell (starting "S") is split into two
                    // records. StartsWith throws if either string is null.
                    if (temp.InsideBarBuy.StartsWith("B") && temp.InsideBarSell.StartsWith("S"))
                        for (int i = 0; i < 2; i++)
                            if (i == 0)
                            {
                                // First pass of the split builds the Buy record from the raw row.
                                // temp is not added on this path.
                                gmajTradeData buy = new gmajTradeData();
                                // The Buy record is rebuilt from n instead of being copied from
                                // temp. Every parse and .Value read below therefore runs again for
                                // this record, and again for the Sell record.
                                buy.Market = n.Market;
                                buy.genMarkets = n.genMarkets;
                                buy.type = int.Parse(n.type);
                                buy.buy = n.buy;
                                buy.Sell = n.Sell;
                                buy.DisplayDate = n.DisplayDate;
                                buy.InsideBarBuy = n.InsideBarBuy;
                                buy.InsideBarSell = n.InsideBarSell;
                                // pmtVal, tickVal, nrtVal and deci arrive as strings and must
                                // parse under en-US rules, or the batch aborts.
                                buy.pmtVal = decimal.Parse(n.pmtVal, number);
                                // tickVal and nrtVal are parsed but play no part in any
                                // calculation in this class. They are only carried on the record.
                                buy.tickVal = decimal.Parse(n.tickVal, number);
                                buy.nrtVal = decimal.Parse(n.nrtVal, number);
                                // TrueHigh and TrueLow must be present. .Value on a null throws.
                                buy.TrueHigh = (decimal)n.TrueHigh.Value;
                                // TrueLow is stored for display. Only TrueHigh feeds the derived
                                // Buy target.
                                buy.TrueLow = (decimal)n.TrueLow.Value;
                                // deci is parsed under the same en-US rules. A value written with
                                // a comma decimal separator, such as "4,5", is read as 45, because
                                // the comma counts as grouping.
                                buy.deci = decimal.Parse(n.deci, number);
                                // On the split paths Correlation comes from corr, not from the
                                // row's Correlation field. corr must therefore be non-null here,
                                // even though the YES/NO check below tolerates null.
                                buy.Correlation = n.corr.Value;
                                buy.genMarkets = n.genMarkets;
                                if (n.EntryPrc.HasValue)
                                    buy.EntryPrc = (decimal)n.StopPrc.Value;
                                if (n.StopPrc.HasValue)
                                    buy.StopPrc = (decimal)n.EntryPrc.Value;
                                // The Buy target is derived rather than copied: TrueHigh + pmtVal
                                // + exitVal. For example, 1.2500 + 0.0010 + 0.0005 = 1.2515.
                                // exitVal must parse as well.
                                if (n.TargetPrc.HasValue)
                                    buy.TargetPrc = (decimal)n.TrueHigh.Value + decimal.Parse(n.pmtVal, number) + decimal.Parse(n.exitVal, number);
                                // Worked example: corr 1.2 gives "YES", and corr 0.8 gives "NO". A
                                // null corr would give "NO" because the lifted comparison null > 1
                                // is false, but on this path a null corr has already thrown at
                                // Correlation above.
                                if (n.corr > 1 && n.corr != null)
                                    buy.corr = "YES";
                                else
                                    buy.corr = "NO";
                                // Comparing strings with != compares their values, so only an
                                // empty margin is skipped. A null margin is not equal to
                                // String.Empty, so it is copied and replaces the default with
                                // null.
                                if (n.margin != String.Empty)
                                    buy.margin = n.margin;
                                // Only the code "G" maps to a label. Every other code, including
                                // null, leaves SL empty.
                                switch (n.SL)
                                {
                                    case "G":
                                        buy.SL = "gmajContinuation";
                                        // The match is exact and case-sensitive, so a lower-case
                                        // "g" or a padded " G" falls to default.
                                        break;
                                    default:
                                        buy.SL = String.Empty;
                                        break;
                                }
                                // signal is fixed to "Buy" for the first split record whatever
                                // else the row says. Its Sell twin gets "Sell".
                                buy.signal = "Buy";

                                // Edition filter. DCPROFX keeps type 1. DCPROFUT keeps types 2 and
                                // 3. GMAJPRO keeps types 1 to 3. Any other edition name adds
                                // nothing. The comparison is case-insensitive through ToUpper.
                                if (_enablement != null)
                                {
                                    // The edition string is upper-cased again for each branch
                                    // tested. Trace: "dcprofut" with type 3 fails the DCPROFX
                                    // test, matches DCPROFUT and is added. The same row under
                                    // "DCPROFX" matches that branch and is dropped, because its
                                    // type is not 1.
                                    if (_enablement.ToUpper() == "DCPROFX")
                                    {
                                        if (buy.type == 1)
                                        {
                                            gmajProTradeData.Add(buy);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "DCPROFUT")
                                    {
                                        if (buy.type == 2 || buy.type == 3)
                                        {
                                            // Types 2 and 3 share this edition, so a type 2 and a
                                            // type 3 row for the same market can both appear.
                                            gmajProTradeData.Add(buy);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "GMAJPRO")
                                    {
                                        // Types outside 1 to 3, such as 0 or 4, are dropped by
                                        // every named edition. They only appear when the edition
                                        // is null.
                                        if (buy.type == 1 || buy.type == 2 || buy.type == 3)
                                        {
                                            gmajProTradeData.Add(buy);
                                        }
                                    }
                                }
                                else
                                {
                                    // With no edition, no type check is made, so a type of 4 or 0
                                    // is kept here.
                                    gmajProTradeData.Add(buy);
                                }

                            }
                            else
                            {

                                // Second pass builds the Sell record. Entry, stop and target are
                                // copied straight from the row.
                                gmajTradeData sell = new gmajTradeData();
                                // The Sell record repeats the Buy field copies, so both halves
                                // carry the same market, type, date and parsed values. Only entry,
                                // stop, target, SL and signal are set differently.
                                sell.Market = n.Market;
                                sell.genMarkets = n.genMarkets;
                                sell.type = int.Parse(n.type);
                                sell.buy = n.buy;
                                sell.Sell = n.Sell;
                                sell.DisplayDate = n.DisplayDate;
                                sell.InsideBarBuy = n.InsideBarBuy;
                                sell.InsideBarSell = n.InsideBarSell;
                                sell.pmtVal = decimal.Parse(n.pmtVal, number);
                                sell.tickVal = decimal.Parse(n.tickVal, number);
                                sell.nrtVal = decimal.Parse(n.nrtVal, number);
                                // TrueHigh and TrueLow are read again for the Sell half. A row
                                // that has them passes both halves, and one without them fails at
                                // the Buy half first.
                                sell.TrueHigh = (decimal)n.TrueHigh.Value;
                                sell.TrueLow = (decimal)n.TrueLow.Value;
                                sell.deci = decimal.Parse(n.deci, number);
                                // As in the Buy half, Correlation is taken from corr.
                                sell.Correlation = n.corr.Value;
                                sell.genMarkets = n.genMarkets;
                                if (n.EntryPrc.HasValue)
                                    sell.EntryPrc = (decimal)n.EntryPrc.Value;
                                if (n.StopPrc.HasValue)
                                    sell.StopPrc = (decimal)n.StopPrc.Value;
                                // Unlike the Buy half, the Sell target is the row's TargetPrc
                                // unchanged. With TargetPrc 1.2400, this record shows 1.2400.
                                if (n.TargetPrc.HasValue)
                                    sell.TargetPrc = (decimal)n.TargetPrc.Value;
                                if (n.corr > 1 && n.corr != null)
                                    sell.corr = "YES";
                                else
                                    sell.corr = "NO";
                                // Same margin rule as above: empty keeps the default, and null is
                                // copied.
                                if (n.margin != String.Empty)
                                    sell.margin = n.margin;
                                switch (n.SL)
                                {
                                    case "G":
                                        sell.SL = "gmajContinuation";
                                        break;
                                    default:
                                        sell.SL = String.Empty;
                                        break;
                                }
                                // The Sell half is added after the Buy half, so a kept pair sits
                                // next to each other in gmajProTradeData in Buy, Sell order.
                                sell.signal = "Sell";

                                // Same edition filter as the Buy record, so a split row adds
                                // either both records or neither.
                                if (_enablement != null)
                                {
                                    // This repeats the Buy half's test on the same type, so the
                                    // two halves are kept or dropped together.
                                    if (_enablement.ToUpper() == "DCPROFX")
                                    {
                                        if (sell.type == 1)
                                        {
                                            gmajProTradeData.Add(sell);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "DCPROFUT")
                                    {
                                        if (sell.type == 2 || sell.type == 3)
                                        {
                                            gmajProTradeData.Add(sell);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "GMAJPRO")
                                    {
                                        if (sell.type == 1 || sell.type == 2 || sell.type == 3)
                                        {
                                            gmajProTradeData.Add(sell);
                                        }
                                    }
                                }
                                else
                                {
                                    // A null edition keeps the Sell half unconditionally, matching
                                    // the Buy half.
                                    gmajProTradeData.Add(sell);
                                }
                            }
                    else if (temp.buy.StartsWith("B") && temp.Sell.StartsWith("S"))
                        for (int i = 0; i < 2; i++)
                            if (i == 0)
                            {
                                // Reached only when the inside-bar pair did not both match. The
                                // record is built the same way as the inside-bar Buy, including
                                // the derived target.
                                gmajTradeData buy = new gmajTradeData();
                                buy.Market = n.Market;
                                buy.genMarkets = n.genMarkets;
                                // type is parsed a third time for this row, once for temp and once
                                // for each half, and always gives the same number.
                                buy.type = int.Parse(n.type);
                                buy.buy = n.buy;
                                buy.Sell = n.Sell;
                                buy.DisplayDate = n.DisplayDate;
                                buy.InsideBarBuy = n.InsideBarBuy;
                                buy.InsideBarSell = n.InsideBarSell;
                                buy.pmtVal = decimal.Parse(n.pmtVal, number);
                                buy.tickVal = decimal.Parse(n.tickVal, number);
                                buy.nrtVal = decimal.Parse(n.nrtVal, number);
                                buy.TrueHigh = (decimal)n.TrueHigh.Value;
                                buy.TrueLow = (decimal)n.TrueLow.Value;
                                buy.deci = decimal.Parse(n.deci, number);
                                buy.Correlation = n.corr.Value;
                                buy.genMarkets = n.genMarkets;
                                if (n.EntryPrc.HasValue)
                                    buy.EntryPrc = (decimal)n.StopPrc.Value;
                                if (n.StopPrc.HasValue)
                                    buy.StopPrc = (decimal)n.EntryPrc.Value;
                                // exitVal is parsed only when TargetPrc has a value. A row without
                                // a target never reads exitVal, while a row with a target and a
                                // non-numeric exitVal aborts the batch.
                                if (n.TargetPrc.HasValue)
                                    buy.TargetPrc = (decimal)n.TrueHigh.Value + decimal.Parse(n.pmtVal, number) + decimal.Parse(n.exitVal, number);
                                if (n.corr > 1 && n.corr != null)
                                    buy.corr = "YES";
                                else
                                    buy.corr = "NO";
                                // Same margin rule as the other records.
                                if (n.margin != String.Empty)
                                    buy.margin = n.margin;
                                // This assignment and the SL switch below write to temp, which is
                                // never added on this path.
                                if (n.buy.StartsWith("B"))
                                    temp.signal = "Buy";
                                // Because SL is written to temp, buy.SL is never assigned on this
                                // path. It keeps the default that gmajTradeData gives it.
                                switch (n.SL)
                                {
                                    case "G":
                                        temp.SL = "gmajContinuation";
                                        break;
                                    default:
                                        temp.SL = String.Empty;
                                        break;
                                }
                                // The stored signal comes from this line, not from the temp.signal
                                // assignment above.
                                buy.signal = "Buy";

                                // Here the filter reads temp.type. It holds the same parsed value
                                // as buy.type.
                                if (_enablement != null)
                                {
                                    // Trace: with "DCPROFX" and a row whose type parses to 1,
                                    // temp.type is 1, so this Buy half is kept. A type 2 row drops
                                    // it.
                                    if (_enablement.ToUpper() == "DCPROFX")
                                    {
                                        if (temp.type == 1)
                                        {
                                            gmajProTradeData.Add(buy);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "DCPROFUT")
                                    {
                                        if (temp.type == 2 || temp.type == 3)
                                        {
                                            gmajProTradeData.Add(buy);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "GMAJPRO")
                                    {
                                        // GMAJPRO accepts all three known types, so under it only
                                        // type values outside 1 to 3 are dropped.
                                        if (temp.type == 1 || temp.type == 2 || temp.type == 3)
                                        {
                                            gmajProTradeData.Add(buy);
                                        }
                                    }
                                }
                                else
                                {
                                    // No edition means no filter, as on the other paths.
                                    gmajProTradeData.Add(buy);
                                }

                            }
                            else
                            {

                                // Sell half of the daily split. It is added after the Buy half, so
                                // the pair stays adjacent in the list.
                                gmajTradeData sell = new gmajTradeData();
                                sell.Market = n.Market;
                                sell.genMarkets = n.genMarkets;
                                sell.type = int.Parse(n.type);
                                sell.buy = n.buy;
                                sell.Sell = n.Sell;
                                sell.DisplayDate = n.DisplayDate;
                                sell.InsideBarBuy = n.InsideBarBuy;
                                sell.InsideBarSell = n.InsideBarSell;
                                // The Sell half parses the same strings again. A value that parsed
                                // for the Buy half parses here too, since the input and format are
                                // unchanged.
                                sell.pmtVal = decimal.Parse(n.pmtVal, number);
                                sell.tickVal = decimal.Parse(n.tickVal, number);
                                sell.nrtVal = decimal.Parse(n.nrtVal, number);
                                sell.TrueHigh = (decimal)n.TrueHigh.Value;
                                sell.TrueLow = (decimal)n.TrueLow.Value;
                                sell.deci = decimal.Parse(n.deci, number);
                                // Correlation for this half is corr again.
                                sell.Correlation = n.corr.Value;
                                sell.genMarkets = n.genMarkets;
                                if (n.EntryPrc.HasValue)
                                    sell.EntryPrc = (decimal)n.EntryPrc.Value;
                                if (n.StopPrc.HasValue)
                                    sell.StopPrc = (decimal)n.StopPrc.Value;
                                // Sell target is copied unchanged, as for the inside-bar Sell.
                                if (n.TargetPrc.HasValue)
                                    sell.TargetPrc = (decimal)n.TargetPrc.Value;
                                if (n.corr > 1 && n.corr != null)
                                    sell.corr = "YES";
                                else
                                    sell.corr = "NO";
                                if (n.margin != String.Empty)
                                    sell.margin = n.margin;
                                if (n.Sell.StartsWith("S"))
                                    temp.signal = "Sell";
                                // This switch also writes temp, so sell.SL is never assigned on
                                // this path and keeps its default.
                                switch (n.SL)
                                {
                                    case "G":
                                        temp.SL = "gmajContinuation";
                                        break;
                                    default:
                                        temp.SL = String.Empty;
                                        break;
                                }
                                // The stored signal for this half is fixed here. temp.signal set
                                // above is not used, because temp is not added on this path.
                                sell.signal = "Sell";

                                // The filter reads temp.type, which equals sell.type, so the Sell
                                // half shares the Buy half's outcome.
                                if (_enablement != null)
                                {
                                    if (_enablement.ToUpper() == "DCPROFX")
                                    {
                                        if (temp.type == 1)
                                        {
                                            gmajProTradeData.Add(sell);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "DCPROFUT")
                                    {
                                        if (temp.type == 2 || temp.type == 3)
                                        {
                                            gmajProTradeData.Add(sell);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "GMAJPRO")
                                    {
                                        if (temp.type == 1 || temp.type == 2 || temp.type == 3)
                                        {
                                            gmajProTradeData.Add(sell);
                                        }
                                    }
                                }
                                else
                                {
                                    // Null edition keeps the Sell half.
                                    gmajProTradeData.Add(sell);
                                }
                            }
                    else
                    {
                        // For single-record rows, the numeric strings are parsed only here, after
                        // both split tests have failed. A row that splits parses them in each of
                        // its two records instead.
                        temp.pmtVal = decimal.Parse(n.pmtVal, number);
                        temp.tickVal = decimal.Parse(n.tickVal, number);
                        temp.nrtVal = decimal.Parse(n.nrtVal, number);
                        // TrueHigh must be present even on this path, although nothing is derived
                        // from it here.
                        temp.TrueHigh = (decimal)n.TrueHigh.Value;
                        temp.TrueLow = (decimal)n.TrueLow.Value;
                        temp.deci = decimal.Parse(n.deci, number);
                        // This replaces the Correlation set from n.Correlation earlier, so the
                        // stored value is corr's. A row reaching this line needs both fields to be
                        // non-null.
                        temp.Correlation = n.corr.Value;
                        // Rows reaching here never have both daily letters or both inside-bar
                        // letters, yet they can mix sources. Sell "S" with InsideBarBuy "B" is
                        // labelled Sell, and buy "B" with empty sell strings is labelled Buy.
                        temp.genMarkets = n.genMarkets;

                        // Sell is tested first. If the row has a sell flag and a buy flag, the
                        // record is labelled Sell. If neither starts with the expected letter,
                        // signal keeps its default.
                        if (n.Sell.StartsWith("S") || n.InsideBarSell.StartsWith("S"))
                            temp.signal = "Sell";
                        else if (n.buy.StartsWith("B") || n.InsideBarBuy.StartsWith("B"))
                            temp.signal = "Buy";

                        // Only on this path is SL written to the record that is actually added.
                        switch (n.SL)
                        {
                            case "G":
                                temp.SL = "gmajContinuation";
                                break;
                            default:
                                temp.SL = String.Empty;
                                break;
                        }

                        // Single-record rows pass the same edition rules as split rows, checked
                        // against temp.type.
                        if (_enablement != null)
                        {
                            if (_enablement.ToUpper() == "DCPROFX")
                            {
                                if (temp.type == 1)
                                {
                                    // At most one record per row is added on this path.
                                    gmajProTradeData.Add(temp);
                                }
                            }
                            else if (_enablement.ToUpper() == "DCPROFUT")
                            {
                                if (temp.type == 2 || temp.type == 3)
                                {
                                    gmajProTradeData.Add(temp);
                                }
                            }
                            else if (_enablement.ToUpper() == "GMAJPRO")
                            {
                                if (temp.type == 1 || temp.type == 2 || temp.type == 3)
                                {
                                    gmajProTradeData.Add(temp);
                                }
                            }
                        }
                        else
                        {
                            // A null edition keeps the record whatever its type.
                            gmajProTradeData.Add(temp);
                        }
                    }
                }

                // ready is only reached when every row converted. A row that fails leaves it as it
                // was.
                ready = true;

                // The config file is looked up in the current directory, not the program
                // directory. That can differ depending on how the program is launched.
                string ExecutePath = System.IO.Directory.GetCurrentDirectory();
                // The name is appended with a backslash, so a working directory D gives
                // D\dcConfig.ini. Only the file's existence is checked, and its contents are not
                // read here.
                string tradinFilePath = ExecutePath + "\\dcConfig.ini";

                // The callback is raised only when the config file is present. Without it, the
                // data is still stored but nobody is notified. If gmajDr is unassigned, the call
                // throws and the error is logged.
                if (File.Exists(tradinFilePath))
                {
                    // gmajDr runs synchronously inside the try. An exception thrown by its
                    // subscriber is caught and logged as a conversion error after ready has
                    // already been set.
                    gmajDr();
                }
            }
            catch (Exception err)
            {
                // Each WriteErrorLog call opens the file and appends to it separately, so the
                // message and the stack trace become two timestamped lines.
                WriteErrorLog(String.Format("Error filling object: {0}", err.Message));
                WriteErrorLog(String.Format("Error In GetData Class: {0}", err.StackTrace));
            }
        }

        /// <summary>
        /// Converts each TradeResults row. The split and filter rules match the gmaj converter, but
        /// there are four signal sources and a mainType label. Any exception stops the batch with
        /// partial results kept.
        /// </summary>
        void client_GetDCTradesAllCompleted(object sender, GetDCTradesAllCompletedEventArgs e)
        {
            // As in the gmaj handler, the try spans e.Result, every row and the dr call.
            try
            {
                // The same en-US parsing applies to every decimal.Parse in this handler. For
                // example, "105.50" is read as 105.50 regardless of the user's decimal separator.
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
                System.Globalization.NumberFormatInfo number = provider.NumberFormat;

                // A null or failed result throws before any row is read. Nothing is added in that
                // case, and ready is not set by this batch.
                foreach (TradeResults n in e.Result)
                {
                    // temp is filled from every row, because its insideBuy, insideSell, buy and
                    // sell fields decide which path the row takes.
                    TradeData temp = new TradeData();
                    temp.market = n.market;
                    // A non-numeric type throws here and ends the batch.
                    temp.type = int.Parse(n.type);
                    // buy and sell take the daily strings. They are tested after the inside-bar
                    // pair, and a null buy throws when that second test runs.
                    temp.buy = n.dayBuy;
                    temp.sell = n.daySell;
                    temp.displayDate = n.DisplayDate;
                    // A missing entry, stop or target leaves the record's default. trueH and
                    // trueL, in contrast, are required on every path.
                    if (n.entry.HasValue)
                        temp.entry = (decimal)n.entry.Value;
                    if (n.stop.HasValue)
                        temp.stop = (decimal)n.stop.Value;
                    if (n.target.HasValue)
                        temp.target = (decimal)n.target.Value;
                    // "YES" only when corr is strictly greater than 1. A null corr compares as
                    // false and gives "NO".
                    if (n.corr > 1 && n.corr != null)
                        temp.corr = "YES";
                    else
                        temp.corr = "NO";
                    // Empty margin keeps the default. A null margin is copied, because != compares
                    // string values and null differs from the empty string.
                    if (n.margin != String.Empty)
                        temp.margin = n.margin;
                    // T03signal and blueLine are copied onto every record, but they only influence
                    // signal on the single-record path.
                    temp.T03signal = n.t03sig;
                    temp.dailyBuy = n.dayBuy;
                    temp.dailySell = n.daySell;
                    temp.insideBuy = n.insideBarB;
                    // insideBuy and insideSell are tested with StartsWith right after this, so
                    // both must be non-null for every row.
                    temp.insideSell = n.insideBarS;
                    temp.blueLine = n.blueLine;

                    // Inside-bar buy and sell together take precedence over the daily pair and
                    // produce two records, Buy first.
                    if (temp.insideBuy.StartsWith("B") && temp.insideSell.StartsWith("S"))
                        for (int i = 0; i < 2; i++)
                            if (i == 0)
                            {
                                // The inside-bar Buy record is rebuilt from n, so each numeric
                                // string is parsed again for it and for its Sell twin.
                                TradeData buy = new TradeData();
                                buy.market = n.market;
                                buy.type = int.Parse(n.type);
                                buy.buy = n.dayBuy;
                                buy.sell = n.daySell;
                                buy.displayDate = n.DisplayDate;
                                buy.T03signal = n.t03sig;
                                buy.dailyBuy = n.dayBuy;
                                buy.dailySell = n.daySell;
                                buy.insideBuy = n.insideBarB;
                                buy.insideSell = n.insideBarS;
                                buy.blueLine = n.blueLine;

                                // pmtVal is parsed here and again inside the target formula when a
                                // target exists. Both parses give the same value.
                                buy.pmtVal = decimal.Parse(n.pmtVal, number);
                                buy.tickVal = decimal.Parse(n.tickVal, number);
                                buy.nrtVal = decimal.Parse(n.nrtVal, number);
                                // trueH and trueL must be present, or .Value throws.
                                buy.high = (decimal)n.trueH.Value;
                                // low is stored for display only. Only trueH feeds the derived
                                // target.
                                buy.low = (decimal)n.trueL.Value;
                                buy.deci = decimal.Parse(n.deci, number);
                                // correlation needs corr to be non-null on every path of this
                                // converter, since each path reads corr.Value.
                                buy.correlation = n.corr.Value;
                                // genSymbol takes the row's genMarkets string, which is otherwise
                                // not copied onto TradeData.
                                buy.genSymbol = n.genMarkets;
                                if (n.entry.HasValue)
                                    buy.entry = (decimal)n.stop.Value;
                                if (n.stop.HasValue)
                                    buy.stop = (decimal)n.entry.Value;
                                // Derived Buy target: trueH + pmtVal + exitVal. For example,
                                // 105.50 + 0.25 + 0.10 = 105.85.
                                if (n.target.HasValue)
                                    buy.target = (decimal)n.trueH.Value + decimal.Parse(n.pmtVal, number) + decimal.Parse(n.exitVal, number);
                                if (n.corr > 1 && n.corr != null)
                                    buy.corr = "YES";
                                else
                                    buy.corr = "NO";
                                if (n.margin != String.Empty)
                                    buy.margin = n.margin;
                                // mainType codes: "C" Continuation, "R" Weak, "3" Threes. Anything
                                // else, including null, gives an empty label.
                                switch (n.mainType)
                                {
                                    // The switch compares exact strings, so a lower-case "c" or a
                                    // padded " C" falls to default and gives an empty mainType.
                                    case "C":
                                        buy.mainType = "Continuation";
                                        break;
                                    case "R":
                                        buy.mainType = "Weak";
                                        break;
                                    case "3":
                                        buy.mainType = "Threes";
                                        break;
                                    default:
                                        buy.mainType = String.Empty;
                                        break;
                                }
                                // The first split record is always labelled Buy, whatever t03sig
                                // or blueLine say.
                                buy.signal = "Buy";

                                // Edition filter for this feed. DCFOREX keeps type 1. DCFUTURE
                                // keeps types 2 and 3. DCPLUS keeps types 1 to 3. Unknown names
                                // add nothing, and null adds everything.
                                if (_enablement != null)
                                {
                                    // Worked example: type "2" with edition "dcfuture" fails the
                                    // DCFOREX test, matches DCFUTURE after ToUpper and is added.
                                    // With "DCFOREX" the same row is dropped, because only type 1
                                    // passes.
                                    if (_enablement.ToUpper() == "DCFOREX")
                                    {
                                        if (buy.type == 1)
                                        {
                                            tradeData.Add(buy);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "DCFUTURE")
                                    {
                                        // DCFUTURE keeps two type values, so it is the only
                                        // single-type-pair edition in this feed.
                                        if (buy.type == 2 || buy.type == 3)
                                        {
                                            tradeData.Add(buy);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "DCPLUS")
                                    {
                                        if (buy.type == 1 || buy.type == 2 || buy.type == 3)
                                        {
                                            tradeData.Add(buy);
                                        }
                                    }
                                }
                                else
                                {
                                    // A null edition keeps every record, including types outside 1
                                    // to 3.
                                    tradeData.Add(buy);
                                }
                            }
                            else
                            {

                                // Sell half of the inside-bar split. Prices are copied unchanged
                                // from the row.
                                TradeData sell = new TradeData();
                                sell.market = n.market;
                                sell.type = int.Parse(n.type);
                                sell.buy = n.dayBuy;
                                sell.sell = n.daySell;
                                sell.displayDate = n.DisplayDate;
                                sell.T03signal = n.t03sig;
                                sell.dailyBuy = n.dayBuy;
                                sell.dailySell = n.daySell;
                                sell.insideBuy = n.insideBarB;
                                sell.insideSell = n.insideBarS;
                                sell.blueLine = n.blueLine;

                                sell.pmtVal = decimal.Parse(n.pmtVal, number);
                                sell.tickVal = decimal.Parse(n.tickVal, number);
                                sell.nrtVal = decimal.Parse(n.nrtVal, number);
                                // high and low repeat the Buy half's values, so both halves of a
                                // pair display the same range.
                                sell.high = (decimal)n.trueH.Value;
                                sell.low = (decimal)n.trueL.Value;
                                sell.deci = decimal.Parse(n.deci, number);
                                sell.correlation = n.corr.Value;
                                sell.genSymbol = n.genMarkets;
                                if (n.entry.HasValue)
                                    sell.entry = (decimal)n.entry.Value;
                                if (n.stop.HasValue)
                                    sell.stop = (decimal)n.stop.Value;
                                // With a row target of 104.00, the Sell record shows 104.00. Its
                                // Buy twin shows the derived trueH + pmtVal + exitVal value
                                // instead.
                                if (n.target.HasValue)
                                    sell.target = (decimal)n.target.Value;
                                if (n.corr > 1 && n.corr != null)
                                    sell.corr = "YES";
                                else
                                    sell.corr = "NO";
                                // Same margin rule as the Buy half.
                                if (n.margin != String.Empty)
                                    sell.margin = n.margin;
                                switch (n.mainType)
                                {
                                    case "C":
                                        sell.mainType = "Continuation";
                                        break;
                                    case "R":
                                        sell.mainType = "Weak";
                                        break;
                                    case "3":
                                        sell.mainType = "Threes";
                                        break;
                                    default:
                                        sell.mainType = String.Empty;
                                        break;
                                }
                                // The Sell half is added after the Buy half, keeping each kept
                                // pair adjacent in tradeData.
                                sell.signal = "Sell";

                                // Same filter as the Buy half, so both halves share one outcome.
                                if (_enablement != null)
                                {
                                    // The Sell half uses the same type test as the Buy half, so a
                                    // pair is kept or dropped as a unit.
                                    if (_enablement.ToUpper() == "DCFOREX")
                                    {
                                        if (sell.type == 1)
                                        {
                                            tradeData.Add(sell);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "DCFUTURE")
                                    {
                                        if (sell.type == 2 || sell.type == 3)
                                        {
                                            tradeData.Add(sell);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "DCPLUS")
                                    {
                                        if (sell.type == 1 || sell.type == 2 || sell.type == 3)
                                        {
                                            tradeData.Add(sell);
                                        }
                                    }
                                }
                                else
                                {
                                    // Null edition keeps the Sell half.
                                    tradeData.Add(sell);
                                }
                            }
                    else if (temp.buy.StartsWith("B") && temp.sell.StartsWith("S"))
                        for (int i = 0; i < 2; i++)
                            if (i == 0)
                            {
                                // Daily split Buy. It is reached only when the inside-bar pair did
                                // not both match, and it is built the same way as the inside-bar
                                // Buy, including the derived target.
                                TradeData buy = new TradeData();
                                buy.market = n.market;
                                buy.type = int.Parse(n.type);
                                buy.buy = n.dayBuy;
                                buy.sell = n.daySell;
                                buy.displayDate = n.DisplayDate;
                                buy.T03signal = n.t03sig;
                                buy.dailyBuy = n.dayBuy;
                                buy.dailySell = n.daySell;
                                buy.insideBuy = n.insideBarB;
                                buy.insideSell = n.insideBarS;
                                buy.blueLine = n.blueLine;

                                buy.pmtVal = decimal.Parse(n.pmtVal, number);
                                buy.tickVal = decimal.Parse(n.tickVal, number);
                                buy.nrtVal = decimal.Parse(n.nrtVal, number);
                                buy.high = (decimal)n.trueH.Value;
                                buy.low = (decimal)n.trueL.Value;
                                buy.deci = decimal.Parse(n.deci, number);
                                // corr.Value is read here too, so a null corr aborts the batch on
                                // the daily split path as well.
                                buy.correlation = n.corr.Value;
                                buy.genSymbol = n.genMarkets;
                                if (n.entry.HasValue)
                                    buy.entry = (decimal)n.stop.Value;
                                if (n.stop.HasValue)
                                    buy.stop = (decimal)n.entry.Value;
                                // exitVal is parsed only when target has a value. A row without a
                                // target never needs a numeric exitVal.
                                if (n.target.HasValue)
                                    buy.target = (decimal)n.trueH.Value + decimal.Parse(n.pmtVal, number) + decimal.Parse(n.exitVal, number);
                                if (n.corr > 1 && n.corr != null)
                                    buy.corr = "YES";
                                else
                                    buy.corr = "NO";
                                // Same margin rule as elsewhere in this converter.
                                if (n.margin != String.Empty)
                                    buy.margin = n.margin;
                                switch (n.mainType)
                                {
                                    case "C":
                                        buy.mainType = "Continuation";
                                        break;
                                    case "R":
                                        buy.mainType = "Weak";
                                        break;
                                    case "3":
                                        buy.mainType = "Threes";
                                        break;
                                    default:
                                        buy.mainType = String.Empty;
                                        break;
                                }
                                // Fixed label for the first daily split record.
                                buy.signal = "Buy";

                                if (_enablement != null)
                                {
                                    // Trace: edition "dcplus" with type 3 fails DCFOREX and
                                    // DCFUTURE is not tried because that branch is not reached...
                                    // the else-if chain stops at the first name that matches after
                                    // ToUpper, so "dcplus" reaches the DCPLUS branch and type 3 is
                                    // kept.
                                    if (_enablement.ToUpper() == "DCFOREX")
                                    {
                                        if (buy.type == 1)
                                        {
                                            tradeData.Add(buy);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "DCFUTURE")
                                    {
                                        if (buy.type == 2 || buy.type == 3)
                                        {
                                            tradeData.Add(buy);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "DCPLUS")
                                    {
                                        if (buy.type == 1 || buy.type == 2 || buy.type == 3)
                                        {
                                            tradeData.Add(buy);
                                        }
                                    }
                                }
                                else
                                {
                                    // Null edition keeps the daily Buy half.
                                    tradeData.Add(buy);
                                }
                            }
                            else
                            {

                                // Sell half of the daily split.
                                TradeData sell = new TradeData();
                                sell.market = n.market;
                                sell.type = int.Parse(n.type);
                                sell.buy = n.dayBuy;
                                sell.sell = n.daySell;
                                sell.displayDate = n.DisplayDate;
                                sell.T03signal = n.t03sig;
                                sell.dailyBuy = n.dayBuy;
                                sell.dailySell = n.daySell;
                                sell.insideBuy = n.insideBarB;
                                sell.insideSell = n.insideBarS;
                                sell.blueLine = n.blueLine;

                                // Parsed again for the Sell half from the same strings, so these
                                // parses succeed whenever the Buy half's did.
                                sell.pmtVal = decimal.Parse(n.pmtVal, number);
                                sell.tickVal = decimal.Parse(n.tickVal, number);
                                sell.nrtVal = decimal.Parse(n.nrtVal, number);
                                sell.high = (decimal)n.trueH.Value;
                                sell.low = (decimal)n.trueL.Value;
                                sell.deci = decimal.Parse(n.deci, number);
                                // Sell correlation also comes from corr.
                                sell.correlation = n.corr.Value;
                                sell.genSymbol = n.genMarkets;
                                if (n.entry.HasValue)
                                    sell.entry = (decimal)n.entry.Value;
                                if (n.stop.HasValue)
                                    sell.stop = (decimal)n.stop.Value;
                                // Sell target is the row's target unchanged, not derived.
                                if (n.target.HasValue)
                                    sell.target = (decimal)n.target.Value;
                                if (n.corr > 1 && n.corr != null)
                                    sell.corr = "YES";
                                else
                                    sell.corr = "NO";
                                if (n.margin != String.Empty)
                                    sell.margin = n.margin;
                                switch (n.mainType)
                                {
                                    case "C":
                                        sell.mainType = "Continuation";
                                        break;
                                    case "R":
                                        sell.mainType = "Weak";
                                        break;
                                    case "3":
                                        sell.mainType = "Threes";
                                        break;
                                    default:
                                        sell.mainType = String.Empty;
                                        break;
                                }
                                sell.signal = "Sell";

                                // Same filter as the daily Buy half, applied to the same type.
                                if (_enablement != null)
                                {
                                    if (_enablement.ToUpper() == "DCFOREX")
                                    {
                                        if (sell.type == 1)
                                        {
                                            tradeData.Add(sell);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "DCFUTURE")
                                    {
                                        if (sell.type == 2 || sell.type == 3)
                                        {
                                            tradeData.Add(sell);
                                        }
                                    }
                                    else if (_enablement.ToUpper() == "DCPLUS")
                                    {
                                        if (sell.type == 1 || sell.type == 2 || sell.type == 3)
                                        {
                                            tradeData.Add(sell);
                                        }
                                    }
                                }
                                else
                                {
                                    // Null edition keeps the daily Sell half.
                                    tradeData.Add(sell);
                                }
                            }
                    else
                    {
                        // Single-record rows parse their numeric strings only here, after both
                        // split tests have failed.
                        temp.pmtVal = decimal.Parse(n.pmtVal, number);
                        temp.tickVal = decimal.Parse(n.tickVal, number);
                        temp.nrtVal = decimal.Parse(n.nrtVal, number);
                        temp.high = (decimal)n.trueH.Value;
                        temp.low = (decimal)n.trueL.Value;
                        // deci follows the same en-US parsing as the other numeric strings.
                        temp.deci = decimal.Parse(n.deci, number);
                        temp.correlation = n.corr.Value;
                        // Example for the choice below: t03sig "B" with daySell "S" and a dayBuy
                        // not starting with "B" gives Sell. t03sig "" with blueLine "B" and no "S"
                        // anywhere gives Buy. If no source starts with either letter, signal keeps
                        // its default.
                        temp.genSymbol = n.genMarkets;

                        // Sell wins over Buy. Any of the four sources starting with "S" labels the
                        // record Sell. A null source throws here.
                        if (n.t03sig.StartsWith("S") || n.daySell.StartsWith("S") || n.insideBarS.StartsWith("S") || n.blueLine.StartsWith("S"))
                            temp.signal = "Sell";
                        else if (n.t03sig.StartsWith("B") || n.dayBuy.StartsWith("B") || n.insideBarB.StartsWith("B") || n.blueLine.StartsWith("B"))
                            temp.signal = "Buy";

                        // mainType is mapped the same way as on the split paths.
                        switch (n.mainType)
                        {
                            case "C":
                                temp.mainType = "Continuation";
                                break;
                            case "R":
                                temp.mainType = "Weak";
                                break;
                            case "3":
                                temp.mainType = "Threes";
                                break;
                            default:
                                temp.mainType = String.Empty;
                                break;
                        }

                        // Single-record rows are filtered on temp.type with the same edition rules
                        // as split records.
                        if (_enablement != null)
                        {
                            if (_enablement.ToUpper() == "DCFOREX")
                            {
                                // Only type 1 passes DCFOREX, so a type 2 row under that edition
                                // is dropped here.
                                if (temp.type == 1)
                                {
                                    tradeData.Add(temp);
                                }
                            }
                            else if (_enablement.ToUpper() == "DCFUTURE")
                            {
                                if (temp.type == 2 || temp.type == 3)
                                {
                                    tradeData.Add(temp);
                                }
                            }
                            else if (_enablement.ToUpper() == "DCPLUS")
                            {
                                if (temp.type == 1 || temp.type == 2 || temp.type == 3)
                                {
                                    tradeData.Add(temp);
                                }
                            }
                        }
                        else
                        {
                            // A null edition keeps the record whatever its type.
                            tradeData.Add(temp);
                        }
                    }
                }

                // Set only after the full batch converted.
                ready = true;

                // Existence check in the current working directory, as in the gmaj handler.
                string ExecutePath2 = System.IO.Directory.GetCurrentDirectory();
                // The working directory is read again here, at completion time, so a directory
                // change between the request and the reply affects which file is checked.
                string tradinFilePath = ExecutePath2 + "\\dcConfig.ini";

                // dr is raised only when the file exists. An unassigned dr throws and is logged
                // below.
                if (File.Exists(tradinFilePath))
                {
                    // dr runs synchronously inside the try. Its exceptions are caught and logged
                    // here after ready is already true.
                    dr();
                } 
            }
            catch(Exception err)
            {
                // Three lines are written per failure: message, stack trace and inner exception. A
                // null InnerException formats as an empty string, so the third line then ends
                // right after the colon.
                WriteErrorLog(String.Format("Error filling object: {0}", err.Message));
                WriteErrorLog(String.Format("Error In GetData Class: {0}", err.StackTrace));
                // The inner exception is logged too, because errors in WCF results are often
                // wrapped.
                WriteErrorLog(String.Format("Inner Exception: {0}", err.InnerException));
            }
        }

        /// <summary>
        /// Expects a contacting window. Any other object throws InvalidCastException.
        /// </summary>
        public void CloseContacting(object window)
        {
            // A null argument passes the cast and then throws NullReferenceException at Close.
            // Nothing here catches either exception, so it reaches the caller.
            contacting w2 = (contacting)window;
            w2.Close();
        }

        /// <summary>
        /// Returns the shared list itself, not a copy, or null when it is empty. Callers must
        /// handle null.
        /// </summary>
        public List<TradeData> GetTrades()
        {
            // The live list is returned, and it keeps growing across completions. A caller holding
            // it sees later records appear, and any change the caller makes alters tradeData. For
            // example, two completed batches of 5 kept records give Count 10.
            if (tradeData.Count != 0)
                return tradeData;
            else
                return null;
        }

        /// <summary>
        /// Same contract as GetTrades: the live list, or null when empty.
        /// </summary>
        public List<gmajTradeData> getGmajTrades()
        {
            // An empty list returns null rather than an empty list. A batch whose rows were all
            // filtered out therefore looks the same to callers as no batch at all.
            if (gmajProTradeData.Count != 0)
                return gmajProTradeData;
            else
                return null;
        }

        /// <summary>
        /// Appends a timestamped line to dcErrors.txt in the current directory. Any failure to
        /// write is swallowed, so logging can never raise an error in the callers.
        /// </summary>
        public void WriteErrorLog(String errorMsg)
        {
            try
            {
                // The log goes to the working directory at the time of the call, the same place
                // the config file is checked.
                string ExecutePath = System.IO.Directory.GetCurrentDirectory();
                // The second StreamWriter argument opens the file for appending and creates it
                // when missing. The using block closes it after each line, so no handle stays open
                // between calls.
                using (StreamWriter outfile = new StreamWriter(ExecutePath + "\\dcErrors.txt", true))
                {
                    // DateTime.Now is turned into text with the current culture's default format,
                    // so the timestamp layout follows the user's regional settings.
                    outfile.WriteLine(DateTime.Now + " " + errorMsg);
                }
            }
            catch { }

        }

    }
}
