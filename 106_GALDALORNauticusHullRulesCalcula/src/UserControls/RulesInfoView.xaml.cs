using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls
{
    /// <summary>
    /// UserControl for displaying rules information.
    /// </summary>
    public partial class RulesInfoView : UserControl, IUserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RulesInfoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Explicit implementation so IUserControl.Tag returns the same value as the WPF Tag
        /// property, without hiding it on the class.
        /// </summary>
        object IUserControl.Tag => base.Tag;

        /// <summary>
        /// Refreshes the view when it is created.
        /// </summary>
        /// <param name="sender">GenericDataControl</param>
        /// <param name="e">RoutedEventArgs</param>
        private void GenericDataControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Refresh runs only when the DataContext is a RulesInfoViewModel; any other or no
            // DataContext leaves the view as loaded. The load event can fire again when the
            // control is re-attached, so the refresh repeats then.
            if ((DataContext is RulesInfoViewModel))
            {
                (DataContext as RulesInfoViewModel).Refresh(null);
            }
        }
    }
}
