using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>Dialog that provide information about application</summary>
    public partial class AboutView : UserControl
    {
        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="AboutView" /> class.</summary>
        public AboutView ()
        {
            // Loads the layout defined in markup; without this call the control has no content.
            InitializeComponent ();
        }

        #endregion Constructors
    }
}
