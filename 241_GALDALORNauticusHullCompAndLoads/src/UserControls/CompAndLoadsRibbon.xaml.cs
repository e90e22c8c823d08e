/*
 * WPF user control for the compartments and loads ribbon, handed to the plugin host through
 * IUserControl.
 */
namespace GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.UserControls
{
    using System.Windows;
    using System.Windows.Controls;
    using ActiproSoftware.Windows.Controls.Ribbon;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;

    /// <summary>
    /// Interaction logic for CompAndLoadsRibbon.xaml
    /// </summary>
    public partial class CompAndLoadsRibbon : UserControl, IUserControl
    {
        #region Public Constructors

        public CompAndLoadsRibbon()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Explicit Interface Properties

        /// <summary>
        /// Explicit implementation so the interface's read-only Tag returns the control's WPF Tag;
        /// code that holds only the IUserControl can read the tag but not set it.
        /// </summary>
        object IUserControl.Tag
        {
            get { return this.Tag; }
        }

        #endregion
    }
}
