using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin;
namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for RudderRibbon.xaml
    /// </summary>
    public partial class RudderRibbon : UserControl, GALDALOR.Commons.Plugin.Interfaces.IUserControl
    {
        /// <summary>
        /// Ribbon for the rudder plugin: its buttons bind to the RudderCommands the plugin sets as
        /// DataContext, the report ones stacked in the ReportGroup panel.
        /// </summary>
        public RudderRibbon()
        {
            InitializeComponent();
        }

         #region IUserControl members
        /// <summary>
        /// Returns the control's own WPF Tag so the host reads the same value that was set on the
        /// element.
        /// </summary>
        object GALDALOR.Commons.Plugin.Interfaces.IUserControl.Tag { get => base.Tag; }
        #endregion
    }
}
