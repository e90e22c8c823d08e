/*
 * Modal window wrapping HeavyUnitLoadSupportPointsControl. It keeps no state of its own: the view
 * model, initialisation and updating all pass through to the view model that is the inner
 * control's DataContext. OK sets a true DialogResult and closes the window. Copying supports
 * between load objects is a static view model call that does not depend on the dialog.
 */
using System.Windows;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.UserControls
{
   /// <summary>
   /// Interaction logic for HeavyUnitLoadSupportPointsWindow.xaml
   /// </summary>
   public partial class HeavyUnitLoadSupportPointsWindow
   {
      public HeavyUnitLoadSupportPointsWindow()
      {
         InitializeComponent();
      }

      private void btnOkClosed_Click(object sender, RoutedEventArgs e)
      {
        this.DialogResult = true;
        this.Close();
      }

      public HeavyUnitLoadSupportPointsViewModel SupportPointsViewModel
      {
        get 
        {
          // Reads and writes go straight to the inner control, which also makes the value its
          // DataContext.
          return this.HeavyUnitLoadSupportPointsCtrl.SupportPointsViewModel;
        }
        set
        {
          this.HeavyUnitLoadSupportPointsCtrl.SupportPointsViewModel = value;
        }
      }

      public bool InitialiseDialog(object editCompartmentController, CLoadObject originalFootPrint, string lcName, bool useSimplifiedEquipmentLoad)
      {
         // Returns false when the inner control has no HeavyUnitLoadSupportPointsViewModel as
         // DataContext.
         return (this.HeavyUnitLoadSupportPointsCtrl.DataContext as HeavyUnitLoadSupportPointsViewModel)?.InitialiseDialog(editCompartmentController, originalFootPrint, lcName, useSimplifiedEquipmentLoad) ?? false;
      }

      public void UpdateLoadObject(CompAndLoadsDS dataSet)
      {
         (this.HeavyUnitLoadSupportPointsCtrl.DataContext as HeavyUnitLoadSupportPointsViewModel)?.UpdateLoadObject(dataSet);
      }

      public void CopySupportsFromOldToNewLoadObject(CompAndLoadsDS dataSet, CLoadCondition currentLoadCondition, CLoadObject oldLoadObject, CLoadObject newLoadObject)
      {
        // Static call that uses none of this window's state, so it works without showing the
        // dialog.
        HeavyUnitLoadSupportPointsViewModel.CopySupportsFromOldToNewLoadObject(dataSet, currentLoadCondition, oldLoadObject, newLoadObject);
      }
   }
}
