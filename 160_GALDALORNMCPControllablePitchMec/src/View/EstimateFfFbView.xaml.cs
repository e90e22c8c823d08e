/*
 * Loads the XAML, then binds FieldBase.CalculationContextProperty on this control to the
 * CalculationContext property of its DataContext, as the Fex view does.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View
{

    /// <summary>
    /// Interaction logic for EstimateFfFbView.xaml
    /// </summary>
    public partial class EstimateFfFbView
    {

        public EstimateFfFbView()
        {
            InitializeComponent();
            SetBinding(FieldBase.CalculationContextProperty, new Binding("CalculationContext"));
        }
    }
}
