/*
 * Editor dialog whose only code behind gives the base class the markup's btnOK as its OK button.
 */
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for DistRefValueEditor.xaml
    /// </summary>
    public partial class DistRefValueEditor
    {
        public DistRefValueEditor()
        {
            InitializeComponent();
        }

        protected override Button OkButton => btnOK;
    }
}
