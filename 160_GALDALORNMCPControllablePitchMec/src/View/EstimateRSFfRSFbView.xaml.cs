/*
 * After loading the XAML, binds FieldBase.CalculationContextProperty on this RSFf/RSFb estimate
 * control to the CalculationContext property of its DataContext.
 */
using System.Windows.Controls;
using System.Windows.Data;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View
{
    /// <summary>
    /// Interaction logic for EstimateRSFfRSFbView.xaml
    /// </summary>
    public partial class EstimateRSFfRSFbView : UserControl
    {
        public EstimateRSFfRSFbView()
        {
            InitializeComponent();
            SetBinding(FieldBase.CalculationContextProperty, new Binding("CalculationContext"));
        }
    }
}
