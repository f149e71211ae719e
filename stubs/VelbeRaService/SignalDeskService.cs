// Stand-in for the signal service (not the real service): answers GetDCTradesAll and
// GetDCGmajTrades with the rows of a data file, in the proxy's own message forms.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using VelbeRa.ServiceReference1;

namespace VelbeRaService
{
    /// <summary>
    /// The two operations of the service that VelbeRa calls, with its Actions and namespace.
    /// </summary>
    [ServiceContract(Namespace = "http://services.signalvendor.example/SignalDesk", Name = "Service1Soap")]
    public interface ISignalDesk
    {
        [OperationContract(Action = "http://services.signalvendor.example/SignalDesk/GetDCTradesAll", ReplyAction = "*")]
        GetDCTradesAllResponse GetDCTradesAll(GetDCTradesAllRequest request);

        [OperationContract(Action = "http://services.signalvendor.example/SignalDesk/GetDCGmajTrades", ReplyAction = "*")]
        GetDCGmajTradesResponse GetDCGmajTrades(GetDCGmajTradesRequest request);
    }

    /// <summary>
    /// Reads the data file on each call. The file has a section a call ("[GetDCTradesAll]",
    /// "[GetDCGmajTrades]"): a header line naming the result's members, then a row a result, fields
    /// separated by '|'; an empty field is a null. Every row is a signal of today.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SignalDeskService : ISignalDesk
    {
        private readonly string m_dataFile;

        public SignalDeskService(string dataFile)
        {
            m_dataFile = dataFile;
        }

        public GetDCTradesAllResponse GetDCTradesAll(GetDCTradesAllRequest request)
        {
            return new GetDCTradesAllResponse(new GetDCTradesAllResponseBody(Rows<TradeResults>("GetDCTradesAll")));
        }

        public GetDCGmajTradesResponse GetDCGmajTrades(GetDCGmajTradesRequest request)
        {
            return new GetDCGmajTradesResponse(new GetDCGmajTradesResponseBody(Rows<GmajTradeResults>("GetDCGmajTrades")));
        }

        private T[] Rows<T>(string section) where T : new()
        {
            List<string> lines = File.ReadAllLines(m_dataFile)
                .Where(line => line.Trim().Length > 0 && !line.StartsWith("#", StringComparison.Ordinal))
                .SkipWhile(line => line != "[" + section + "]").Skip(1)
                .TakeWhile(line => !line.StartsWith("[", StringComparison.Ordinal)).ToList();
            if (lines.Count == 0)
            {
                return new T[0];
            }
            string[] header = lines[0].Split('|');
            return lines.Skip(1).Select(line => Row<T>(header, line.Split('|'))).ToArray();
        }

        private static T Row<T>(string[] header, string[] fields) where T : new()
        {
            T row = new T();
            typeof(T).GetProperty("HLDate").SetValue(row, DateTime.Today, null);
            typeof(T).GetProperty("DisplayDate").SetValue(row, DateTime.Today, null);
            for (int i = 0; i < header.Length && i < fields.Length; i++)
            {
                PropertyInfo property = typeof(T).GetProperty(header[i]);
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                object value = fields[i].Length == 0 && type != typeof(string) ? null : Convert.ChangeType(fields[i], type, CultureInfo.InvariantCulture);
                property.SetValue(row, value, null);
            }
            return row;
        }
    }
}
