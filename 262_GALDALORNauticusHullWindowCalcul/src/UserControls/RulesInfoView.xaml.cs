/*
 * User control that shows rule information and asks its view model to refresh each time it loads.
 * The view model comes from the DataContext that is set from outside.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for RulesInfoView.xaml
    /// </summary>
    public partial class RulesInfoView : UserControl, IUserControl
    {
        public RulesInfoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The IUserControl Tag is supplied explicitly, forwarding the FrameworkElement Tag.
        /// </summary>
        object IUserControl.Tag
        {
            get { return Tag; }
        }
        private void GenericDataControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Other DataContext types and a null DataContext are skipped without error.
            if (DataContext is RulesInfoViewModel)
            {
                (DataContext as RulesInfoViewModel).Refresh();
            }
        }
    }
}
