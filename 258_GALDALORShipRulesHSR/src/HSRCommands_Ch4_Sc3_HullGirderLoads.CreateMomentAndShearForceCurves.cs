/*
 * Adds placeholder envelope curves for the HSR ship type to the ship's data set, one for each
 * combination of bending or shear, stillwater, wave or total, loading condition and direction, but
 * only where CurveExist reports no matching curve. The method runs a fixed sequence of blocks that
 * reassign four shared local strings before each check, so every CreateMomentAndShearForceCurve
 * call uses whatever values the preceding assignments left. Each new curve gets a fresh GUID
 * string as its key and a fixed text naming where its values come from. At most 30 curves are
 * created, or 31 for tankers.
 */
using System;
using System.Runtime.InteropServices;

using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Runtime.InteropServices.ComTypes;
using System.Data;
using LambdaExpression = System.Linq.Expressions.LambdaExpression;
using System.Windows;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommands_Ch4_Sc3_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        // HSR curve dervied class

        protected override void CreateMomentAndShearForceCurves()
        {
            // Without a loaded ship model there is no data set to inspect or extend, so the method
            // returns and adds nothing.
            if (_csisShip == null) return;
            // This data set is the only thing CurveExist queries, so every existence check below
            // looks at the same ship data.
            ShipDataDS shipds = _csisShip.ShipData.DataSet;
            // A ship with no data set returns here, before any curve is checked or created.
            if (shipds == null) return; 
            var isBulkCarrier = ClassNotationBulkCarrier;

            // Every curve this method creates is an envelope curve; the type is never reassigned
            // below.
            string curveType = CSRCurveType.EnvelopeCurve;
            // All existence checks and new curves are keyed to the HSR ship type, so curves stored
            // under other ship types do not stop these from being created.
            string shipType = CSRCurveShipType.HSR;
            // Bending is set first and stays until the shear section, so every block before that
            // section creates moment curves.
            string bendingOrShear = CSRCurveBendingOrShear.Bending;
            // These three locals are declared without values and assigned inside each block before
            // their first use. A block that forgets an assignment silently reuses the previous
            // block's value and checks or creates the wrong combination.
            string stillwaterOrWave;
            string condition;
            string hogOrSag;

            // Stillwater and additionalstillwater New curves 
            stillwaterOrWave = CSRCurveStillwaterOrWave.Stillwater;
            {
                {
                    // Seagoing stillwater bending gets both sagging and hogging curves, each
                    // described as user defined or minimum, meaning the user is expected to supply
                    // or confirm the values.
                    condition = CSRCurveCondition.Seagoing;
                    {
                        hogOrSag = CSRCurveHogOrSag.Sagging;
                        // The check comes before the create, so the curve is added only when none
                        // exists for this exact combination. The new GUID is random and not
                        // derived from the combination, so the check is the only thing that
                        // prevents duplicates.
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "User defined/Minimum", curveType);
                    }
                    {
                        // Only hogOrSag changes between this block and the previous one; shipType,
                        // bendingOrShear, stillwaterOrWave and condition are carried over
                        // unchanged.
                        hogOrSag = CSRCurveHogOrSag.Hogging;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "User defined/Minimum", curveType);
                    }
                }

                {
                    // The flooding condition description names a default of 1.1 times the seagoing
                    // minimum. Here it is only passed as text; no factor is computed in this
                    // method.
                    condition = CSRCurveCondition.FloodingSea;
                    {
                        hogOrSag = CSRCurveHogOrSag.Sagging;
                        // For example, on a ship that already has a flooding sagging stillwater
                        // curve, this check is true and the call is skipped, while the hogging
                        // block below can still create its own curve.
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag,
                                "User defined (1.1*minimum seagoing as default)", curveType);
                    }
                    {
                        hogOrSag = CSRCurveHogOrSag.Hogging;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag,
                                "User defined (1.1*minimum seagoing as default)", curveType);
                    }
                }

                {
                    // The harbour description names a default of 1.25 times the seagoing minimum.
                    // As with flooding, this is descriptive text and the method applies no factor.
                    condition = CSRCurveCondition.Harbour;
                    {
                        hogOrSag = CSRCurveHogOrSag.Sagging;
                        // Harbour sagging and hogging follow the same check-then-create pattern as
                        // seagoing, differing only in the condition value and the description
                        // string.
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag,
                                "User defined (1.25*minimum seagoing as default)", curveType);
                    }
                    {
                        hogOrSag = CSRCurveHogOrSag.Hogging;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag,
                                "User defined (1.25*minimum seagoing as default)", curveType);
                    }
                }

                // The HULS condition is added only when the applicable rules mark the ship as a
                // tanker, so other ships get six stillwater bending curves instead of seven.
                if (ShipHM.ApplicableRules.IsTanker)
                {
                    // HULS is the last assignment to condition in the stillwater section, but the
                    // wave section reassigns condition before its first check, so this value is
                    // never carried over.
                    condition = CSRCurveCondition.HULS;
                    {
                        // Only a sagging curve is created for HULS; no hogging counterpart is
                        // checked or added.
                        hogOrSag = CSRCurveHogOrSag.Sagging;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag,
                                "Maximum still water bending moment for operational seagoing homogeneous full load condition", curveType);
                    }
                }
            }

            // Wave and total New curves 
            stillwaterOrWave = CSRCurveStillwaterOrWave.Wave;
            { 
                
                {
                    // Switching to wave restarts the condition list at seagoing. Because each
                    // curve key includes stillwaterOrWave, these checks do not collide with the
                    // stillwater curves of the same condition and direction.
                    condition = CSRCurveCondition.Seagoing;
                    {
                        hogOrSag = CSRCurveHogOrSag.Sagging;
                        // Wave curves are described as rule minimum, so their source is the rule
                        // formula rather than user input.
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType
                                );
                    }
                    {
                        hogOrSag = CSRCurveHogOrSag.Hogging;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType);
                    }
                    {
                        // Seagoing wave bending adds horizontal and torsion directions beside
                        // sagging and hogging, using the same hogOrSag slot. These two carry a
                        // description tied to the moulded draught T instead of the rule minimum.
                        hogOrSag = CSRCurveHogOrSag.Horizontal;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule values at draught moulded (T)", curveType);
                    }
                    {
                        // Torsion is stored as a bending curve because bendingOrShear is still
                        // bending here, so it is found and keyed under that value.
                        hogOrSag = CSRCurveHogOrSag.Torsion;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule values at draught moulded (T)", curveType);
                    }
                }

                {
                    // Flooding wave bending has only sagging and hogging; unlike seagoing and
                    // fatigue, it has no horizontal or torsion curves.
                    condition = CSRCurveCondition.FloodingSea;
                    {
                        hogOrSag = CSRCurveHogOrSag.Sagging;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType);
                    }
                    {
                        hogOrSag = CSRCurveHogOrSag.Hogging;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType);
                    }
                }

                {
                    // Harbour wave bending mirrors the flooding block: two directions, both rule
                    // minimum.
                    condition = CSRCurveCondition.Harbour;
                    {
                        hogOrSag = CSRCurveHogOrSag.Sagging;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType);
                    }
                    {
                        hogOrSag = CSRCurveHogOrSag.Hogging;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType);
                    }
                }

                {
                    // Fatigue appears only in the wave section and has the same four directions
                    // and descriptions as seagoing wave, giving twelve wave bending combinations
                    // in all.
                    condition = CSRCurveCondition.Fatigue;
                    {
                        hogOrSag = CSRCurveHogOrSag.Sagging;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType);
                    }
                    {
                        hogOrSag = CSRCurveHogOrSag.Hogging;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType);
                    }
                    {
                        // The fatigue horizontal and torsion curves share the draught T
                        // description with their seagoing counterparts, so the two conditions
                        // differ only in the condition value.
                        hogOrSag = CSRCurveHogOrSag.Horizontal;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule values at draught moulded (T)", curveType);
                    }
                    {
                        hogOrSag = CSRCurveHogOrSag.Torsion;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule values at draught moulded (T)", curveType);
                    }
                }
            }
            // Total
            stillwaterOrWave = CSRCurveStillwaterOrWave.StillwaterPlusWave;
            {
                {
                    // The total section, stillwater plus wave, checks only the seagoing condition,
                    // so flooding, harbour, fatigue and HULS have no combined bending curves.
                    condition = CSRCurveCondition.Seagoing;
                    {
                        hogOrSag = CSRCurveHogOrSag.Sagging;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType);
                    }
                    {
                        // Seagoing total hogging is the last bending check; the next block
                        // switches bendingOrShear to shear for every remaining call.
                        hogOrSag = CSRCurveHogOrSag.Hogging;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType);
                    }
                }
            }

            // Shear force New curves 
            bendingOrShear = CSRCurveBendingOrShear.Shear;
            // Stillwater
            stillwaterOrWave = CSRCurveStillwaterOrWave.Stillwater;
            {
                {
                    // From here bendingOrShear is shear, and hogOrSag carries positive or negative
                    // sign values instead of sagging or hogging, so all later checks use those
                    // keys.
                    condition = CSRCurveCondition.Seagoing;
                    {
                        hogOrSag = CSRCurveHogOrSag.Positive;
                        // Shear curves are described as user defined permissible or minimum, so
                        // seagoing stillwater shear starts as a value the user is expected to
                        // supply or confirm.
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "User defined permissible/Minimum",
                                curveType);
                    }
                    {
                        hogOrSag = CSRCurveHogOrSag.Negative;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "User defined permissible/Minimum",
                                curveType);
                    }
                }

                {
                    // Flooding stillwater shear drops the minimum part of the description, leaving
                    // only user defined permissible, unlike seagoing and harbour.
                    condition = CSRCurveCondition.FloodingSea;
                    {
                        hogOrSag = CSRCurveHogOrSag.Positive;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "User defined permissible",
                                curveType);
                    }
                    {
                        // The negative flooding curve gets the same description as the positive
                        // one, so both signs carry matching text.
                        hogOrSag = CSRCurveHogOrSag.Negative;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "User defined permissible",
                                curveType);
                    }
                }

                {
                    // Harbour stillwater shear uses the same text as seagoing. No HULS shear curve
                    // is checked here, even for tankers.
                    condition = CSRCurveCondition.Harbour;
                    {
                        hogOrSag = CSRCurveHogOrSag.Positive;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "User defined permissible/Minimum",
                                curveType);
                    }
                    {
                        // This is the sixth and last stillwater shear check: three conditions
                        // times two signs.
                        hogOrSag = CSRCurveHogOrSag.Negative;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "User defined permissible/Minimum",
                                curveType);
                    }
                }
            }

            // Wave
            stillwaterOrWave = CSRCurveStillwaterOrWave.Wave;
            {
                {
                    // Wave shear is created only for the seagoing condition, with positive and
                    // negative signs and the rule minimum description.
                    condition = CSRCurveCondition.Seagoing;
                    {
                        hogOrSag = CSRCurveHogOrSag.Positive;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType);
                    }
                    {
                        // Negative seagoing wave shear follows the same pattern as positive, with
                        // only hogOrSag changed.
                        hogOrSag = CSRCurveHogOrSag.Negative;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType);
                    }
                }
            }
            // Total
            stillwaterOrWave = CSRCurveStillwaterOrWave.StillwaterPlusWave;
            {
                {
                    // Total shear is also limited to seagoing, making a total of ten shear curves
                    // at most.
                    condition = CSRCurveCondition.Seagoing;
                    {
                        hogOrSag = CSRCurveHogOrSag.Positive;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType);
                    }
                    {
                        // This is the last check; after it the shared locals go out of scope, and
                        // nothing is returned.
                        hogOrSag = CSRCurveHogOrSag.Negative;
                        if (!CurveExist(shipds, shipType, bendingOrShear, stillwaterOrWave, condition, hogOrSag))
                            CreateMomentAndShearForceCurve(Guid.NewGuid().ToString(), shipType, bendingOrShear,
                                stillwaterOrWave, condition, hogOrSag, "Rule minimum", curveType);
                    }
                }
            }
        }
    }
}
