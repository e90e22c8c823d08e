/*
 * A user control that displays an information message. InfoText reads and writes the text of the
 * infoText element directly.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    public partial class UnlockSharedDataControl : UserControl
    {
        public UnlockSharedDataControl()
        {
            InitializeComponent();                                 
        }

        public object DependingStorage
        {
            get { return null; }
            set { }
        }

        public string InfoText
        {
            get { return infoText.Text; }
            set { infoText.Text = value; }
        }
    }
}
