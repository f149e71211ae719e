using ValreNex.OptionNavigator.CoreResources.EventHelpers;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// A window (or a panel of the shell's trusted layer) that shows one content.
    /// </summary>
    public interface IWindowHost
    {
        string WindowTitle { get; set; }

        /// <summary>
        /// The content closed; the sender is the content and the argument its result.
        /// </summary>
        event SingleEventArgHandler<object> ContentClosed;

        void ShowHost();
    }
}
