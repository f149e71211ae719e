using System;

namespace ValreNex.OptionNavigator.CoreResources
{
    /// <summary>
    /// A command of the debug window, called with its name.
    /// </summary>
    public delegate void DebugCallback(string name);

    /// <summary>
    /// The debug window as the data layer sees it: commands, output and the server choice.
    /// </summary>
    public interface IDebugOutput
    {
        Func<string> OnNeedServer { get; set; }
        Action<string> ServerChanged { get; set; }
        void AddCommand(string name, DebugCallback callback);
        void ClearOutput();
        void WriteLine(string msg);
    }
}
