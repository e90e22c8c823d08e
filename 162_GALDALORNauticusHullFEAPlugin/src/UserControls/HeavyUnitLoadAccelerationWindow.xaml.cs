/*
 * Dialog for editing the acceleration values of a heavy unit load, bound to a
 * HeavyUnitLoadAccelerationViewModel. InitialiseDialog parses the acceleration text stored in the
 * load's mAssemblyId into the view model, using "Rule" when none is stored. After the dialog
 * closes, UpdateLoadObject writes the view model's text back to the load and returns it for use as
 * a caption. Enter and Escape act as OK and Cancel.
 */
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.UserControls
{
   /// <summary>
   /// Interaction logic for HeavyUnitLoadAccelerationWindow.xaml
   /// </summary>
   public partial class HeavyUnitLoadAccelerationWindow : Window
   {
      /// <inheritdoc />
      public HeavyUnitLoadAccelerationWindow()
      {
         InitializeComponent();
         // Without a supplied view model the window creates its own.
         this.DataContext = new HeavyUnitLoadAccelerationViewModel();
      }

      /// <inheritdoc />
      public HeavyUnitLoadAccelerationWindow(HeavyUnitLoadAccelerationViewModel viewModel)
      {
         InitializeComponent();
         // A null view model falls back to a new one, so DataContext always holds this view model
         // type.
         this.DataContext = viewModel ?? new HeavyUnitLoadAccelerationViewModel();
      }

      private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
      {
         // Setting DialogResult closes a window shown with ShowDialog and gives false to the
         // caller.
         this.DialogResult = false;
      }

      private void BtnOK_Click(object sender, ExecuteRoutedEventArgs e)
      {
         this.DialogResult = true;
      }

      private void Window_KeyDown(object sender, KeyEventArgs e)
      {
         switch (e.Key)
         {
            case Key.Enter:
               // Enter confirms only while OK is enabled, so the keyboard cannot get round a
               // disabled button.
               if (this.BtnOk.IsEnabled)
               {
                  // Null event arguments are passed; the click handlers do not read them.
                  this.BtnOK_Click(sender, null);
               }
               break;
            case Key.Escape:
               this.BtnCancel_OnClick(sender, null);
               break;
            default:
               break;
         }
      }

      /// <summary>
      /// Initialises the dialog after opening and parses the acceleration values from the load object
      /// </summary>
      /// <param name="originalHeavyUnitLoad"></param>
      /// <param name="lcName">The load condition name</param>
      /// <returns></returns>
      public bool InitialiseDialog(CLoadObject originalHeavyUnitLoad, string lcName)
      {
         var accelCategory = "Rule";

         // With no stored text, "Rule" is the category parsed.
         if (!originalHeavyUnitLoad.IsmAssemblyIdNull())
         {
            accelCategory = originalHeavyUnitLoad.mAssemblyId;
         }

         if (this.DataContext is HeavyUnitLoadAccelerationViewModel viewModel)
         {
            viewModel.ParseStoredAccelerationValues(accelCategory);
            viewModel.IsForMultiUpdate = false;
         }

         // Always reports success.
         return true;
      }

      /// <summary>
      /// Updates the load object with the new values
      /// </summary>
      /// <param name="originalHeavyUnitLoad"></param>
      /// <returns>string describing the acceleration type used, used for caption</returns>
      public string UpdateLoadObject(ref CLoadObject originalHeavyUnitLoad)
      {
         var viewModel = this.DataContext as HeavyUnitLoadAccelerationViewModel;
         var accelCategory = "Rule";

         if (viewModel != null)
         {
            // If DataContext is not this view model, the returned caption stays "Rule".
            accelCategory = viewModel.AccelerationValuesToString();
         }

         if (originalHeavyUnitLoad != null)
         {
            // With no view model this writes null to mAssemblyId, while the method still returns
            // "Rule".
            originalHeavyUnitLoad.mAssemblyId = viewModel?.AccelerationValuesToString();
         }

         return accelCategory;
      }
   }
}
