using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.DesignParameters.Plugin.Commands;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.UserControls
{
    /// <summary>
    /// The ribbon of the design parameters: New (with the name asked in its popup), Import and
    /// Export, bound to the design parameters commands.
    /// </summary>
    public partial class DesignParametersRibbon : UserControl, IUserControl
    {
        public DesignParametersRibbon()
        {
            InitializeComponent();
            DataContext = new DesignParametersCommands();
        }

        object IUserControl.Tag => Tag;
    }
}
