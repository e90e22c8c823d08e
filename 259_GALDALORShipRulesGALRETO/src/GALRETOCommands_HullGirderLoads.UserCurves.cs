/*
 * Decides which hull girder load curves a user may enter under the applicable rules, whether a
 * default user curve is created for a curve key, and removes curve rows the rules do not allow
 * from the ship's moment and shear force curve table. Each curve is keyed by four strings:
 * bending/shear/bi-moment, stillwater/wave/ice, the condition, and hog/sag or loading case.
 * IsUserValuesApplicable tests such a key against flags on ShipHM.ApplicableRules.
 * RemoveInvalidCurves first collects rows through fixed table filters, then, for offshore rules,
 * through IsUserValuesApplicable, and deletes them all at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommands_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        #region Public Methods
		/// <summary>
		/// Returns true when a user curve with this key is allowed. The checks run in a fixed
		/// order: the RUNAV flag accepts everything, the HSLC flag accepts anything that is not
		/// wave, and only then are the keys examined branch by branch. A key string matching none
		/// of the branches leaves acceptable at its initial false.
		/// </summary>
		public override bool IsUserValuesApplicable(string bendingOrShear, string stillOrWave, string seagoingOrHarbour, string hoggOrSagg)
        {
            bool acceptable = false;

            // Tested first, so it wins over HSLC and every rule below, whatever the four keys
            // hold.
            if (ShipHM.ApplicableRules.IsOBBEBEX_RUNAV)
            {
                return true;
            }

            if (ShipHM.ApplicableRules.IsOBBEBEX_HSLC)
            {
                // HSLC accepts any bending type and condition, including Ice and unrecognised
                // values, as long as the curve is not wave.
                return (stillOrWave != CSRCurveStillwaterOrWave.Wave);
            }

            if (bendingOrShear == CSRCurveBendingOrShear.Bending)
            {
                if (stillOrWave == CSRCurveStillwaterOrWave.Stillwater)
                {
                    // SpecialOperations counts only while SpecialOperationsApplicable is set; any
                    // condition outside this list stays false.
                    if (seagoingOrHarbour == CSRCurveCondition.Seagoing ||
                        seagoingOrHarbour == CSRCurveCondition.Transit ||
                        seagoingOrHarbour == CSRCurveCondition.Fatigue ||
                        seagoingOrHarbour == CSRCurveCondition.Harbour ||
                        seagoingOrHarbour == CSRCurveCondition.FloodingSea ||
                        seagoingOrHarbour == CSRCurveCondition.Flooding ||
                        seagoingOrHarbour == CSRCurveCondition.SeagoingSurvival ||
                        seagoingOrHarbour == CSRCurveCondition.SeagoingOperating ||
                        (seagoingOrHarbour == CSRCurveCondition.SpecialOperations && ShipHM.ApplicableRules.SpecialOperationsApplicable))
                    {
                        acceptable = true;
                    }
                }
                else if (stillOrWave == CSRCurveStillwaterOrWave.Wave)
                {
                    // Offshore wave bending depends on the unit type, the transit class and the
                    // hog/sag value together.
                    if (ShipHM.ApplicableRules.IsOBBEBEX_Offshore)
                    {
                        if (hoggOrSagg == CSRCurveHogOrSag.Hogging ||
                            hoggOrSagg == CSRCurveHogOrSag.Sagging)
                        {
                            if (seagoingOrHarbour == CSRCurveCondition.Seagoing ||
                                seagoingOrHarbour == CSRCurveCondition.Transit)
                            {
                                // Seagoing and Transit hogging or sagging need a drilling or
                                // production unit with benign restricted transit; other offshore
                                // units get false.
                                acceptable = 
                                    (ShipHM.ApplicableRules.IsDrillingUnit && ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit) || (ShipHM.ApplicableRules.IsProductionAndStorageUnit && ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit);
                            }
                            else if (seagoingOrHarbour == CSRCurveCondition.SeagoingSurvival ||
                                    seagoingOrHarbour == CSRCurveCondition.SeagoingOperating)
                            {
                                acceptable = true;
                            }
                        }
                        else if (hoggOrSagg == CSRCurveHogOrSag.Ballast ||
                                 hoggOrSagg == CSRCurveHogOrSag.FullLoad ||
                                 hoggOrSagg == CSRCurveHogOrSag.Operating ||
                                 hoggOrSagg == CSRCurveHogOrSag.Transit)
                        {
                            // These loading-case values are accepted only under Fatigue; any other
                            // condition keeps false.
                            if (seagoingOrHarbour == CSRCurveCondition.Fatigue)
                            {
                                if (hoggOrSagg == CSRCurveHogOrSag.FullLoad ||
                                    hoggOrSagg == CSRCurveHogOrSag.Operating)
                                {
                                    acceptable = (ShipHM.ApplicableRules.IsDrillingUnit || ShipHM.ApplicableRules.IsProductionAndStorageUnit || ShipHM.ApplicableRules.IsWellInterventionUnit);
                                }
                                else if (hoggOrSagg == CSRCurveHogOrSag.Ballast ||
                                    hoggOrSagg == CSRCurveHogOrSag.Transit)
                                {
                                    // Example: a production unit with Ballast under Fatigue gives
                                    // true whatever its transit class, while a drilling unit also
                                    // needs benign restricted transit.
                                    acceptable = (ShipHM.ApplicableRules.IsDrillingUnit && ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit) || (ShipHM.ApplicableRules.IsProductionAndStorageUnit);
                                }

                            }

                        }
                        else if ((hoggOrSagg == CSRCurveHogOrSag.Horizontal || hoggOrSagg == CSRCurveHogOrSag.Torsion) && ShipHM.ApplicableRules.RuleEdition >= 201907)
                        {
                            // Horizontal and Torsion reach this point only when RuleEdition is at
                            // least 201907; for a lower edition the branch is skipped and the
                            // result stays false.
                            if (seagoingOrHarbour == CSRCurveCondition.SeagoingSurvival)
                            {
                                acceptable = (ShipHM.ApplicableRules.IsDrillingUnit || ShipHM.ApplicableRules.IsProductionAndStorageUnit);
                            }
                            else if (seagoingOrHarbour == CSRCurveCondition.Transit)
                            {
                                acceptable = ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit && (ShipHM.ApplicableRules.IsDrillingUnit || ShipHM.ApplicableRules.IsProductionAndStorageUnit);

                            }
                            else if (seagoingOrHarbour == CSRCurveCondition.Fatigue)
                            {
                                acceptable = ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit && (ShipHM.ApplicableRules.IsDrillingUnit || ShipHM.ApplicableRules.IsProductionAndStorageUnit);
                            }
                        }
                    }
                    else
                    {
                        // Non-offshore wave bending accepts any condition except Fatigue and any
                        // hog/sag value except Torsion and Horizontal; for example, Seagoing with
                        // Hogging gives true.
                        acceptable = (seagoingOrHarbour != CSRCurveCondition.Fatigue && hoggOrSagg != CSRCurveHogOrSag.Torsion && hoggOrSagg != CSRCurveHogOrSag.Horizontal);
                    }
                }
                else if (stillOrWave == CSRCurveStillwaterOrWave.Ice)
                {
                    // Ice bending is accepted for every condition and hog/sag value.
                    acceptable = true;
                }
            }
            else if (bendingOrShear == CSRCurveBendingOrShear.Shear)
            {
                if (stillOrWave == CSRCurveStillwaterOrWave.Stillwater)
                {
                    // The same list as for stillwater bending, without Fatigue.
                    if (seagoingOrHarbour == CSRCurveCondition.Seagoing ||
                        seagoingOrHarbour == CSRCurveCondition.Transit ||
                        seagoingOrHarbour == CSRCurveCondition.FloodingSea ||
                        seagoingOrHarbour == CSRCurveCondition.Flooding ||
                        seagoingOrHarbour == CSRCurveCondition.Harbour ||
                        seagoingOrHarbour == CSRCurveCondition.SeagoingSurvival ||
                        seagoingOrHarbour == CSRCurveCondition.SeagoingOperating ||
                        (seagoingOrHarbour == CSRCurveCondition.SpecialOperations && ShipHM.ApplicableRules.SpecialOperationsApplicable))
                    {
                        acceptable = true;
                    }
                    //// else it is fatigue, not acceptable
                }
                else if (stillOrWave == CSRCurveStillwaterOrWave.Wave)
                {
                    if (ShipHM.ApplicableRules.IsOBBEBEX_Offshore)
                    {
                        if (seagoingOrHarbour == CSRCurveCondition.SeagoingOperating)
                        {
                            acceptable = true;
                        }
                        else if (seagoingOrHarbour == CSRCurveCondition.SeagoingSurvival)
                        {
                            // Survival wave shear is accepted only for these unit-type and
                            // operation-class pairs; a unit matching none of them gets false.
                            acceptable =
                                (ShipHM.ApplicableRules.IsDrillingUnit && ShipHM.ApplicableRules.IsOffshoreWorldwideOperation) ||
                                (ShipHM.ApplicableRules.IsDrillingUnit && ShipHM.ApplicableRules.IsOffshoreBenignUnrestrictedTransit) ||
                                (ShipHM.ApplicableRules.IsDrillingUnit && ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit) ||
                                (ShipHM.ApplicableRules.IsWellInterventionUnit && ShipHM.ApplicableRules.IsOffshoreOBBEBEX_RU_SHIPandMODU) ||
                                (ShipHM.ApplicableRules.IsWellInterventionUnit && ShipHM.ApplicableRules.IsOffshoreOBBEBEX_RU_SHIP) ||
                                (ShipHM.ApplicableRules.IsProductionAndStorageUnit && ShipHM.ApplicableRules.IsOffshoreHarshEnvironment) ||
                                (ShipHM.ApplicableRules.IsProductionAndStorageUnit && ShipHM.ApplicableRules.IsOffshoreBenignUnrestrictedTransit) ||
                                (ShipHM.ApplicableRules.IsProductionAndStorageUnit && ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit);
                        }
                        else if (seagoingOrHarbour == CSRCurveCondition.Seagoing || seagoingOrHarbour == CSRCurveCondition.Transit)
                        {
                            acceptable = 
                                (ShipHM.ApplicableRules.IsDrillingUnit && ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit) || (ShipHM.ApplicableRules.IsProductionAndStorageUnit && ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit);
                        }
                    }
                    else
                    {
                        // Unlike wave bending, non-offshore wave shear accepts every condition,
                        // Fatigue included, and every hog/sag value.
                        acceptable = true;
                    }
                }
                else if (stillOrWave == CSRCurveStillwaterOrWave.Ice)
                {
                    acceptable = true;
                }
            }
            else if (bendingOrShear == CSRCurveBendingOrShear.BiMoment)
            {
                // Bi-moment curves are accepted without looking at the other three keys.
                acceptable = true;
            }
            return acceptable;
        }

        /// <summary>
        /// Returns false only for bi-moment curves, so no default user curve is created for them;
        /// the other three arguments are not read.
        /// </summary>
        public override bool CreateDefaultUserCurve(string bendingOrShear, string stillOrWave, string seagoingOrHarbour, string hoggOrSagg)
        {
            bool creDefCurv = true;

            if (bendingOrShear == Nauticus.Hull.CsisModel.CSRCurveBendingOrShear.BiMoment)
            {
                creDefCurv = false;
            }

            return creDefCurv;
        }

		/// <summary>
		/// Collects rows to delete from CMomentAndShearForceCurvesTable and removes them after all
		/// selections are done, so every filter runs against the full, unchanged table.
		/// </summary>
		protected override void RemoveInvalidCurves()
        {
            // With no ship model loaded there is nothing to prune, and the method returns without
            // changes.
            if (_csisShip == null)
            {
                return;
            }

            ShipDataDS ds = _csisShip.ShipData.DataSet;
            if (ds == null)
            {
                return;
            }

            List<DataRow> deleteRows = new List<DataRow>();

            // Filters are built by string concatenation, with each constant placed inside single
            // quotes in the DataTable.Select expression syntax.
            String filter = "mShipType = '" + CSRCurveShipType.GALRETO + "' AND mCondition = '" + CSRCurveCondition.Flooding + "'";
            DataRow[] selRows = ds.CMomentAndShearForceCurvesTable.Select(filter);
            deleteRows.AddRange(selRows);
			
            // Flooding and FloodingSea rows of this ship type are removed for every bending type,
            // stillwater/wave value and hog/sag value.
            filter = "mShipType = '" + CSRCurveShipType.GALRETO + "' AND mCondition = '" + CSRCurveCondition.FloodingSea + "'";
            selRows = ds.CMomentAndShearForceCurvesTable.Select(filter);
            deleteRows.AddRange(selRows);

            // Stillwater fatigue rows are removed; wave fatigue rows are removed only for Sagging
            // or Hogging, so wave fatigue rows with other values such as FullLoad are kept.
            filter = "mShipType = '" + CSRCurveShipType.GALRETO + "' AND mCondition = '" + CSRCurveCondition.Fatigue + "' AND mStillWaterOrWave = '" + CSRCurveStillwaterOrWave.Stillwater + "'";
            selRows = ds.CMomentAndShearForceCurvesTable.Select(filter);
            deleteRows.AddRange(selRows);

            filter = "mShipType = '" + CSRCurveShipType.GALRETO + "' AND mCondition = '" + CSRCurveCondition.Fatigue + "' AND mStillWaterOrWave = '" + CSRCurveStillwaterOrWave.Wave + "' AND (mHogOrSag = '" + CSRCurveHogOrSag.Sagging + "' OR mHogOrSag = '" + CSRCurveHogOrSag.Hogging + "')";
            selRows = ds.CMomentAndShearForceCurvesTable.Select(filter);
            deleteRows.AddRange(selRows);

            // Harbour stillwater bending and shear rows are removed only when harbour stillwater
            // loads do not apply.
            if (ShipHM.HullGirderLoads.IsHarbourStillWaterLoadsApplicable == false)
            {
                filter = "mShipType = '" + CSRCurveShipType.GALRETO + "' AND mCondition = '" + CSRCurveCondition.Harbour + "' AND (mBendingOrShear = '" + CSRCurveBendingOrShear.Bending + "' OR mBendingOrShear = '" + CSRCurveBendingOrShear.Shear + "') AND mStillWaterOrWave = '" + CSRCurveStillwaterOrWave.Stillwater + "'";
                selRows = ds.CMomentAndShearForceCurvesTable.Select(filter);
                deleteRows.AddRange(selRows);
            }

            // Harbour wave bending rows are removed in every case, while harbour wave shear rows
            // are kept.
            filter = "mShipType = '" + CSRCurveShipType.GALRETO + "' AND mCondition = '" + CSRCurveCondition.Harbour + "' AND mBendingOrShear = '" + CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '" + CSRCurveStillwaterOrWave.Wave + "'";
            selRows = ds.CMomentAndShearForceCurvesTable.Select(filter);
            deleteRows.AddRange(selRows);

            if (ShipHM.ApplicableRules.IsOBBEBEX_Offshore)
            {
                // For offshore rules, user curves whose hog/sag is not UserDefined are each passed
                // back through IsUserValuesApplicable, with the row's mCondition as the condition
                // argument, and removed when rejected.
                filter = "mShipType = '" + CSRCurveShipType.UserCurve + "' AND mHogOrSag <> '" + CSRCurveHogOrSag.UserDefined + "'";
                selRows = ds.CMomentAndShearForceCurvesTable.Select(filter);
                    foreach(ShipDataDS.CMomentAndShearForceCurves row in selRows)
                    {
                        if(!IsUserValuesApplicable(row.mBendingOrShear, row.mStillWaterOrWave, row.mCondition, row.mHogOrSag))
                        {
                            deleteRows.Add(row);
                        }
                    }
            }

            // Rows are removed only here, after all selections have been gathered into deleteRows.
            for (int i = 0; i < deleteRows.Count; i++)
            {
                ds.CMomentAndShearForceCurvesTable.Rows.Remove(deleteRows[i]);
            }
        }

        #endregion
    }
}
