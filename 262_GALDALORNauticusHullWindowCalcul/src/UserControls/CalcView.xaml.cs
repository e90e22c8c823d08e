/*
 * Code-behind for a WPF user control: the constructor loads its XAML, and the control's Tag is
 * handed to the plugin framework through IUserControl.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for CalcView.xaml
    /// </summary>
    public partial class CalcView : UserControl, IUserControl
    {
        public CalcView()
        {
            InitializeComponent();
        }


        #region interface IUsercontrol
        /// <summary>
        /// Explicit implementation, so callers holding an IUserControl read the control's own Tag
        /// and get no setter.
        /// </summary>
        object IUserControl.Tag
        {
            get { return Tag; }
        }
        #endregion
    }
}
