/*
 * Builds the misfiring cylinder-pressure result. When at least one engine is selected and the
 * first selected one uses theoretical excitation, it marks the result as misfiring and takes the
 * text table straight from that engine's cylinder pressure calculation. Otherwise it keeps
 * whatever the CylinderPressures base constructor set up.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// CPM (Present for backwards compatibility only)
    /// </summary>
    public class CylinderPressureMisfiring : CylinderPressures
    {
        public CylinderPressureMisfiring(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            if (context.SelectedEngines.Count > 0)
            {
                // Only the first selected engine is used; its key looks up the diesel in the
                // current data model, so further selections are ignored.
                var firstEngine = TvcDataModel.Current.Data.Diesels[context.SelectedEngines.ToList()[0].Key];
                if (firstEngine.ExcitationMethod == ExcitationMethodType.Theoretical)
                {
                    IsMisfiring = true;
                    List<List<double>> cps;
                    firstEngine.CalculateCylinderPressures(out cps);
                    TextResultsToBeDisplayed = cps;
                }
            }
        }

        public override string GetResultName()
        {
            return "Absolute cylinder pressure (Misfiring)";
        }

        public override bool IsResultVisiable()
        {
            if (Context == null) return false;
            if (!Context.IsFreeAnalysis && Context.IsTextResult) return true;
            return false;
        }
    }
}
