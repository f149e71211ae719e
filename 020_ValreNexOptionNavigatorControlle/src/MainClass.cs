using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.Core.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.Core;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{    public class MainClass
    {
        /// <summary>
        /// Has no members and does nothing when constructed.
        /// </summary>
        public MainClass()
        {

        }
    }
}
