/*
 * Declares a contract for a tab-activation callback and the kinds of main-menu buttons, numbered
 * from zero.
 */
namespace ValreNex.OptionNavigator.Views.MarketControls
{
    public interface IOETabControl {
        void TabActivated();
    }

    public enum MainMenuButtonType
    {
        Chain = 0,
        Portfolio,
        Volatility,
        Outlook,
        Filter,
        Calculator,
        History,
        Detach,
        Settings
    }
}
