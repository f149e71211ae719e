// Stand-in for the signal service (not the real service): serves it on this machine.
using System;
using System.IO;
using System.ServiceModel;

namespace VelbeRaService
{
    /// <summary>
    /// Hosts the stand-in at http://127.0.0.1:&lt;port&gt;/SignalDesk/Service1.asmx (port 8401 unless
    /// given), where VelbeRa's App.config looks for it, until Enter is pressed.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8401;
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "signals.txt");
            using (ServiceHost host = Open(port, dataFile))
            {
                Console.WriteLine("Signal service stand-in on 127.0.0.1:{0}; Enter stops it.", port);
                Console.ReadLine();
            }
        }

        /// <summary>
        /// Opens the stand-in's host.
        /// </summary>
        public static ServiceHost Open(int port, string dataFile)
        {
            ServiceHost host = new ServiceHost(new SignalDeskService(dataFile));
            host.AddServiceEndpoint(typeof(ISignalDesk), new BasicHttpBinding(), string.Format("http://127.0.0.1:{0}/SignalDesk/Service1.asmx", port));
            host.Open();
            return host;
        }
    }
}
