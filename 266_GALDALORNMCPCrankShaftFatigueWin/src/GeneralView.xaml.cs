/*
 * Code-behind for the general view: it binds the control's CalculationContext to its data context
 * and keeps the user from clearing both calculation method boxes.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.NMCP.CrankShaftFatigue.Model;
using GALDALOR.NMCP.Common.MVVM;
using System.Windows.Data;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
   /// <summary>
   /// Interaction logic for GeneralView.xaml
   /// </summary>
   public partial class GeneralView : UserControl
   {
      public GeneralView()
      {
         InitializeComponent();
         this.SetBinding(FieldBase.CalculationContextProperty, new Binding("CalculationContext"));
      }
      private void CalculationMethod_Unchecked(object sender, RoutedEventArgs e)
      {
         // When the box just cleared was the last one checked, a warning is shown and that same
         // box is checked again, so at least one method stays selected.
         if ((cbIACS.IsChecked == false) && (cbMELVENIX.IsChecked == false))
         {
            MessageBox.Show("Invalid operation!" + System.Environment.NewLine + System.Environment.NewLine + "Please choose at least one method to continue.", "Nauticus Machinery", MessageBoxButton.OK, MessageBoxImage.Hand);
            CheckBox currentCheckBox = sender as CheckBox;
            if (currentCheckBox != null)
            {
               currentCheckBox.IsChecked = true;
            }
         }
      }
   }
}
