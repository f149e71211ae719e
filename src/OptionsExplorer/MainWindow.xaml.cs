/*
 * Stores the first command-line argument, when one is given, in the application's Properties under
 * PathToConfig before normal WPF startup continues.
 */
using System;
using System.Linq;
using System.Windows;

namespace OptionsExplorer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            if (e.Args != null && e.Args.Count() > 0)
            {
                Properties["PathToConfig"] = e.Args[0];
            }

            base.OnStartup(e);
        }
    }
}
