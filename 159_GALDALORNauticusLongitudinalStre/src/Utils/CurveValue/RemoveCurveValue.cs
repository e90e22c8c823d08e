/*
 * Removes the point selected in a CurveViewModel from its curve by dropping it from the curve's
 * CurveValues collection and deleting its backing CCurveValues row; it does nothing when no
 * workspace is open.
 */
#region
using System.Collections.Generic;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using log4net;
#endregion

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils.CurveValue
{
    public class RemoveCurveValue
    {
        private static readonly ILog Log =
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly CurveViewModel _curveViewModel;

        private readonly IWorkspaceService _workspaceService =
    ServiceContainer.Current.Resolve<IWorkspaceService>();

        public RemoveCurveValue(CurveViewModel curveViewModel)
        {
            _curveViewModel = curveViewModel;
        }

        public void Remove()
        {
            if (_workspaceService.CurrentWorkspace == null)
            {
                return;
            }

            // The point leaves the model collection before its dataset row is deleted; both steps
            // are needed so the model and the dataset stay paired.
            _curveViewModel.SelectedCurve.CurveValues.Remove(_curveViewModel.SelectedCurveValue);
            _curveViewModel.SelectedCurveValue.CurveValueRow.Delete();
        }
    }
}
