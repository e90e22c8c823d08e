/*
 * Code-behind for a WPF user control that builds its XAML content, then binds a
 * calculation-context property to its data context.
 */
using System.Windows.Controls;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    /// <summary>
    /// Interaction logic for ImportDigitizedPressureCurvesView.xaml
    /// </summary>
    public partial class ImportDigitizedPressureCurvesView : UserControl
    {
        public ImportDigitizedPressureCurvesView()
        {
            InitializeComponent();
            // A Binding with only a path reads CalculationContext from the current DataContext and
            // updates when that changes.
            this.SetBinding(FieldBase.CalculationContextProperty, new System.Windows.Data.Binding("CalculationContext"));
        }
    }
}
