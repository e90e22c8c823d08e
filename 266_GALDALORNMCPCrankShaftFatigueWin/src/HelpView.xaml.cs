/*
 * Code-behind for the help view; the constructor only loads the XAML and binds the control's
 * CalculationContext property to the CalculationContext of its data context.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.NMCP.CrankShaftFatigue.Model;
using GALDALOR.NMCP.Common.MVVM;
using System.Windows.Data;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
   /// <summary>
   /// Interaction logic for HelpView.xaml
   /// </summary>
   public partial class HelpView : UserControl
   {
      public HelpView()
      {
         InitializeComponent();
         this.SetBinding(FieldBase.CalculationContextProperty, new Binding("CalculationContext"));
      }
   }
}
