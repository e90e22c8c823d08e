/*
 * Adapts the heavy-unit-load support-points window to the IHeavyUnitLoadSupportPoints interface.
 * InitialiseDialog builds and stores a fresh window and clears the OK flag; ShowModal sets that
 * flag when the dialog returns true; AlignMultiEditLoadObjects acts only when the flag is set.
 * GetLinkCellText and UpdateLoadObject forward to the stored window, so they need InitialiseDialog
 * first, whereas copying supports needs no window.
 */
using System;
using System.Windows;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using GALDALOR.Nauticus.Hull.FEAPlugin.UserControls;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Utils
{
    public class HeavyUnitLoadSupportPointsView : IHeavyUnitLoadSupportPoints
    {
        /// <summary>
        /// True only after the current window's dialog has returned true. Each InitialiseDialog
        /// call resets it, so a cancelled or closed dialog leaves it false.
        /// </summary>
        private bool _closedWithOkButton;
        private HeavyUnitLoadSupportPointsWindow _heavyUnitLoadSupportPointsWindow;
        
        public bool? ShowModal()
        {
            // Stays null when no window exists or when showing the window threw; the exception is
            // logged, not rethrown.
            bool? isCompleted = null;
            try
            {
                if (_heavyUnitLoadSupportPointsWindow != null)
                {
                    isCompleted = _heavyUnitLoadSupportPointsWindow.ShowDialog();
                    if (isCompleted == true)
                    {
                        _closedWithOkButton = true;
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Error(e, true);
            }
            return isCompleted;
        }

        public bool InitialiseDialog(object editCompartmentController, CompAndLoadsDS.CLoadObject currentHeavyUnitLoad, string lcName, bool useSimplifiedEquipmentLoad)
        {
            _closedWithOkButton = false;
            
            HeavyUnitLoadSupportPointsViewModel viewModel = new HeavyUnitLoadSupportPointsViewModel();
            HeavyUnitLoadSupportPointsWindow heavyUnitLoadSupportPointsWindow = new HeavyUnitLoadSupportPointsWindow()
            {
                SupportPointsViewModel = viewModel,
                Owner = Application.Current.MainWindow,
                WindowStyle = WindowStyle.ToolWindow
            };

            heavyUnitLoadSupportPointsWindow.InitialiseDialog(editCompartmentController, currentHeavyUnitLoad, lcName, useSimplifiedEquipmentLoad);
            // The CoG goes to the view model taken from the inner control's DataContext, and only
            // after the window's own InitialiseDialog has run.
            HeavyUnitLoadSupportPointsViewModel supportPointsViewModel = (HeavyUnitLoadSupportPointsViewModel)heavyUnitLoadSupportPointsWindow.HeavyUnitLoadSupportPointsCtrl.DataContext;
            double xCog = 0.0;
            double yCog = 0.0;
            double zCog = 0.0;
            // Any CoG component that is null in the load row becomes 0.0.
            if (!currentHeavyUnitLoad.IsmXcogNull())
            {
                xCog = currentHeavyUnitLoad.mXcog;
            }
            if (!currentHeavyUnitLoad.IsmYcogNull())
            {
                yCog = currentHeavyUnitLoad.mYcog;
            }
            if (!currentHeavyUnitLoad.IsmZcogNull())
            {
                zCog = currentHeavyUnitLoad.mZcog;
            }
            supportPointsViewModel.SetCurrentCog(xCog, yCog, zCog);
            _heavyUnitLoadSupportPointsWindow = heavyUnitLoadSupportPointsWindow;
            return true;
        }

        public string GetLinkCellText()
        {
            // Reads from the window's SupportPointsViewModel, which InitialiseDialog first
            // assigned a new instance.
            return _heavyUnitLoadSupportPointsWindow.SupportPointsViewModel.GetLinkCellText();
        }

        public void UpdateLoadObject(CompAndLoadsDS dataSet)
        {
            _heavyUnitLoadSupportPointsWindow.UpdateLoadObject(dataSet);
        }

        public void CopySupportsFromOldToNewLoadObject(CompAndLoadsDS dataSet, CompAndLoadsDS.CLoadCondition currentLoadCondition, CompAndLoadsDS.CLoadObject oldLoadObject,
            CompAndLoadsDS.CLoadObject newLoadObject)
        {
            // The method is static on the view model, so this call works without a prepared
            // window.
            HeavyUnitLoadSupportPointsViewModel.CopySupportsFromOldToNewLoadObject(dataSet, currentLoadCondition,
                oldLoadObject, newLoadObject);
        }

        public void AlignMultiEditLoadObjects(CompAndLoadsDS dataSet, CompAndLoadsDS.CLoadObject newLoadObject, CompAndLoadsDS.CLoadCondition newLoadCondition = null)
        {
            // When the dialog was cancelled or never shown, the alignment is skipped and this call
            // leaves the data set untouched.
            if (_closedWithOkButton)
            {
                _heavyUnitLoadSupportPointsWindow.SupportPointsViewModel.AlignMultiEditLoadObjects(dataSet, newLoadObject, newLoadCondition);
            }
        }
    }
}
