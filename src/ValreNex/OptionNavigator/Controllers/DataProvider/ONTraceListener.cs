/*
 * Trace listener that also implements ICustomListener and takes an IOptionApplication; its
 * constructor and both Write overrides have empty bodies, so messages routed here produce no
 * output.
 */
using System.Diagnostics;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
    public class ONTraceListener : TraceListener, ICustomListener
    {
        private IOptionApplication _application;


        public ONTraceListener( IOptionApplication application)
        {
        }

        public override void Write(string message)
        {
        }

        public override void WriteLine(string message)
        {
        }
    }
}
