using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for RibbonSlots.xaml
    /// </summary>
    public partial class RibbonSlots : UserControl, IUserControl
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public RibbonSlots()
        {
            // Loads the XAML and creates SlotsRibbon; until this runs the named field is null, so
            // no ribbon access may come before it.
            InitializeComponent();
        }
        #endregion Constructor

        #region IUserControl Members
        /// <summary>
        /// Gets the tag
        /// </summary>
        object IUserControl.Tag => base.Tag;

        #endregion IUserControl Members
    }
}
