/*
 * Holds the ribbon group and buttons for end connections, and can relabel the group and the
 * new-item button for brackets.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    public partial class RibbonEndCon : System.Windows.Controls.UserControl, IUserControl
    {
        public RibbonEndCon()
        {
            this.InitializeComponent();
        }

        internal bool IsBrackets
        {
            set
            {
                // Setting false changes nothing, so once switched to bracket labels, with the flip
                // button collapsed, the control stays that way.
                if (value)
                {
                    endConGroup.Label = "Bracket";
                    btnEndConn.ToolTip = "New bracket";
                    this.btnFlip.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        object IUserControl.Tag => base.Tag;
    }
}
