/*
 * Code-behind for the ribbon that binds its buttons to a GeneralCrossSectionCommands instance,
 * either a new one or one the caller passes in.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Commands;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.UserControls
{
    public partial class GeneralCrossSectionRibbon : IUserControl
    {
        #region Constructors

        public GeneralCrossSectionRibbon()
        {
            InitializeComponent();
            // Each new commands instance also subscribes to add-node mode messages.
            DataContext = new GeneralCrossSectionCommands();
        }

        public GeneralCrossSectionRibbon(GeneralCrossSectionCommands commands)
        {
            InitializeComponent();
            DataContext = commands;
        }

        #endregion
    }
}
