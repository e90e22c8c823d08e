/*
 * Adapts the heavy-unit-load acceleration window to the IHeavyUnitLoadAcceleration interface. A
 * caller first prepares a window with InitialiseDialog or SetMultiUpdateValue; each builds a fresh
 * window and replaces the stored one. The caller then calls ShowModal and finally
 * UpdateLoadObject, which both act on that stored window.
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
    public class HeavyUnitLoadAccelerationView: IHeavyUnitLoadAcceleration
    {
        private HeavyUnitLoadAccelerationWindow _heavyUnitLoadAccelerationWindow;
        public bool? ShowModal()
        {
            // Stays null when no window has been prepared or when showing the window throws; the
            // exception is logged rather than rethrown.
            bool? isCompleted = null;
            try
            {
                if (_heavyUnitLoadAccelerationWindow != null)
                {
                    isCompleted = _heavyUnitLoadAccelerationWindow.ShowDialog();
                }
            }
            catch (Exception e)
            {
                LogService.Error(e, true);
            }
            return isCompleted;
        }

        public bool InitialiseDialog(CompAndLoadsDS.CLoadObject currentHeavyUnitLoad, double axRule, double ayRule, double azRule,
            double axEnv, double ayEnv, double azEnv, string lcName)
        {
            HeavyUnitLoadAccelerationWindow heavyUnitLoadAccelerationWindow = new HeavyUnitLoadAccelerationWindow();
            heavyUnitLoadAccelerationWindow.Owner = Application.Current.MainWindow;
            heavyUnitLoadAccelerationWindow.WindowStyle = WindowStyle.ToolWindow;
            heavyUnitLoadAccelerationWindow.Width = 400;
            heavyUnitLoadAccelerationWindow.Height = 185;
            HeavyUnitLoadAccelerationViewModel viewModel = (HeavyUnitLoadAccelerationViewModel)heavyUnitLoadAccelerationWindow.DataContext;
            // Components that are null in the load row default to 0.0, so a load with no stored
            // CoG is treated as sitting at the origin.
            double xCog = 0.0;
            double yCog = 0.0;
            double zCog = 0.0;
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
            viewModel.LoadCaseName = lcName;
            viewModel.SetCurrentCog(xCog, yCog, zCog);
            viewModel.SetRuleLoadAccelerationForCurrentCog(axRule, ayRule, azRule);
            viewModel.SetEnvelopeAccelerationForCurrentCog(axEnv, ayEnv, azEnv);
            heavyUnitLoadAccelerationWindow.InitialiseDialog(currentHeavyUnitLoad, lcName);
            _heavyUnitLoadAccelerationWindow = heavyUnitLoadAccelerationWindow;
            // Always returns true; a failure while building the window surfaces as an exception,
            // not as a false result.
            return true;
        }

        public void SetMultiUpdateValue(string accelerationStr)
        {
            // Builds a window for editing several loads at once. Instead of a CoG and
            // accelerations, it parses a previously stored acceleration string and sets
            // IsForMultiUpdate.
            HeavyUnitLoadAccelerationWindow heavyUnitLoadAccelerationWindow = new HeavyUnitLoadAccelerationWindow();
            heavyUnitLoadAccelerationWindow.Owner = Application.Current.MainWindow;
            heavyUnitLoadAccelerationWindow.WindowStyle = WindowStyle.ToolWindow;
            heavyUnitLoadAccelerationWindow.Width = 400;
            heavyUnitLoadAccelerationWindow.Height = 185;
            HeavyUnitLoadAccelerationViewModel viewModel = (HeavyUnitLoadAccelerationViewModel)heavyUnitLoadAccelerationWindow.DataContext;
            // The cast yields null when DataContext is null, which these guards tolerate; a
            // DataContext of any other type would throw at the cast instead.
            viewModel?.ParseStoredAccelerationValues(accelerationStr);
            if (viewModel != null)
            {
                viewModel.IsForMultiUpdate = true;
            }
            _heavyUnitLoadAccelerationWindow = heavyUnitLoadAccelerationWindow;
        }

        public string UpdateLoadObject(ref CompAndLoadsDS.CLoadObject currentHeavyUnitLoad)
        {
            // Needs a prior InitialiseDialog or SetMultiUpdateValue call; the window's result
            // string is returned unchanged.
            return _heavyUnitLoadAccelerationWindow.UpdateLoadObject(ref currentHeavyUnitLoad);
        }
    }
}
