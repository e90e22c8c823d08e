using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Commands;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Model;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.UserControls
{
    /// <summary>
    /// The edit view of the check analyses: the analyses of the workspace, opened by a double
    /// click or the Open button.
    /// </summary>
    public partial class RCA_View : UserControl, IUserControl
    {
        private RCA_Commands _commands;

        public RCA_View()
        {
            InitializeComponent();
        }

        /// <summary>The shared commands; setting them gives the view its view model.</summary>
        public RCA_Commands Commands
        {
            get { return _commands; }
            set
            {
                _commands = value;
                DataContext = new RCA_ViewModel(value);
            }
        }

        private void lstAnalyses_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (lstAnalyses.SelectedItem is SingleAnalysis analysis && _commands != null
                && _commands.OpenAnalysisCommand.CanExecute(analysis))
            {
                _commands.OpenAnalysisCommand.Execute(analysis);
                e.Handled = true;
            }
        }

        object IUserControl.Tag => base.Tag;
    }
}
