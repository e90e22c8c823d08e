/*
 * Hosts the cross-section ribbon markup and binds it to the shared `CrossSectionCommands.Current`
 * object, so every ribbon binding resolves against that one instance.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    public partial class CrossSectionRibbon : UserControl, IUserControl
    {
        public CrossSectionRibbon()
        {
            InitializeComponent();
            DataContext = CrossSectionCommands.Current;
        }
    }
}
