/*
 * Code-behind for the bitmap ribbon. Its DataContext is set by the plugin to the shared Commands
 * object.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Commons.BitmapPlugin.ViewModel;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Util;
using System.Windows.Controls;

namespace GALDALOR.Commons.BitmapPlugin.Views
{
    public partial class Ribbon : UserControl, IUserControl
    {
        public Ribbon()
        {
            InitializeComponent();
        }

        private void PopupButton_Click(object sender, ExecuteRoutedEventArgs e)
        {
        }


        /// <summary>
        /// Exposes the control's own Tag through the IUserControl interface.
        /// </summary>
        object IUserControl.Tag => this.Tag;
    }
}
