/*
 * Code-behind for a WPF user control that builds its XAML, binds a calculation-context property to
 * its data context and sets the same notice on two description text blocks.
 */
using System.Windows.Controls;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    /// <summary>
    /// Interaction logic for MaterialView.xaml
    /// </summary>
    public partial class MaterialView : UserControl
    {
        public MaterialView()
        {
            InitializeComponent();
            this.SetBinding(FieldBase.CalculationContextProperty, new System.Windows.Data.Binding("CalculationContext"));
            // These elements exist only after InitializeComponent has run, so this must follow it;
            // the \r\n splits the notice over two lines.
            ManualInputSurfaceFatigueStrengthDescription.Text = "For cold forming treatment fatigue strength should be \r\nself-defined in 'Optional Input' page!";
            ManualInputSubSurfaceFatigueStrengthDescription.Text = "For cold forming treatment fatigue strength should be \r\nself-defined in 'Optional Input' page!";
        }
    }
}
