/*
 * Code-behind for the engine data control: after loading its XAML, it binds
 * FieldBase.CalculationContextProperty on itself to the CalculationContext property of whatever
 * DataContext it receives.
 */
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    public partial class EngineDataView : UserControl
    {
        #region constructor
        public EngineDataView()
        {
            this.InitializeComponent();
            this.SetBinding(FieldBase.CalculationContextProperty, new Binding("CalculationContext"));

        }
        #endregion
    }
}
