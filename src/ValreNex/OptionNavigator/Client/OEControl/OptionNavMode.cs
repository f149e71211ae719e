/*
 * Defines three navigation modes with fixed integer values 0, 1 and 2.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValreNex.OptionNavigator.Client.OEControl
{
    public enum OptionNavMode 
    { 
        Basic=0,
        Full_EOD=1,
        Full_RT=2 
    }
}
