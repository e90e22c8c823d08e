/*
 * Property panel with popup editors for UV node positions, closed through the OK and Cancel
 * handlers. OK first commits the edit through the button's UVNodePositionViewModel, when it has
 * one, and then closes; Cancel only closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for PanelProperties.xaml
    /// </summary>
    public partial class PanelProperties : UserControl, GALDALOR.Commons.Plugin.Interfaces.IUserControl
    {
        public PanelProperties()
        {
            InitializeComponent();
        }

        private void ButtonUVNodeEdit_OK_Click(object sender, RoutedEventArgs e)
        {
            (((FrameworkElement)sender).DataContext as UVNodePositionViewModel)?.CommitChangesToUVNode(true);
            CloseParentPopup(sender);
        }

        private void ButtonUVNodeEdit_Cancel_Click(object sender, RoutedEventArgs e)
        {
            CloseParentPopup(sender);
        }

        /// <summary>
        /// Walks up the logical Parent chain from the button to the first enclosing Popup and
        /// closes it. The step up happens before the test, so the sender itself is never checked.
        /// If there is no Popup ancestor, the loop ends at the top of the chain and nothing closes.
        /// </summary>
        static private void CloseParentPopup(object sender)
        {
            FrameworkElement element = sender as FrameworkElement;
            while (element != null)
            {
                element = element.Parent as FrameworkElement;
                var popup = element as Popup;
                if (popup != null)
                {
                    popup.IsOpen = false;
                    return;
                }
            }
        }
    }
}
