/*
 * Code-behind for a user control that previews a BracketTemplate; callers push the selection in
 * through the write-only CurrentSelected property.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for BracketPropertyView.xaml
    /// </summary>
    public partial class BracketPropertyView : UserControl, IUserControl
    {
        public BracketPropertyView()
        {
            InitializeComponent();
            
        }

        object IUserControl.Tag => Tag;

        public BracketTemplate CurrentSelected
        {
            set
            {
                // Clearing first makes the preview reapply template selection even when the same
                // instance is set again.
                preview.Content = null;
                preview.Content = value;
            }
        }
    }
}
