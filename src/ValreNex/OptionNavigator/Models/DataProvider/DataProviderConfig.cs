using System.Collections.Generic;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// How the data service is started: its platform, servers and logon, the host window, the id
    /// generator and how often quotes are polled.
    /// </summary>
    public class DataProviderConfig
    {
        public DataProviderConfig()
        {
            ServerList = new List<string>();
            UpdateFrequenceMS = 1000;
        }

        public OptionsDataProvider ProviderType { get; set; }
        public List<string> ServerList { get; set; }
        public string LogonString { get; set; }
        public IHostForm HostForm { get; set; }
        public IGenesisIdGenerator IdGenerator { get; set; }
        public bool HookDatabase { get; set; }
        public int UpdateFrequenceMS { get; set; }
    }
}
