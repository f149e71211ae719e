/*
 * Names the test kinds as an enum whose fourteen values run from 0 to 13 in declaration order.
 */
using System.Windows.Forms;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.Models.DataManager;
using ValreNex.Models.DataManager.Realtime;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
    public enum TestTypes
    {
        /// <summary>
        /// Each later member is one more than the one before, so inserting a member renumbers every
        /// member after it.
        /// </summary>
        BlobTest = 0,
        GetFillsTest,
        AddOrderTest,
        AddAccountTest,
        TradingDbTest,
        RetreiveChainRequest,
        SubscribeTest,
        LoadChainTest,
        HistoryTest,
        TimeMachineTest,
        DataStructCompare,
        FutureTests,
        GetSymbolsTest,
        GetAnnouncementTest
    }


}
