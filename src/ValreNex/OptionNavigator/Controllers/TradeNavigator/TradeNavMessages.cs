using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Controllers.TradeNavigator
{
    /// <summary>
    /// The messages between the program and the host platform over the AppMail channel: a type
    /// number and a text of lines, each line's fields separated by ';'.
    /// </summary>
    public static class TradeNavMessages
    {
        /// <summary>Host: "symbol" — build the symbol's chain file.</summary>
        public const int RequestChain = 1;

        /// <summary>Host: "account;windowId", then a line a leg "symbol;quantity;status;duration".</summary>
        public const int CreateTicket = 2;

        /// <summary>Host: "handle;type;from;to;increment;days", then a line a leg "symbol;quantity".</summary>
        public const int RequestRiskGraph = 3;

        /// <summary>Host: no text — the program is to close.</summary>
        public const int ShutdownRequest = 4;

        /// <summary>Host: "brokerOrderId;symbol;quantity;price" — a leg of an order was filled.</summary>
        public const int OrderFilled = 5;

        /// <summary>Program: no text — started or closing.</summary>
        public const int AppLoaded = 101;
        public const int AppUnloaded = 102;

        /// <summary>Program: "symbol" — the chain file is written.</summary>
        public const int ChainBuilt = 103;

        /// <summary>Program: "windowId" — the ticket was handled.</summary>
        public const int TicketProcessed = 104;

        /// <summary>Program: "handle;points;graphs;error", then the dates "yyyyMMdd", then a line a
        /// curve point "x;y".</summary>
        public const int RiskGraph = 105;

        /// <summary>Program: the risk graph as its text stream.</summary>
        public const int RiskGraphStream = 106;

        /// <summary>Program: "brokerOrderId;account;orderType;limit;stop;duration;quantity", then a line
        /// a leg "symbol;side;quantity".</summary>
        public const int SubmitOrder = 107;

        /// <summary>Program: "brokerOrderId" — cancel the order.</summary>
        public const int CancelOrder = 108;

        /// <summary>Program: "command;symbol" — open a screen of the market-data terminal.</summary>
        public const int TerminalCommand = 109;

        public static string[] Lines(string text)
        {
            return (text ?? string.Empty).Split('\n').Select(line => line.TrimEnd('\r')).Where(line => line.Length > 0).ToArray();
        }

        public static TradeNavChannelRequestChainEventArgs ParseRequestChain(string text)
        {
            return new TradeNavChannelRequestChainEventArgs { UnderlyingSymbol = text.Trim() };
        }

        public static TradeNavChannelCreateTicketEventArgs ParseCreateTicket(string text)
        {
            string[] lines = Lines(text);
            string[] header = lines[0].Split(';');
            return new TradeNavChannelCreateTicketEventArgs
            {
                Account = header[0],
                WindowID = header[1],
                Elements = lines.Skip(1).Select(line => line.Split(';')).Select(fields => new TicketElement
                {
                    Symbol = fields[0],
                    Quantity = int.Parse(fields[1], CultureInfo.InvariantCulture),
                    Order = new OrderNew
                    {
                        Status = (OrderStatus)Enum.Parse(typeof(OrderStatus), fields[2], true),
                        Duration = (OrderDuration)Enum.Parse(typeof(OrderDuration), fields[3], true)
                    }
                }).ToList()
            };
        }

        public static TradeNavChannelRequestRiskGraphEventArgs ParseRequestRiskGraph(string text)
        {
            string[] lines = Lines(text);
            string[] header = lines[0].Split(';');
            return new TradeNavChannelRequestRiskGraphEventArgs
            {
                Handle = header[0],
                Type = (GraphType)Enum.Parse(typeof(GraphType), header[1], true),
                From = double.Parse(header[2], CultureInfo.InvariantCulture),
                To = double.Parse(header[3], CultureInfo.InvariantCulture),
                Increment = double.Parse(header[4], CultureInfo.InvariantCulture),
                Days = int.Parse(header[5], CultureInfo.InvariantCulture),
                Elements = lines.Skip(1).Select(line => line.Split(';')).Select(fields => new TicketElement
                {
                    Symbol = fields[0],
                    Quantity = int.Parse(fields[1], CultureInfo.InvariantCulture)
                }).ToList()
            };
        }

        public static string FormatRiskGraph(TradeNavChannelRequestRiskGraphEventArgs request, int points, int graphs, List<DateTime> dates, float[] xArray, float[] yArray, string errorMessage)
        {
            List<string> lines = new List<string> { string.Join(";", request.Handle, points, graphs, errorMessage) };
            lines.Add(string.Join(";", (dates ?? new List<DateTime>()).Select(date => date.ToString("yyyyMMdd", CultureInfo.InvariantCulture))));
            for (int i = 0; xArray != null && i < xArray.Length; i++)
            {
                lines.Add(xArray[i].ToString(CultureInfo.InvariantCulture) + ";" + yArray[i].ToString(CultureInfo.InvariantCulture));
            }
            return string.Join("\n", lines);
        }

        public static string FormatOrder(OrderNew order)
        {
            IEnumerable<string> legs = order.OrderItems.Select(item => string.Join(";", item.Symbol, item.Direction, item.Quantity));
            string header = string.Join(";", order.BrokerOrderID, order.AccountNumber, order.OrderType,
                order.LimitPrice.ToString(CultureInfo.InvariantCulture), order.StopPrice.ToString(CultureInfo.InvariantCulture), order.Duration, order.Quantity);
            return string.Join("\n", new[] { header }.Concat(legs));
        }
    }
}
