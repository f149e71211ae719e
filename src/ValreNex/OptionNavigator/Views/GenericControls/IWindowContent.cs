using ValreNex.OptionNavigator.CoreResources.EventHelpers;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// Content shown in a window host: it says when it is done (with its result) and can be told to close.
    /// </summary>
    public interface IWindowContent
    {
        /// <summary>
        /// The content is done; the argument is its result.
        /// </summary>
        event SingleEventArgHandler<object> ContentClosed;

        /// <summary>
        /// Closes the content as a cancel would.
        /// </summary>
        void CloseContent();
    }
}
