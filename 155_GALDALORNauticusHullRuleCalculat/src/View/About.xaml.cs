using System.Reflection;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View
{
    /// <summary>
    ///     Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
            // If the assembly has no version, the label shows only "Version: ".
            VersionNumber.Content = "Version: " + Assembly.GetExecutingAssembly().GetName().Version?.ToString();
        }
    }
}
