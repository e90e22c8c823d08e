/*
 * Code-behind for the optional input control: it binds FieldBase.CalculationContextProperty to the
 * DataContext's CalculationContext and fills three text elements with fixed guidance.
 */
using GALDALOR.NMCP.Common.MVVM;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    public partial class OptionalInputView : UserControl
    {
        #region constructor
        public OptionalInputView()
        {
            this.InitializeComponent();
            this.SetBinding(FieldBase.CalculationContextProperty, new Binding("CalculationContext"));
            // These texts can only be set after InitializeComponent, which creates the named
            // elements they are written into.
            this.FatigueTestDescription.Text = "Fatigue testing should follow the MELVENIX-CG-0037 Appendix D (IACS M53 Appendix IV) – Guidance for evaluation of fatigue test.";
            this.VonMiseDescription1.Text = "The ratio between bending and torsion fatigue differs significantly from SQRT(3),";
            this.VonMiseDescription2.Text= "one should consider replacing the use of the von Mises criterion with the Gough Pollard criterion.";
        }
        #endregion
    }
}
