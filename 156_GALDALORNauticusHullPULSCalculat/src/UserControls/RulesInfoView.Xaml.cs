/*
 * User control that shows its Tag through IUserControl and, once loaded, asks its view model to
 * refresh.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;


namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.UserControls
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


        #region IUserControl Members
        /// <summary>
        /// Explicit implementation, reachable only through an IUserControl reference; it returns
        /// the control's own Tag.
        /// </summary>
        object IUserControl.Tag
        {
            get
            {
                return Tag;
            }
        }

        #endregion

        /// <summary>
        /// Refresh is called with a null argument only when DataContext is a RulesInfoViewModel;
        /// any other or null DataContext leaves the view unchanged.
        /// </summary>
        private void GenericDataControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is RulesInfoViewModel)
            {
                (DataContext as RulesInfoViewModel).Refresh(null);
            }
        }
    }
}
