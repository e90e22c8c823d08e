/*
 * Code-behind for a validating edit window; it only builds the XAML-defined content and gives the
 * base window its OK button.
 */
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views {
    /// <summary>
    /// EditStiffenerPositionView
    /// </summary>
    public partial class EditStiffenerPositionView : DataValidationWindow {
        public EditStiffenerPositionView() {
            InitializeComponent();
        }

        /// <summary>
        /// The base class gets the OK button from here, so the XAML must define a button named
        /// btnOK.
        /// </summary>
        protected override ActiproSoftware.Windows.Controls.Ribbon.Controls.Button OkButton => this.btnOK;
    }
}
