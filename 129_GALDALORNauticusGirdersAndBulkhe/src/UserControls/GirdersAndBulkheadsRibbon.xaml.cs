/*
 * Ribbon control for the GirdersAndBulkheads plugin. After loading its XAML, it sets a new
 * GirdersAndBulkheadsCommands instance as its data context, so ribbon bindings resolve against
 * those commands.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Commands;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for GirdersAndBulkheadsRibbon.xaml
    /// </summary>
    public partial class GirdersAndBulkheadsRibbon : UserControl, IUserControl
    {
        public GirdersAndBulkheadsRibbon()
        {
            InitializeComponent();

            DataContext = new GirdersAndBulkheadsCommands();
        }

        #region IUserControl Members
        /// <summary>
        /// Exposes the element's Tag through IUserControl.
        /// </summary>
        object IUserControl.Tag
        {
            get { return Tag; }
        }
        #endregion
    }
}
