/*
 * Two filter experience levels: Beginner and Experienced.
 */
namespace ValreNex.OptionNavigator.Views.Outlook.Views
{
    enum OutlookFilterLevel
    {
        Beginner,
        Experienced
    }
}
