/*
 * After loading the XAML, binds FieldBase.CalculationContextProperty on this estimate-Fex control
 * to the CalculationContext property of its DataContext.
 */
using System.Windows.Controls;
using System.Windows.Data;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View
{
    /// <summary>
    /// Interaction logic for EstimateFexView.xaml
    /// </summary>
    public partial class EstimateFexView : UserControl
    {
        public EstimateFexView()
        {
            InitializeComponent();
            SetBinding(FieldBase.CalculationContextProperty, new Binding("CalculationContext"));
        }
    }
}
