/*
 * Dialog contract for choosing one moment or shear force curve. Initialise it with the original
 * curve and the bending or shear, stillwater or wave, condition and hog or sag filters, show it
 * modally, then read GetSelectedCurve.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
    public interface IHullGirderLoadSelector
    {
        Nullable<Boolean> ShowModal();

        bool InitialiseDialog(object editCompartmentController, ShipDataDS.CMomentAndShearForceCurves originalCurve, string lcName, CSRCurveBendingOrShear dialogBendingOrShear, CSRCurveStillwaterOrWave dialogStillwaterOrWave, CSRCurveCondition dialogCurveCondition, List<CSRCurveHogOrSag> dialogCurveHogOrSag);

        ShipDataDS.CMomentAndShearForceCurves GetSelectedCurve();
    }
}
