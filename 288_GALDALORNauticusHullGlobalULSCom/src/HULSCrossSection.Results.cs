using System;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.MELVENIX;
using Weldetec.TaskExecution;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent
{
    public partial class HULSCrossSection
    {
        /// <summary>
        /// Takes the capacity results of the axial hogging, axial sagging and shear runs into the
        /// capacity models of the section: each result is matched to its model by panel and model
        /// ID; an axial result (a usage factor) becomes the hogging or sagging efficiency, a shear
        /// result the shear capacity, both checked as setPulsResult does; the PULS slenderness
        /// warnings of the stiffened and unstiffened plates are reported. Curved shell and class
        /// note 301 models give their own usage (for the latter, applied over ultimate stress).
        /// </summary>
        public void ReadCapacityModelResults(IPulsStiffenedPlate[] s3AxialHog, IPulsStiffenedPlate[] s3AxialSag, IPulsStiffenedPlate[] s3Shear,
            IPulsUnstiffenedPlate[] u3AxialHog, IPulsUnstiffenedPlate[] u3AxialSag, IPulsUnstiffenedPlate[] u3Shear,
            MCurvedCapacityModel[] curvedHog, MCurvedCapacityModel[] curvedSag, MCurvedCapacityModel[] curvedShear,
            MClassNote301CapacityModel[] cn301Hog, MClassNote301CapacityModel[] cn301Sag, RuleErrorList errorList)
        {
            foreach (var r in s3AxialHog)
                SetResult(r.PanelID, r.ID, "S3", errorList, m => { m.EfficiencyParameterHog = setPulsResult(m, true, r.UCUsageFactor, r.ErrorCode, r.WarningCode, errorList); m.HasHoggingLoads = true; CheckSlendernessReqEtcSP(r, m, errorList); });
            foreach (var r in s3AxialSag)
                SetResult(r.PanelID, r.ID, "S3", errorList, m => { m.EfficiencyParameterSag = setPulsResult(m, true, r.UCUsageFactor, r.ErrorCode, r.WarningCode, errorList); m.HasSaggingLoads = true; CheckSlendernessReqEtcSP(r, m, errorList); });
            foreach (var r in s3Shear)
                SetResult(r.PanelID, r.ID, "S3", errorList, m => m.ULSShear = setPulsResult(m, false, r.UCTau12, r.ErrorCode, r.WarningCode, errorList));

            foreach (var r in u3AxialHog)
                SetResult(r.PanelID, r.ID, "U3", errorList, m => { m.EfficiencyParameterHog = setPulsResult(m, true, r.UCUsageFactor, r.ErrorCode, r.WarningCode, errorList); m.HasHoggingLoads = true; CheckSlendernessReqEtcUP(r, m, errorList); });
            foreach (var r in u3AxialSag)
                SetResult(r.PanelID, r.ID, "U3", errorList, m => { m.EfficiencyParameterSag = setPulsResult(m, true, r.UCUsageFactor, r.ErrorCode, r.WarningCode, errorList); m.HasSaggingLoads = true; CheckSlendernessReqEtcUP(r, m, errorList); });
            foreach (var r in u3Shear)
                SetResult(r.PanelID, r.ID, "U3", errorList, m => m.ULSShear = setPulsResult(m, false, r.UCTau12, r.ErrorCode, r.WarningCode, errorList));

            foreach (var r in curvedHog)
                SetResult(r.PanelID, r.ID, "curved shell", errorList, m => { m.EfficiencyParameterHog = setPulsResult(m, true, r.UCUsageFactor, 0, 0, errorList); m.HasHoggingLoads = true; });
            foreach (var r in curvedSag)
                SetResult(r.PanelID, r.ID, "curved shell", errorList, m => { m.EfficiencyParameterSag = setPulsResult(m, true, r.UCUsageFactor, 0, 0, errorList); m.HasSaggingLoads = true; });
            foreach (var r in curvedShear)
                SetResult(r.PanelID, r.ID, "curved shell", errorList, m => m.ULSShear = setPulsResult(m, false, r.UC_Tau12, 0, 0, errorList));

            foreach (var r in cn301Hog)
                SetResult(r.PanelID, r.ID, "CN30.1", errorList, m => { m.EfficiencyParameterHog = setPulsResult(m, true, Usage(r), 0, 0, errorList); m.HasHoggingLoads = true; });
            foreach (var r in cn301Sag)
                SetResult(r.PanelID, r.ID, "CN30.1", errorList, m => { m.EfficiencyParameterSag = setPulsResult(m, true, Usage(r), 0, 0, errorList); m.HasSaggingLoads = true; });
        }

        /// <summary>The applied over the ultimate stress of a class note 301 plate; 0 when no capacity was found.</summary>
        private static double Usage(IRpPlate plate) => plate.UC_Sigma11 > MConst.TOLERANCE ? plate.Sigma11 / plate.UC_Sigma11 : 0.0;

        /// <summary>
        /// Applies a result to the capacity model of the section with the panel and model ID of
        /// the result; a result no model of the section matches is reported as a mismatch.
        /// </summary>
        private void SetResult(int panelId, int id, string capModelId, RuleErrorList errorList, Action<MCapacityModel> apply)
        {
            foreach (MPanel panel in _mCrossSection.Panels)
                foreach (MCapacityModel model in panel.CapacityModels)
                    if (model.PanelID == panelId && model.ID == id)
                    {
                        apply(model);
                        return;
                    }
            errorList.AddError("No capacity model of the cross-section matches the " + capModelId + " result of panel " + panelId + ", model " + id + ".");
        }
    }
}
