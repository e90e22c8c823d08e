/*
 * Code-behind for the engine configuration view: it binds the control's CalculationContext to its
 * data context and keeps the firing-order angles in the grids in step with the view model. Row
 * edits wrap the angle into one engine cycle, and leaving an angle box copies its text into the
 * row and has the view model recompute that bank's firing order.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.NMCP.CrankShaftFatigue.Model;
using GALDALOR.NMCP.Common.MVVM;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;
using System.Windows.Data;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
   /// <summary>
   /// Interaction logic for EngineConfigurationView.xaml
   /// </summary>
   public partial class EngineConfigurationView : UserControl
   {
      public EngineConfigurationView()
      {
         InitializeComponent();
         this.SetBinding(FieldBase.CalculationContextProperty, new Binding("CalculationContext"));
      }

      /// <summary>
      /// after column edit the calculated engine angle was not update, so this function forces to update it.
      /// </summary>
      private void EngineFiringOrderBank_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
      {
         ParameterList item = e.Row.Item as ParameterList;
         int angle = 0;
         try
         {
            // Four-stroke angles wrap at 720 and two-stroke angles at 360, so 800 becomes 80 on a
            // four-stroke and 400 becomes 40 on a two-stroke; negative input stays negative, and
            // text that fails to parse leaves 0, which is written back.
            angle = int.Parse(item.Angle);
            if (item.EngineType == EngineType.FourStroke.ToString())
            {
               angle %= 720;
            }
            if (item.EngineType == EngineType.TwoStroke.ToString())
            {
               angle %= 360;
            }
         }
         catch
         {
         }
         item.Angle = angle.ToString();
      }

      private void OnAngleBankBLostFocus(object sender, RoutedEventArgs e)
      {
         FrameworkElement element = (FrameworkElement)e.OriginalSource;

         TextBox textBox = element as TextBox;
         ParameterList row = element.DataContext as ParameterList;
         row.Angle = textBox.Text;

         (DataContext as EngineConfigurationViewModel).UpdateFiringOrderBankB();
      }

      private void OnAngleBankALostFocus(object sender, RoutedEventArgs e)
      {
         FrameworkElement element = (FrameworkElement)e.OriginalSource;

         TextBox textBox = element as TextBox;
         ParameterList row = element.DataContext as ParameterList;
         row.Angle = textBox.Text;
         
         (DataContext as EngineConfigurationViewModel).UpdateFiringOrderBankA();
      }      
   }
}
