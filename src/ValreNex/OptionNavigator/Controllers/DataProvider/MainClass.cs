/*
 * Declares an empty public class whose only member is a parameterless constructor with no body; it
 * holds no state and does nothing.
 */
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{    public class MainClass
    {
        public MainClass()
        {

        }
    }
}
