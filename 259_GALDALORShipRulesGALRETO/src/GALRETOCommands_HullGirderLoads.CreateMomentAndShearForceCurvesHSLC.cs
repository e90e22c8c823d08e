/*
 * Makes sure a fixed set of moment and shear-force envelope curves for the HSLC ship type exists
 * in the ship's data set, and adds any that are missing. Each curve is identified by five category
 * strings: ship type, bending or shear, stillwater or wave, condition, and hog/sag variant. For
 * each combination, CurveExist checks the data set first, and only a miss leads to
 * CreateMomentAndShearForceCurve with a new GUID, a description label and the envelope curve type.
 * Twelve combinations are checked for every ship, and four more only when IsMultihull is true. If
 * the ship or its data set is null, nothing is checked or created.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using System;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommands_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        /// <summary>
        /// Runs sixteen independent check-then-create pairs in a fixed order, so curves are added
        /// in that order whenever several are missing. In each pair, the five category arguments
        /// given to CurveExist must match the ones given to the creation call. If they differ, the
        /// check never finds the curve it guards, and a new one is created on every run, or the
        /// wanted curve is never created.
        /// </summary>
        private void CreateMomentAndShearForceCurvesHSLC()
        {
            // With no ship loaded there is no data set to inspect, so the method returns without
            // creating anything and without reporting it.
            if (_csisShip == null)
                return;
            // Read once and passed to every CurveExist call below. The creation calls take no data
            // set argument, so this local is used only for the existence checks.
            ShipDataDS dataSet = _csisShip.ShipData.DataSet;
            // A ship without a data set also ends the method before any check runs.
            if (dataSet == null)
                return;

            // First group, stillwater seagoing: bending hogging and sagging, then shear positive
            // and negative. All four are labelled "Rule minimum".
            if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Hogging))
            {
                // The GUID is new on every call and is not part of the CurveExist key. Only the
                // five category strings decide whether a curve counts as present.
                CreateMomentAndShearForceCurve(
                    Guid.NewGuid().ToString(),
                    (string)CSRCurveShipType.HSLC,
                    (string)CSRCurveBendingOrShear.Bending,
                    (string)CSRCurveStillwaterOrWave.Stillwater,
                    (string)CSRCurveCondition.Seagoing,
                    (string)CSRCurveHogOrSag.Hogging,
                    "Rule minimum",
                    (string)CSRCurveType.EnvelopeCurve);
            }

            // Same stillwater seagoing bending key as above, with the sagging variant in place of
            // hogging.
            if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Sagging))
            {
                CreateMomentAndShearForceCurve(
                    Guid.NewGuid().ToString(),
                    (string)CSRCurveShipType.HSLC,
                    (string)CSRCurveBendingOrShear.Bending,
                    (string)CSRCurveStillwaterOrWave.Stillwater,
                    (string)CSRCurveCondition.Seagoing,
                    (string)CSRCurveHogOrSag.Sagging,
                    "Rule minimum",
                    (string)CSRCurveType.EnvelopeCurve);
            }

            // Shear curves use Positive and Negative as the fifth key instead of Hogging and
            // Sagging.
            if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Positive))
            {
                CreateMomentAndShearForceCurve(
                    Guid.NewGuid().ToString(),
                    (string)CSRCurveShipType.HSLC,
                    (string)CSRCurveBendingOrShear.Shear,
                    (string)CSRCurveStillwaterOrWave.Stillwater,
                    (string)CSRCurveCondition.Seagoing,
                    (string)CSRCurveHogOrSag.Positive,
                    "Rule minimum",
                    (string)CSRCurveType.EnvelopeCurve);
            }

            // Completes the stillwater seagoing group with the negative shear curve.
            if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Negative))
            {
                 CreateMomentAndShearForceCurve(
                    Guid.NewGuid().ToString(),
                    (string)CSRCurveShipType.HSLC,
                    (string)CSRCurveBendingOrShear.Shear,
                    (string)CSRCurveStillwaterOrWave.Stillwater,
                    (string)CSRCurveCondition.Seagoing,
                    (string)CSRCurveHogOrSag.Negative,
                    "Rule minimum",
                    (string)CSRCurveType.EnvelopeCurve);
            }
            // Second group, wave loads in the HighSpeed condition. Here the label depends on the
            // variant: hogging bending and positive shear are "Crest landing", while sagging
            // bending and negative shear are "Hollow landing".
            if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.HighSpeed, (string)CSRCurveHogOrSag.Hogging))
            {
                CreateMomentAndShearForceCurve(
                    Guid.NewGuid().ToString(),
                    (string)CSRCurveShipType.HSLC,
                    (string)CSRCurveBendingOrShear.Bending,
                    (string)CSRCurveStillwaterOrWave.Wave,
                    (string)CSRCurveCondition.HighSpeed,
                    (string)CSRCurveHogOrSag.Hogging,
                    "Crest landing",
                    (string)CSRCurveType.EnvelopeCurve);
            }

            // Sagging bending in HighSpeed gets the "Hollow landing" label, unlike the hogging
            // curve above.
            if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.HighSpeed, (string)CSRCurveHogOrSag.Sagging))
            {
                CreateMomentAndShearForceCurve(
                    Guid.NewGuid().ToString(),
                    (string)CSRCurveShipType.HSLC,
                    (string)CSRCurveBendingOrShear.Bending,
                    (string)CSRCurveStillwaterOrWave.Wave,
                    (string)CSRCurveCondition.HighSpeed,
                    (string)CSRCurveHogOrSag.Sagging,
                    "Hollow landing",
                    (string)CSRCurveType.EnvelopeCurve);
            }

            // Positive shear pairs with "Crest landing", the same label as hogging bending.
            if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.HighSpeed, (string)CSRCurveHogOrSag.Positive))
            {
                CreateMomentAndShearForceCurve(
                    Guid.NewGuid().ToString(),
                    (string)CSRCurveShipType.HSLC,
                    (string)CSRCurveBendingOrShear.Shear,
                    (string)CSRCurveStillwaterOrWave.Wave,
                    (string)CSRCurveCondition.HighSpeed,
                    (string)CSRCurveHogOrSag.Positive,
                    "Crest landing",
                    (string)CSRCurveType.EnvelopeCurve);
            }

            // Negative shear pairs with "Hollow landing", the same label as sagging bending.
            if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.HighSpeed, (string)CSRCurveHogOrSag.Negative))
            {
                CreateMomentAndShearForceCurve(
                    Guid.NewGuid().ToString(),
                    (string)CSRCurveShipType.HSLC,
                    (string)CSRCurveBendingOrShear.Shear,
                    (string)CSRCurveStillwaterOrWave.Wave,
                    (string)CSRCurveCondition.HighSpeed,
                    (string)CSRCurveHogOrSag.Negative,
                    "Hollow landing",
                    (string)CSRCurveType.EnvelopeCurve);
            }

            // Third group, wave loads in the Seagoing condition. It repeats the four variants of
            // the stillwater seagoing group, all labelled "Rule minimum"; only the stillwater/wave
            // key differs.
            if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Hogging))
            {
                CreateMomentAndShearForceCurve(
                    Guid.NewGuid().ToString(),
                    (string)CSRCurveShipType.HSLC,
                    (string)CSRCurveBendingOrShear.Bending,
                    (string)CSRCurveStillwaterOrWave.Wave,
                    (string)CSRCurveCondition.Seagoing,
                    (string)CSRCurveHogOrSag.Hogging,
                    "Rule minimum",
                    (string)CSRCurveType.EnvelopeCurve);
            }

            // Wave seagoing sagging bending, keyed apart from the stillwater curve by the Wave
            // category.
            if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Sagging))
            {
                CreateMomentAndShearForceCurve(
                    Guid.NewGuid().ToString(),
                    (string)CSRCurveShipType.HSLC,
                    (string)CSRCurveBendingOrShear.Bending,
                    (string)CSRCurveStillwaterOrWave.Wave,
                    (string)CSRCurveCondition.Seagoing,
                    (string)CSRCurveHogOrSag.Sagging,
                    "Rule minimum",
                    (string)CSRCurveType.EnvelopeCurve);
            }

            // Wave seagoing positive shear.
            if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Positive))
            {
                CreateMomentAndShearForceCurve(
                    Guid.NewGuid().ToString(),
                    (string)CSRCurveShipType.HSLC,
                    (string)CSRCurveBendingOrShear.Shear,
                    (string)CSRCurveStillwaterOrWave.Wave,
                    (string)CSRCurveCondition.Seagoing,
                    (string)CSRCurveHogOrSag.Positive,
                    "Rule minimum",
                    (string)CSRCurveType.EnvelopeCurve);
            }

            // Last curve created for every ship regardless of hull count.
            if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.Seagoing, (string)CSRCurveHogOrSag.Negative))
            {
                CreateMomentAndShearForceCurve(
                    Guid.NewGuid().ToString(),
                    (string)CSRCurveShipType.HSLC,
                    (string)CSRCurveBendingOrShear.Shear,
                    (string)CSRCurveStillwaterOrWave.Wave,
                    (string)CSRCurveCondition.Seagoing,
                    (string)CSRCurveHogOrSag.Negative,
                    "Rule minimum",
                    (string)CSRCurveType.EnvelopeCurve);
            }

            // The twin-hull curves are checked and created only while IsMultihull is true. When it
            // is false, this block is skipped entirely, and twin-hull curves already in the data
            // set are neither looked at nor removed here.
            if (IsMultihull)
            {
                // Every twin-hull curve uses the TwinHull condition and the label "For ref. only",
                // in place of the rule or landing labels above.
                if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.TwinHull, (string)CSRCurveHogOrSag.TwinHullHogSag))
                {
                    CreateMomentAndShearForceCurve(
                        Guid.NewGuid().ToString(),
                        (string)CSRCurveShipType.HSLC,
                        (string)CSRCurveBendingOrShear.Bending,
                        (string)CSRCurveStillwaterOrWave.Wave,
                        (string)CSRCurveCondition.TwinHull,
                        (string)CSRCurveHogOrSag.TwinHullHogSag,
                        "For ref. only",
                        (string)CSRCurveType.EnvelopeCurve);
                }

                // Pitch is stored as a fifth-key variant under the Bending category, next to
                // TwinHullHogSag.
                if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.TwinHull, (string)CSRCurveHogOrSag.Pitch))
                {
                    CreateMomentAndShearForceCurve(
                        Guid.NewGuid().ToString(),
                        (string)CSRCurveShipType.HSLC,
                        (string)CSRCurveBendingOrShear.Bending,
                        (string)CSRCurveStillwaterOrWave.Wave,
                        (string)CSRCurveCondition.TwinHull,
                        (string)CSRCurveHogOrSag.Pitch,
                        "For ref. only",
                        (string)CSRCurveType.EnvelopeCurve);
                }

                // TorsionHSLC is likewise kept under Bending with the wave TwinHull keys, so its
                // existence check uses Bending as well.
                if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.TwinHull, (string)CSRCurveHogOrSag.TorsionHSLC))
                {
                    CreateMomentAndShearForceCurve(
                        Guid.NewGuid().ToString(),
                        (string)CSRCurveShipType.HSLC,
                        (string)CSRCurveBendingOrShear.Bending,
                        (string)CSRCurveStillwaterOrWave.Wave,
                        (string)CSRCurveCondition.TwinHull,
                        (string)CSRCurveHogOrSag.TorsionHSLC,
                        "For ref. only",
                        (string)CSRCurveType.EnvelopeCurve);
                }

                // Only the TwinHullHogSag variant gets a shear curve in this group. Pitch and
                // TorsionHSLC appear only under Bending.
                if (!CurveExist(dataSet, (string)CSRCurveShipType.HSLC, (string)CSRCurveBendingOrShear.Shear, (string)CSRCurveStillwaterOrWave.Wave, (string)CSRCurveCondition.TwinHull, (string)CSRCurveHogOrSag.TwinHullHogSag))
                {
                    CreateMomentAndShearForceCurve(
                        Guid.NewGuid().ToString(),
                        (string)CSRCurveShipType.HSLC,
                        (string)CSRCurveBendingOrShear.Shear,
                        (string)CSRCurveStillwaterOrWave.Wave,
                        (string)CSRCurveCondition.TwinHull,
                        (string)CSRCurveHogOrSag.TwinHullHogSag,
                        "For ref. only",
                        (string)CSRCurveType.EnvelopeCurve);
                }
            }
        }
    }
}
