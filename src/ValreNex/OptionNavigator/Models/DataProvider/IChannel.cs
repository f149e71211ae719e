using System;
using System.Collections.Generic;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// A message from the host: its type and text.
    /// </summary>
    public delegate void OnChannelMessageReceived(object sender, DoubleArgEvent<int, List<string>> e);

    /// <summary>
    /// A named message channel to the host platform.
    /// </summary>
    public interface IChannel : IDisposable
    {
        event OnChannelMessageReceived MessageReceived;
        string Name { get; set; }
        void PostMessage(int code, ref string message);
    }
}
