/*
 * Ribbon control whose buttons bind to a TransverseBulkheadCommands DataContext. It either creates
 * its own commands instance or uses one passed in.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Commands;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.UserControls
{

    /// <summary>
    /// Interaction logic for TransverseBulkheadRibbon.xaml
    /// </summary>
    public partial class TransverseBulkheadRibbon : UserControl, IUserControl
    {
        public TransverseBulkheadRibbon()
        {
            this.InitializeComponent();

            // The parameterless constructor builds its own commands, so it does not share them
            // with other callers.
            this.DataContext = new TransverseBulkheadCommands();
        }

        public TransverseBulkheadRibbon(TransverseBulkheadCommands commands)
        {
            this.InitializeComponent();

            // The supplied commands become the binding source, and no null check is made.
            this.DataContext = commands;
        }
        object IUserControl.Tag => this.Tag;
    }

}
