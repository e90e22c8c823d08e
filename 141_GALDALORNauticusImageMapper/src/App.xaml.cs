/*
 * Reads the command-line arguments into Application.Properties before the normal startup runs.
 * "-f" takes the next argument as its value, "-d" keeps the rest of the same argument, and any
 * argument not starting with "-" is stored as "ArgFile". A later repeat overwrites an earlier
 * value.
 */
using System.Linq;
using System.Windows;

namespace GALDALOR.Nauticus.ImageMapper
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            for (int i = 0; i < e.Args.Count(); i++)
            {
                if (e.Args[i].StartsWith("-f", System.StringComparison.CurrentCultureIgnoreCase) && i + 1 < e.Args.Length)
                {
                    // Skips the consumed value so it is not parsed again; a trailing "-f" with no
                    // value is ignored.
                    i++;
                    this.Properties["ArgFrameTable"] = e.Args[i];
                }
                else if (e.Args[i].StartsWith("-d", System.StringComparison.CurrentCultureIgnoreCase) && i + 1 <= e.Args.Length)
                {
                    // The value is attached to the switch, so "-dmap.xml" stores "map.xml".
                    this.Properties["XMLFile"] = e.Args[i].Substring(2);
                }
                else if (!e.Args[i].StartsWith("-", System.StringComparison.CurrentCultureIgnoreCase) && i < e.Args.Length)
                {
                    this.Properties["ArgFile"] = e.Args[i];
                }
            };

            base.OnStartup(e);
        }
    }
}
