using System;

namespace ValreNex.OptionNavigator.CoreResources
{
    public static class ExceptionHelper
    {
        /// <summary>
        /// Logs a server that could not be reached in one line, without the stack.
        /// </summary>
        public static void LogEndpointNotFound(Exception exp)
        {
            Log.Info(string.Format("Server not reachable: {0}", exp.Message));
        }
    }
}
