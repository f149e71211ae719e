// Stand-in for the Options Server (not the real server): serves the contract on this machine.
using System;
using System.IO;
using System.ServiceModel;
using ValreNex.OptionNavigator.Server.Common;

namespace OptionsServer
{
    /// <summary>
    /// Hosts the stand-in at net.tcp://127.0.0.1:&lt;port&gt;/OptionNavigator/OptionNavigatorService
    /// (port 8400 unless given) until Enter is pressed.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8400;
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "market.txt");
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue };
            binding.ReliableSession.Enabled = true;
            using (ServiceHost host = new ServiceHost(new OptionNavigatorService(dataFile)))
            {
                host.AddServiceEndpoint(typeof(IOptionNavigatorService), binding, string.Format("net.tcp://127.0.0.1:{0}/OptionNavigator/OptionNavigatorService", port));
                host.Open();
                Console.WriteLine("Options Server stand-in on 127.0.0.1:{0}; Enter stops it.", port);
                Console.ReadLine();
            }
        }
    }
}
