using System;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// The host switched trading through the program on or off.
    /// </summary>
    public class OptionNavEnabledEventArgs : EventArgs
    {
        public bool Enabled { get; set; }
    }
}
