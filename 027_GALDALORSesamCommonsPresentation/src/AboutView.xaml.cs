/*
 * Code-behind for the about dialog's view; the constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public partial class AboutView : UserControl
    {
        #region Public Constructors

        public AboutView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors
    }
}
