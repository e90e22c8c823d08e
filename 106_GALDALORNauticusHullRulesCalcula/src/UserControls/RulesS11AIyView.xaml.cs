using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls
{
    /// <summary>
    /// UserControl for displaying rules S11A: Iy computation results.
    /// </summary>
    public partial class RulesS11AIyView : UserControl, IUserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RulesS11AIyView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Explicit implementation so IUserControl.Tag returns this control's WPF Tag property.
        /// </summary>
        object IUserControl.Tag => base.Tag;

    }
}
