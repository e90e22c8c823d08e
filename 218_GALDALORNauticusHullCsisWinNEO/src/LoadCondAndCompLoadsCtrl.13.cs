/*
 * Builds, for each rule set, the rules that tie the editability of cells in the load-condition and
 * load grids to values in other columns. Each SetDisableRules* method first checks that the tool
 * has been entered and that a controller is set. It then creates a new
 * DataGridColumnDisableManager, stores it in a trigger column's Tag, and registers on it trigger
 * values with target column names through AddDisableColumns and AddReadOnlyColumns. Trigger values
 * include load types, load case types, flood applications, compartment types, booleans and
 * condition strings. Assigning a Tag replaces whatever manager the column had, so the most recent
 * call decides that column's rules, and columns a method does not touch keep their earlier Tag.
 * Several rule-set methods end by calling shared helpers for deck-load, wheel-load and
 * dynamic-sea-pressure columns, and a Validated handler refreshes the fatigue design life.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
   /// <summary>
   /// Control made for selecting load conditions and loads
   /// </summary>
   public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
   {
      /// <summary>
      /// Registers the column rules for the OldMelvenix1A1Rules set. Like the CSR tank and bulk
      /// methods, it calls none of the deck-load, wheel-load or dynamic-sea-pressure helpers, so
      /// those columns keep any Tag an earlier call left on them.
      /// </summary>
      private void SetDisableRulesOldMelvenix1A1Rules()
      {
         // Both guards are repeated in the rule-set methods: no Tag is touched until the tool has
         // been entered. A call made before then changes nothing, so rules only appear from a call
         // made once both conditions hold.
         if (!_toolEntered)
            return;

         // A null controller also leaves every column Tag as it was.
         if (_ctrl == null)
            return;

         // One local is reused for every manager. Each new instance is stored in a column's Tag
         // before any rules are added, so every Add call that follows configures the column that
         // was assigned most recently.
         DataGridColumnDisableManager disableManager;

         // The optional columns are null-checked before their Tag is set. colLoadType further down
         // is used without such a check, so it must exist whenever this method passes its guards.
         if (colStillWaterBendingMomentButton != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colStillWaterBendingMomentButton.Tag = disableManager;
            // This manager carries no trigger values at all. It only turns off multi-edit and
            // paste for the still-water bending moment button column.
            disableManager.IsMultiEditable = false;
            disableManager.IsPasteAllowed = false;
         }

         if (colYearsAtSea != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colYearsAtSea.Tag = disableManager;
            // The "<allValues>" trigger, with the column's own name as target, registers
            // colYearsAtSea as read-only on itself. The same pattern is used later for
            // colStillWaterBendingMoment, colCondition and colDPRule.
            disableManager.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { "colYearsAtSea" });
         }

         if (colIgnoreMeanStresses != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colIgnoreMeanStresses.Tag = disableManager;
            // The trigger here is the boolean true, not a string. A true value in
            // colIgnoreMeanStresses lists the bending moment button column set up above, so the
            // two managers work as a pair.
            disableManager.AddDisableColumns(new object[] { true }, new string[] { "colStillWaterBendingMomentButton" });
         }

         // colLoadType carries the main rule table and gets a fresh manager on every call, so any
         // load-type rules from a previous rule set are dropped.
         disableManager = new DataGridColumnDisableManager();
         colLoadType.Tag = disableManager;
         // The MassLoads entry lists 17 columns, the widest list in this method. These are the 15
         // columns shared by the old gas, venting and sea-pressure entries below, plus
         // colPressureValveSetting and colStaticOverpressure, which appear in no other entry here.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.MassLoads },
                                          new string[] { "colDensity",
                                                         "colFillingHeight",
                                                         "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability",
                                                         "colCoilLength",
                                                         "colNoOfTiers",
                                                         "colNoOfDunnages",
                                                         "colBreadthOfDunnage",
                                                         "colKeyCoil",
                                                         "colCGDistAP",
                                                         "colCGDistCL",
                                                         "colCGDistBL",
                                                         "colFreeSurfaceCentreAP",
                                                         "colFreeSurfaceCentreCL",
                                                         "colPressureValveSetting",
                                                         "colStaticOverpressure" });
         // Ten point, cargo, coil and weight-segment load types share one entry. For them only the
         // eight bulk-cargo, coil and dunnage columns are listed, so density, filling height, CG,
         // free-surface and pressure columns are not part of this entry.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.PointLoads,
                                                         (int)LoadTypeVal.Cargo,
                                                         (int)LoadTypeVal.Cargo2,
                                                         (int)LoadTypeVal.Cargo3,
                                                         (int)LoadTypeVal.BulkCargo_mass_spec_cond,
                                                         (int)LoadTypeVal.Coil,
                                                         (int)LoadTypeVal.TransverseWeightLoadSegment,
                                                         (int)LoadTypeVal.LongitudinalWeightLoadSegment,
                                                         (int)LoadTypeVal.VerticalWeightLoadSegment,
                                                         (int)LoadTypeVal.PointWeightLoadSegment },
                                          new string[] { "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability",
                                                         "colCoilLength",
                                                         "colNoOfTiers",
                                                         "colNoOfDunnages",
                                                         "colBreadthOfDunnage",
                                                         "colKeyCoil" });
         // TwoAndThreeLevelBulkHeadLoad and the five types in the next call register the same two
         // free-surface centre columns in separate calls.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.TwoAndThreeLevelBulkHeadLoad },
                                          new string[] { "colFreeSurfaceCentreAP",
                                                         "colFreeSurfaceCentreCL" });
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.AnyLoadExcSS,
                                                         (int)LoadTypeVal.CoiledSteelHalfHeight,
                                                         (int)LoadTypeVal.CoiledSteelMinHeight,
                                                         (int)LoadTypeVal.AnyLoad,
                                                         (int)LoadTypeVal.WheelLoad },
                                          new string[] { "colFreeSurfaceCentreAP",
                                                         "colFreeSurfaceCentreCL" });
         // OldGasLoad, OldPressureFromVentingLoad and OldSeaPressureLoad each list the same 15
         // columns, which is the MassLoads list without the two pressure columns. Each list is its
         // own array, so editing one does not change the others.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.OldGasLoad },
                                          new string[] { "colDensity",
                                                         "colFillingHeight",
                                                         "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability",
                                                         "colCoilLength",
                                                         "colNoOfTiers",
                                                         "colNoOfDunnages",
                                                         "colBreadthOfDunnage",
                                                         "colKeyCoil",
                                                         "colCGDistAP",
                                                         "colCGDistCL",
                                                         "colCGDistBL",
                                                         "colFreeSurfaceCentreAP",
                                                         "colFreeSurfaceCentreCL" });
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.OldPressureFromVentingLoad },
                                          new string[] { "colDensity",
                                                         "colFillingHeight",
                                                         "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability",
                                                         "colCoilLength",
                                                         "colNoOfTiers",
                                                         "colNoOfDunnages",
                                                         "colBreadthOfDunnage",
                                                         "colKeyCoil",
                                                         "colCGDistAP",
                                                         "colCGDistCL",
                                                         "colCGDistBL",
                                                         "colFreeSurfaceCentreAP",
                                                         "colFreeSurfaceCentreCL" });
         // CargoAndDunnage lists ten columns: density, filling height, the three bulk-cargo
         // columns, the three CG columns and the two free-surface columns. It leaves out
         // colCoilLength through colKeyCoil and both pressure columns.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.CargoAndDunnage },
                                          new string[] { "colDensity",
                                                         "colFillingHeight",
                                                         "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability",
                                                         "colCGDistAP",
                                                         "colCGDistCL",
                                                         "colCGDistBL",
                                                         "colFreeSurfaceCentreAP",
                                                         "colFreeSurfaceCentreCL" });
         // Third entry with the 15-column list shared with OldGasLoad and
         // OldPressureFromVentingLoad.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.OldSeaPressureLoad },
                                          new string[] { "colDensity",
                                                         "colFillingHeight",
                                                         "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability",
                                                         "colCoilLength",
                                                         "colNoOfTiers",
                                                         "colNoOfDunnages",
                                                         "colBreadthOfDunnage",
                                                         "colKeyCoil",
                                                         "colCGDistAP",
                                                         "colCGDistCL",
                                                         "colCGDistBL",
                                                         "colFreeSurfaceCentreAP",
                                                         "colFreeSurfaceCentreCL" });
      }

      /// <summary>
      /// Registers the CSR tank rules: a condition column that becomes read-only in fatigue mode, a
      /// still-water bending moment column that is read-only on itself, and a single MassLoads
      /// entry on colLoadType. No other load type gets an entry in this set.
      /// </summary>
      private void SetDisableRulesCsrTank()
      {
         if (!_toolEntered)
            return;

         if (_ctrl == null)
            return;

         // The colCondition manager is attached in every case. Outside fatigue mode it holds no
         // rules, but it still replaces any manager an earlier rule set placed on that column.
         DataGridColumnDisableManager disableManager = new DataGridColumnDisableManager();
         colCondition.Tag = disableManager;
         if (IsFatigue)
         {
            disableManager.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { "colCondition" });
         }

         if (colStillWaterBendingMoment != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colStillWaterBendingMoment.Tag = disableManager;
            // Registered only when the column exists; the column is read-only for every value it
            // holds.
            disableManager.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { "colStillWaterBendingMoment" });
         }

         disableManager = new DataGridColumnDisableManager();
         colLoadType.Tag = disableManager;
         // Same 17-column MassLoads list as in the OldMelvenix1A1Rules set.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.MassLoads },
                                          new string[] { "colDensity",
                                                         "colFillingHeight",
                                                         "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability",
                                                         "colCoilLength",
                                                         "colNoOfTiers",
                                                         "colNoOfDunnages",
                                                         "colBreadthOfDunnage",
                                                         "colKeyCoil",
                                                         "colCGDistAP",
                                                         "colCGDistCL",
                                                         "colCGDistBL",
                                                         "colFreeSurfaceCentreAP",
                                                         "colFreeSurfaceCentreCL",
                                                         "colPressureValveSetting",
                                                         "colStaticOverpressure" });
      }

      /// <summary>
      /// Registers the CSR bulk rules. These are fatigue handling on colCondition, a dependency on
      /// colTr that governs the stability inputs, and a load-type table with entries for mass,
      /// point/cargo, bulkhead and coiled-steel loads.
      /// </summary>
      private void SetDisableRulesCsrBulk()
      {
         if (!_toolEntered)
            return;

         if (_ctrl == null)
            return;

         DataGridColumnDisableManager disableManager = new DataGridColumnDisableManager();
         colCondition.Tag = disableManager;
         // In fatigue mode the whole condition column is read-only. Otherwise the
         // AlternateLoadingCond case type lists colTr, colKr and colGM, while colTr's own manager
         // below governs colKr, colRrollgyr and colGM through its value.
         if (IsFatigue)
         {
            disableManager.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { "colCondition" });
         }
         else
         {
            disableManager.AddDisableColumns(new object[] { (int)LoadCaseType.AlternateLoadingCond },
                                             new string[] { "colTr",
                                                            "colKr",
                                                            "colGM" } );
         }

         disableManager = new DataGridColumnDisableManager();
         colTr.Tag = disableManager;
         // colTr's triggers are comparison strings rather than plain values. As written,
         // ">0.000000001" and "<-0.000000001" bracket zero with a tolerance of 1e-9. A colTr of
         // 12.5 or -3 matches one of them, while 0 or 5e-10 matches neither. The same three
         // targets are therefore registered twice, once for each sign.
         disableManager.AddDisableColumns(new object[] { ">0.000000001" },
                                          new string[] { "colKr",
                                                         "colRrollgyr",
                                                         "colGM"});
         disableManager.AddDisableColumns(new object[] { "<-0.000000001" },
                                          new string[] { "colKr",
                                                         "colRrollgyr",
                                                         "colGM"});

         // Optional column, guarded the same way as in the tank set.
         if (colStillWaterBendingMoment != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colStillWaterBendingMoment.Tag = disableManager;
            disableManager.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { "colStillWaterBendingMoment" });
         }

         disableManager = new DataGridColumnDisableManager();
         colLoadType.Tag = disableManager;
         // Same 17-column MassLoads entry as in the tank and OldMelvenix1A1Rules sets.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.MassLoads },
                                          new string[] { "colDensity",
                                                         "colFillingHeight",
                                                         "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability",
                                                         "colCoilLength",
                                                         "colNoOfTiers",
                                                         "colNoOfDunnages",
                                                         "colBreadthOfDunnage",
                                                         "colKeyCoil",
                                                         "colCGDistAP",
                                                         "colCGDistCL",
                                                         "colCGDistBL",
                                                         "colFreeSurfaceCentreAP",
                                                         "colFreeSurfaceCentreCL",
                                                         "colPressureValveSetting",
                                                         "colStaticOverpressure" });
         // Same ten-type point, cargo and segment entry and eight-column target list as in
         // OldMelvenix1A1Rules.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.PointLoads,
                                                         (int)LoadTypeVal.Cargo,
                                                         (int)LoadTypeVal.Cargo2,
                                                         (int)LoadTypeVal.Cargo3,
                                                         (int)LoadTypeVal.BulkCargo_mass_spec_cond,
                                                         (int)LoadTypeVal.Coil,
                                                         (int)LoadTypeVal.TransverseWeightLoadSegment,
                                                         (int)LoadTypeVal.LongitudinalWeightLoadSegment,
                                                         (int)LoadTypeVal.VerticalWeightLoadSegment,
                                                         (int)LoadTypeVal.PointWeightLoadSegment },
                                          new string[] { "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability",
                                                         "colCoilLength",
                                                         "colNoOfTiers",
                                                         "colNoOfDunnages",
                                                         "colBreadthOfDunnage",
                                                         "colKeyCoil" });
         // In OldMelvenix1A1Rules this type lists only the two free-surface centre columns; here
         // it lists nine. They are bulk cargo mass, filling height, the five coil and dunnage
         // columns, and both pressure columns.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.TwoAndThreeLevelBulkHeadLoad },
                                          new string[] { "colBulkCargoMass",
                                                         "colFillingHeight",
                                                         "colCoilLength",
                                                         "colNoOfTiers",
                                                         "colNoOfDunnages",
                                                         "colBreadthOfDunnage",
                                                         "colKeyCoil",
                                                         "colPressureValveSetting",
                                                         "colStaticOverpressure" });
         // The two coiled-steel height types get the bulkhead list without colBulkCargoMass, which
         // leaves eight columns.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.CoiledSteelHalfHeight,
                                                         (int)LoadTypeVal.CoiledSteelMinHeight},
                                          new string[] { "colFillingHeight",
                                                         "colCoilLength",
                                                         "colNoOfTiers",
                                                         "colNoOfDunnages",
                                                         "colBreadthOfDunnage",
                                                         "colKeyCoil",
                                                         "colPressureValveSetting",
                                                         "colStaticOverpressure" });
      }

      /// <summary>
      /// Registers the CSR H rules, the most detailed set after GalreTo. It covers mode-dependent
      /// condition rules, flooding application rules, and a load-type table with a pair of
      /// CargoAndDunnage entries whose column lists do not overlap. It also sets secondary managers
      /// on the coil arrangement, key coil, dunnage count and compartment type columns, and ends
      /// with the deck-load helper.
      /// </summary>
      private void SetDisableRulesCsrH()
      {
         if (!_toolEntered)
            return;

         if (_ctrl == null)
            return;

         DataGridColumnDisableManager disableManager = new DataGridColumnDisableManager();
         colCondition.Tag = disableManager;
         // The branches are exclusive and checked in the order fatigue, intact, flooding. In
         // fatigue mode the condition column is read-only. For intact conditions, three
         // full-condition case types list colDensityType. For flooding, the manager only loses
         // multi-edit and paste. With none of the three flags set, colCondition gets an empty
         // manager.
         if (IsFatigue)
         {
            disableManager.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { "colCondition" });
         }
         else if (IsIntact)
         {
            disableManager.AddDisableColumns(new object[] { (int)LoadCaseType.FullMassLoadingCond, (int)LoadCaseType.FullCondAscBalGM, (int)LoadCaseType.FullCondAscBalGM_DE }, new string[] { "colDensityType" });
         }
         else if (IsFlooding)
         {
            disableManager.IsMultiEditable = false;
            disableManager.IsPasteAllowed = false;
         }

         // This second IsFlooding check is separate because it does not depend on fatigue. With
         // IsFatigue and IsFlooding both true, colApplication still gets its manager, although the
         // chain above stopped at the fatigue branch. The reassignment also ends any further
         // changes to the colCondition manager.
         if (IsFlooding)
         {
            disableManager = new DataGridColumnDisableManager();
            colApplication.Tag = disableManager;
            // FloodMod_User lists colDensityType, and FloodMod_CSR lists colDraught, colKr and
            // colGM.
            disableManager.AddDisableColumns(new object[] { (int)FloodApplication.FloodMod_User }, new string[] { "colDensityType" });
            disableManager.AddDisableColumns(new object[] { (int)FloodApplication.FloodMod_CSR }, new string[] { "colDraught", "colKr", "colGM" });
         }

         if (colStillWaterBendingMoment != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colStillWaterBendingMoment.Tag = disableManager;
            disableManager.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { "colStillWaterBendingMoment" });
         }

         disableManager = new DataGridColumnDisableManager();
         colLoadType.Tag = disableManager;
         // In this set MassLoads lists only six columns. The CG, free-surface, coil/dunnage and
         // static overpressure columns are not in this entry, and HeavyUnitLoad below uses the
         // same list without colDensity.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.MassLoads },
                                          new string[] { "colDensity",
                                                         "colFillingHeight",
                                                         "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability",
                                                         "colPressureValveSetting" });

         // HeavyUnitLoad lists five columns: the MassLoads list minus colDensity.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.HeavyUnitLoad },
                                          new string[] { "colFillingHeight",
                                                         "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability",
                                                         "colPressureValveSetting" });

         // The ten point, cargo and segment types list the three bulk-cargo columns in every mode.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.PointLoads,
                                                         (int)LoadTypeVal.Cargo,
                                                         (int)LoadTypeVal.Cargo2,
                                                         (int)LoadTypeVal.Cargo3,
                                                         (int)LoadTypeVal.BulkCargo_mass_spec_cond,
                                                         (int)LoadTypeVal.Coil,
                                                         (int)LoadTypeVal.TransverseWeightLoadSegment,
                                                         (int)LoadTypeVal.LongitudinalWeightLoadSegment,
                                                         (int)LoadTypeVal.VerticalWeightLoadSegment,
                                                         (int)LoadTypeVal.PointWeightLoadSegment },
                                          new string[] { "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability" });
         // Outside fatigue mode the same ten types also make colFillingHeight read-only. In
         // fatigue mode this entry is never added, so filling height gets no rule from these
         // types.
         if (!IsFatigue)
         {
            disableManager.AddReadOnlyColumns(new object[] { (int)LoadTypeVal.PointLoads,
                                                         (int)LoadTypeVal.Cargo,
                                                         (int)LoadTypeVal.Cargo2,
                                                         (int)LoadTypeVal.Cargo3,
                                                         (int)LoadTypeVal.BulkCargo_mass_spec_cond,
                                                         (int)LoadTypeVal.Coil,
                                                         (int)LoadTypeVal.TransverseWeightLoadSegment,
                                                         (int)LoadTypeVal.LongitudinalWeightLoadSegment,
                                                         (int)LoadTypeVal.VerticalWeightLoadSegment,
                                                         (int)LoadTypeVal.PointWeightLoadSegment },
                                          new string[] { "colFillingHeight" });
         }
         // TwoAndThreeLevelBulkHeadLoad lists colBulkCargoMass and colPressureValveSetting, and
         // the coiled-steel pair below lists only colPressureValveSetting.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.TwoAndThreeLevelBulkHeadLoad },
                                          new string[] { "colBulkCargoMass",
                                                         "colPressureValveSetting" });

         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.CoiledSteelHalfHeight,
                                                         (int)LoadTypeVal.CoiledSteelMinHeight},
                                          new string[] { "colPressureValveSetting" });

         // From here on, column names are read through each field's Name property instead of
         // string literals. Every referenced field, including colCoilArr and
         // colDunnageOutermostDist, must therefore be non-null when this runs, or a
         // NullReferenceException stops the method before the later rules are added.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.CargoAndDunnage },
                                          new string[] { colDensity.Name,
                                                         colFillingHeight.Name,
                                                         colBulkCargoMass.Name,
                                                         colAngleOfRepose.Name,
                                                         colPressureValveSetting.Name } );

         // The trigger is a string built from "!" and the numeric value of CargoAndDunnage, not
         // the integer itself. Its ten coil and dunnage columns share no column with the five in
         // the CargoAndDunnage entry above, so the two entries split the columns between that load
         // type and this trigger string.
         disableManager.AddDisableColumns(new object[] { "!" + ((int)LoadTypeVal.CargoAndDunnage).ToString() },
                                          new string[] { colCoilLength.Name,
                                                         colNoOfTiers.Name,
                                                         colNoOfDunnages.Name,
                                                         colBreadthOfDunnage.Name,
                                                         colKeyCoil.Name,
                                                         colCoilDiameter.Name,
                                                         colCoilMass.Name,
                                                         colKeyCoilIndex.Name,
                                                         colCoilArr.Name,
                                                         colDunnageOutermostDist.Name} );

         // This optional manager ties the dunnage outermost distance to the coil arrangement
         // column.
         if (colCoilArr != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colCoilArr.Tag = disableManager;
            // The trigger is the string from false.ToString(), which is "False". It is not the
            // boolean false used by colPressureValveEnabled and colUserSpecifiedLoadArea. A
            // "False" coil arrangement lists colDunnageOutermostDist.
            disableManager.AddDisableColumns(new object[] { false.ToString() }, new string[] { colDunnageOutermostDist.Name });
         }

         if (colKeyCoil != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colKeyCoil.Tag = disableManager;
            // Same "False" string trigger: here colKeyCoil governs colKeyCoilIndex.
            disableManager.AddDisableColumns(new object[] { false.ToString() }, new string[] { colKeyCoilIndex.Name });
         }

         if (colNumberOfLoadPointDunnages != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colNumberOfLoadPointDunnages.Tag = disableManager;
            // ">1" is a comparison string. As written, a dunnage count of 2 matches and lists
            // colBreadthOfDunnage, while a count of 1 or 0 does not match.
            disableManager.AddDisableColumns(new object[] { ">1" }, new string[] { colBreadthOfDunnage.Name });
         }

         if (colCompartmentTypePS != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colCompartmentTypePS.Tag = disableManager;
            // With ?. the expression is a nullable bool, and null == false evaluates to false. If
            // ShipHM or ApplicableRules is null, or the ship is a combination carrier, the
            // compartment-type manager stays empty. _ctrl itself is non-null here because of the
            // guard at the top.
            if (_ctrl.ShipHM?.ApplicableRules?.IsCSRCombinationCarrier == false)
            {
               // The trigger string is "!" followed by the numeric PressurizedTank value, and its
               // only target is colPressureValveSetting.
               disableManager.AddDisableColumns(new object[] { "!" + ((int)LCCompartmentTypeEnum.PressurizedTank).ToString() }, new string[] { "colPressureValveSetting" });
            }
         }
         // Only the deck-load helper is called for CSR H, so the wheel-load and
         // dynamic-sea-pressure columns keep any earlier Tag.
         SetDisableRulesDeckLoads();
      }

      /// <summary>
      /// Registers the ObbeBexHSLC rules. There are no fatigue or intact branches, only
      /// flooding-dependent rules, a short load-type table and calls to all three shared helpers.
      /// </summary>
      private void SetDisableRulesObbeBexHSLC()
      {
         if (!_toolEntered)
            return;

         if (_ctrl == null)
            return;

         DataGridColumnDisableManager disableManager = new DataGridColumnDisableManager();
         colCondition.Tag = disableManager;
         // The two consecutive IsFlooding blocks must stay in this order. The first still works on
         // the colCondition manager, and the second replaces the local with the colApplication
         // manager.
         if (IsFlooding)
         {
            disableManager.IsMultiEditable = false;
            disableManager.IsPasteAllowed = false;
         }

         if (IsFlooding)
         {
            disableManager = new DataGridColumnDisableManager();
            colApplication.Tag = disableManager;
            disableManager.AddDisableColumns(new object[] { (int)FloodApplication.FloodMod_User }, new string[] { "colDensityType" });
            // Here FloodMod_CSR lists colDraught and colHeelAngleFlooded, not colKr and colGM as
            // in the CSR H set.
            disableManager.AddDisableColumns(new object[] { (int)FloodApplication.FloodMod_CSR }, new string[] { "colDraught", "colHeelAngleFlooded" });
         }

         if (colStillWaterBendingMoment != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colStillWaterBendingMoment.Tag = disableManager;
            // Read-only bending moment column, set only when the column exists.
            disableManager.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { "colStillWaterBendingMoment" });
         }

         disableManager = new DataGridColumnDisableManager();
         colLoadType.Tag = disableManager;
         // This load-type table concerns only filling height and density. MassLoads lists both,
         // HeavyUnitLoad lists only filling height, and the next entry covers the point, cargo and
         // segment types.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.MassLoads },
                                          new string[] { "colDensity",
                                                         "colFillingHeight"});
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.HeavyUnitLoad },
                                          new string[] { "colFillingHeight" });
         // Ten types, including BulkCargo_mass_spec_cond, make filling height read-only. The set
         // has no fatigue check, so this applies in every mode.
         disableManager.AddReadOnlyColumns(new object[] { (int)LoadTypeVal.PointLoads,
                                                         (int)LoadTypeVal.Cargo,
                                                         (int)LoadTypeVal.Cargo2,
                                                         (int)LoadTypeVal.Cargo3,
                                                         (int)LoadTypeVal.BulkCargo_mass_spec_cond,
                                                         (int)LoadTypeVal.Coil,
                                                         (int)LoadTypeVal.TransverseWeightLoadSegment,
                                                         (int)LoadTypeVal.LongitudinalWeightLoadSegment,
                                                         (int)LoadTypeVal.VerticalWeightLoadSegment,
                                                         (int)LoadTypeVal.PointWeightLoadSegment },
                                          new string[] { "colFillingHeight" });
         // All three helpers run at the end. The deck-load helper is called with its default
         // argument, which takes it down the path that hides colLoadTypeForLoadArea.
         SetDisableRulesDeckLoads();
         SetDisableRulesWheelLoads();
         SetDisableRulesDynamicSeaPressure();

      }

      /// <summary>
      /// Identical to ObbeBexHSLC except for the read-only filling-height entry, which lists nine
      /// types.
      /// </summary>
      private void SetDisableRulesObbeBexRUNAV()
      {
         if (!_toolEntered)
            return;

         if (_ctrl == null)
            return;

         DataGridColumnDisableManager disableManager = new DataGridColumnDisableManager();
         colCondition.Tag = disableManager;
         if (IsFlooding)
         {
            disableManager.IsMultiEditable = false;
            disableManager.IsPasteAllowed = false;
         }

         if (IsFlooding)
         {
            disableManager = new DataGridColumnDisableManager();
            colApplication.Tag = disableManager;
            // Same flooding application rules as ObbeBexHSLC: user mode lists colDensityType, and
            // CSR mode lists draught and flooded heel angle.
            disableManager.AddDisableColumns(new object[] { (int)FloodApplication.FloodMod_User }, new string[] { "colDensityType" });
            disableManager.AddDisableColumns(new object[] { (int)FloodApplication.FloodMod_CSR }, new string[] { "colDraught", "colHeelAngleFlooded" });
         }

         if (colStillWaterBendingMoment != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colStillWaterBendingMoment.Tag = disableManager;
            disableManager.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { "colStillWaterBendingMoment" });
         }

         disableManager = new DataGridColumnDisableManager();
         colLoadType.Tag = disableManager;
         // MassLoads and HeavyUnitLoad entries match the HSLC set.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.MassLoads },
                                          new string[] { "colDensity",
                                                         "colFillingHeight" });
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.HeavyUnitLoad },
                                          new string[] { "colFillingHeight" });
         // BulkCargo_mass_spec_cond is not in this list, unlike the HSLC version, so in this set
         // it gets no filling-height rule from colLoadType.
         disableManager.AddReadOnlyColumns(new object[] { (int)LoadTypeVal.PointLoads,
                                                         (int)LoadTypeVal.Cargo,
                                                         (int)LoadTypeVal.Cargo2,
                                                         (int)LoadTypeVal.Cargo3,
                                                         (int)LoadTypeVal.Coil,
                                                         (int)LoadTypeVal.TransverseWeightLoadSegment,
                                                         (int)LoadTypeVal.LongitudinalWeightLoadSegment,
                                                         (int)LoadTypeVal.VerticalWeightLoadSegment,
                                                         (int)LoadTypeVal.PointWeightLoadSegment },
                                          new string[] { "colFillingHeight" });
         // Same three helpers as the HSLC set.
         SetDisableRulesDeckLoads();
         SetDisableRulesWheelLoads();
         SetDisableRulesDynamicSeaPressure();
      }

      /// <summary>
      /// Registers the GalreTo rules, the widest set here. It covers mode-dependent case-type rules
      /// on colCondition, flooding application rules, and a load-type table that also handles
      /// sea-pressure, gas and venting loads along with the alternate pressure valve column. It
      /// adds coil and key-coil links, compartment-type and pressure-valve switches that depend on
      /// the LFL rule flag, and calls all three helpers.
      /// </summary>
      private void SetDisableRulesGalreTo()
      {
         if (!_toolEntered)
            return;

         if (_ctrl == null)
            return;

         DataGridColumnDisableManager disableManager = new DataGridColumnDisableManager();
         colCondition.Tag = disableManager;
         // Outside fatigue mode, only the first true flag among IsIntact, IsSpecialOperation,
         // IsSurvival and IsFlooding adds rules. In fatigue mode colCondition keeps an empty
         // manager, whereas the CSR sets make it read-only.
         if (!IsFatigue)
         {
            if (IsIntact)
            {
               // ScantlingsFullDraught joins the full-condition types that list colDensityType and
               // also has its own colKr entry, so one value appears in two registrations.
               disableManager.AddDisableColumns(new object[] { (int)LoadCaseType.FullMassLoadingCond,
                                                              (int)LoadCaseType.FullCondAscBalGM,
                                                              (int)LoadCaseType.FullCondAscBalGM_DE,
                                                              (int)LoadCaseType.ScantlingsFullDraught },
                                             new string[] { "colDensityType" });

               disableManager.AddDisableColumns(new object[] { (int)LoadCaseType.ScantlingsFullDraught },
                                                new string[] { "colKr" });

               // Four separate registrations share one trigger string, "!" plus the numeric
               // ScantlingsFullDraught value, and each has a single target: colFSRUmode, colal,
               // colat or colav.
               disableManager.AddDisableColumns(new object[] { "!" + ((int)LoadCaseType.ScantlingsFullDraught).ToString() },
                                                new string[] { "colFSRUmode" });

               disableManager.AddDisableColumns(new object[] { "!" + ((int)LoadCaseType.ScantlingsFullDraught).ToString() },
                                                new string[] { "colal" });

               disableManager.AddDisableColumns(new object[] { "!" + ((int)LoadCaseType.ScantlingsFullDraught).ToString() },
                                                new string[] { "colat" });

               disableManager.AddDisableColumns(new object[] { "!" + ((int)LoadCaseType.ScantlingsFullDraught).ToString() },
                                                new string[] { "colav" });
            }
            else if (IsSpecialOperation)
            {
               // SL_Load lists colKr, colGM, six wave-load button columns and eight bi-moment
               // columns, 16 in all.
               disableManager.AddDisableColumns(new object[] { (int)LoadCaseType.SL_Load },
                                                new string[] { "colKr",
                                                               "colGM",
                                                               "colWaveVerticalMomentButtonSag",
                                                               "colWaveVerticalMomentButtonHog",
                                                               "colWaveHorizontalMomentButton",
                                                               "colWaveShearForceButtonPos",
                                                               "colWaveShearForceButtonNeg",
                                                               "colWaveTorsionButton",
                                                               "colBiMoment_OST_1P",
                                                               "colBiMoment_OST_2P",
                                                               "colBiMoment_OST_1S",
                                                               "colBiMoment_OST_2S",
                                                               "colBiMoment_OSA_1P",
                                                               "colBiMoment_OSA_2P",
                                                               "colBiMoment_OSA_1S",
                                                               "colBiMoment_OSA_2S" });
            }
            else if (IsSurvival)
            {
               // Survival conditions repeat the intact colKr entry and the four "!" string
               // entries, but not the colDensityType entry.
               disableManager.AddDisableColumns(new object[] { (int)LoadCaseType.ScantlingsFullDraught },
                                                new string[] { "colKr" });

               disableManager.AddDisableColumns(new object[] { "!" + ((int)LoadCaseType.ScantlingsFullDraught).ToString() },
                                                new string[] { "colFSRUmode" });

               disableManager.AddDisableColumns(new object[] { "!" + ((int)LoadCaseType.ScantlingsFullDraught).ToString() },
                                                new string[] { "colal" });

               disableManager.AddDisableColumns(new object[] { "!" + ((int)LoadCaseType.ScantlingsFullDraught).ToString() },
                                                new string[] { "colat" });

               disableManager.AddDisableColumns(new object[] { "!" + ((int)LoadCaseType.ScantlingsFullDraught).ToString() },
                                                new string[] { "colav" });
            }
            else if (IsFlooding)
            {
               // Reached only for flooding conditions outside fatigue mode that are not also
               // intact, special-operation or survival. The colApplication block below runs
               // regardless of those flags.
               disableManager.IsMultiEditable = false;
               disableManager.IsPasteAllowed = false;
            }
         }

         if (IsFlooding)
         {
            disableManager = new DataGridColumnDisableManager();
            colApplication.Tag = disableManager;
            // Same flood application rules as the ObbeBex sets.
            disableManager.AddDisableColumns(new object[] { (int)FloodApplication.FloodMod_User }, new string[] { "colDensityType" });
            disableManager.AddDisableColumns(new object[] { (int)FloodApplication.FloodMod_CSR }, new string[] { "colDraught", "colHeelAngleFlooded" });
         }

         if (colStillWaterBendingMoment != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colStillWaterBendingMoment.Tag = disableManager;
            disableManager.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { "colStillWaterBendingMoment" });
         }

         disableManager = new DataGridColumnDisableManager();
         colLoadType.Tag = disableManager;
         // Compared with CSR H, colPressureValveSettingAlt2 is listed wherever
         // colPressureValveSetting is, in this entry and in the later pressure-related entries.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.MassLoads },
                                          new string[] { "colDensity",
                                                         "colFillingHeight",
                                                         "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability",
                                                         "colPressureValveSetting",
                                                         "colPressureValveSettingAlt2" });
         // The ten point, cargo and segment types list the three bulk-cargo columns in every mode.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.PointLoads,
                                                         (int)LoadTypeVal.Cargo,
                                                         (int)LoadTypeVal.Cargo2,
                                                         (int)LoadTypeVal.Cargo3,
                                                         (int)LoadTypeVal.BulkCargo_mass_spec_cond,
                                                         (int)LoadTypeVal.Coil,
                                                         (int)LoadTypeVal.TransverseWeightLoadSegment,
                                                         (int)LoadTypeVal.LongitudinalWeightLoadSegment,
                                                         (int)LoadTypeVal.VerticalWeightLoadSegment,
                                                         (int)LoadTypeVal.PointWeightLoadSegment },
                                          new string[] { "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability" });
         // HeavyUnitLoad lists four columns. Unlike the CSR H set, colPressureValveSetting is not
         // among them.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.HeavyUnitLoad },
                                          new string[] { "colFillingHeight",
                                                         "colBulkCargoMass",
                                                         "colAngleOfRepose",
                                                         "colPermeability" });
         // Outside fatigue mode, nine types make colFillingHeight read-only;
         // BulkCargo_mass_spec_cond is not among them. The disable entry above still covers all
         // ten.
         if (!IsFatigue)
         {
            disableManager.AddReadOnlyColumns(new object[] { (int)LoadTypeVal.PointLoads,
                                                         (int)LoadTypeVal.Cargo,
                                                         (int)LoadTypeVal.Cargo2,
                                                         (int)LoadTypeVal.Cargo3,
                                                         (int)LoadTypeVal.Coil,
                                                         (int)LoadTypeVal.TransverseWeightLoadSegment,
                                                         (int)LoadTypeVal.LongitudinalWeightLoadSegment,
                                                         (int)LoadTypeVal.VerticalWeightLoadSegment,
                                                         (int)LoadTypeVal.PointWeightLoadSegment },
                                          new string[] { "colFillingHeight" });
         }
         // The bulkhead entry lists bulk cargo mass and both pressure valve columns.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.TwoAndThreeLevelBulkHeadLoad },
                                          new string[] { "colBulkCargoMass",
                                                         "colPressureValveSetting",
                                                         "colPressureValveSettingAlt2" });

         // The coiled-steel pair lists only the two pressure valve columns.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.CoiledSteelHalfHeight,
                                                         (int)LoadTypeVal.CoiledSteelMinHeight },
                                          new string[] { "colPressureValveSetting",
                                                         "colPressureValveSettingAlt2" });
         // SeaPressureLoad, GasLoad and PressureFromVentingLoad appear only in this set. All three
         // list both pressure valve columns and colAngleOfRepose.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.SeaPressureLoad,
                                                         (int)LoadTypeVal.GasLoad,
                                                         (int)LoadTypeVal.PressureFromVentingLoad },
                                          new string[] { colPressureValveSetting.Name,
                                                         colPressureValveSettingAlt2.Name,
                                                         colAngleOfRepose.Name });
         // GasLoad additionally makes filling height read-only, on top of its disable entry above.
         disableManager.AddReadOnlyColumns(new object[] { (int)LoadTypeVal.GasLoad }, new string[] { colFillingHeight.Name });
         // Same CargoAndDunnage split as in CSR H, with colPressureValveSettingAlt2 added here.
         // The "!" string entry that follows lists the same ten coil and dunnage columns.
         disableManager.AddDisableColumns(new object[] { (int)LoadTypeVal.CargoAndDunnage },
                                          new string[] { colDensity.Name,
                                                         colFillingHeight.Name,
                                                         colBulkCargoMass.Name,
                                                         colAngleOfRepose.Name,
                                                         colPressureValveSetting.Name,
                                                         colPressureValveSettingAlt2.Name });

         disableManager.AddDisableColumns(new object[] { "!" + ((int)LoadTypeVal.CargoAndDunnage).ToString() },
                                          new string[] { colCoilLength.Name,
                                                         colNoOfTiers.Name,
                                                         colNoOfDunnages.Name,
                                                         colBreadthOfDunnage.Name,
                                                         colKeyCoil.Name,
                                                         colCoilDiameter.Name,
                                                         colCoilMass.Name,
                                                         colKeyCoilIndex.Name,
                                                         colCoilArr.Name,
                                                         colDunnageOutermostDist.Name } );

         // Same "False" string link from coil arrangement to dunnage outermost distance as in CSR
         // H.
         if (colCoilArr != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colCoilArr.Tag = disableManager;
            disableManager.AddDisableColumns(new object[] { false.ToString() }, new string[] { colDunnageOutermostDist.Name });
         }

         // Same "False" string link from key coil to key coil index.
         if (colKeyCoil != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colKeyCoil.Tag = disableManager;
            disableManager.AddDisableColumns(new object[] { false.ToString() }, new string[] { colKeyCoilIndex.Name });
         }

         if (colCompartmentTypePS != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colCompartmentTypePS.Tag = disableManager;
            // Fourteen compartment types list both pressure valve columns.
            object[] disabledCompartmentTypes = new object[] { (int)LCCompartmentTypeEnum.DoubleBottomBoundary, (int)LCCompartmentTypeEnum.HopperBoundary,
                                                         (int)LCCompartmentTypeEnum.IntactCargoHoldBoundary, (int)LCCompartmentTypeEnum.NonWTBoundary,
                                                         (int)LCCompartmentTypeEnum.Sidetank, (int)LCCompartmentTypeEnum.TopsideTankBoundary,
                                                         (int)LCCompartmentTypeEnum.WTBoundary, (int)LCCompartmentTypeEnum.MPCRestorationWeightLoadCase,
                                                         (int)LCCompartmentTypeEnum.VoidSpace, (int)LCCompartmentTypeEnum.Cofferdam,
                                                         (int)LCCompartmentTypeEnum.DryCargoSpace, (int)LCCompartmentTypeEnum.EngineRoom,
                                                         (int)LCCompartmentTypeEnum.Accommodation, (int)LCCompartmentTypeEnum.DeckSpace };
            // When the rules report IsLFL as false, LFLFuelTank is appended with LINQ Append and
            // ToArray, giving 15 types. With IsLFL true, or with _ctrl, ShipHM or ApplicableRules
            // null, the null-conditional comparison is false and the list stays at 14 without
            // LFLFuelTank.
            if (_ctrl?.ShipHM?.ApplicableRules?.IsLFL == false)
            {
               disabledCompartmentTypes = disabledCompartmentTypes.Append((int)LCCompartmentTypeEnum.LFLFuelTank).ToArray();
            }
            disableManager.AddDisableColumns(disabledCompartmentTypes,
                                          new string[] { "colPressureValveSetting", "colPressureValveSettingAlt2" });
         }

         if (colPressureValveEnabled != null)
         {
            disableManager = new DataGridColumnDisableManager();
            colPressureValveEnabled.Tag = disableManager;
            // Uses the same IsLFL test: only when it is false does a boolean false in
            // colPressureValveEnabled list both pressure valve columns. Otherwise the column gets
            // an empty manager.
            if (_ctrl?.ShipHM?.ApplicableRules?.IsLFL == false)
            {
               disableManager.AddDisableColumns(new object[] { false }, new string[] { "colPressureValveSetting", "colPressureValveSettingAlt2" });
            }
         }
         // Ends like the ObbeBex sets, with all three helpers.
         SetDisableRulesDeckLoads();
         SetDisableRulesWheelLoads();
         SetDisableRulesDynamicSeaPressure();
      }

      /// <summary>
      /// Sets the disable rules deck loads.
      /// </summary>
      protected void SetDisableRulesDeckLoads(bool isFemLoadTemplate = false)
      {
         // This helper has no _toolEntered or _ctrl guard of its own; the rule-set callers here
         // have already checked both. On every call, a boolean false in colUserSpecifiedLoadArea
         // lists the four deck-load extent columns, whatever the flag.
         DataGridColumnDisableManager disableManager = new DataGridColumnDisableManager();
         colUserSpecifiedLoadArea.Tag = disableManager;
         disableManager.AddDisableColumns(new object[] { false }, new string[] { "colDLXAft",
                                                                                 "colDLXFwd",
                                                                                 "colDLYPo",
                                                                                 "colDLYSb" });

         // The FEM-template branch applies only when isFemLoadTemplate is true and the controller
         // reports IsDryCargoMultiPurposeVesselWithLongCargoHold as false. A null _ctrl makes the
         // ?. comparison false. Every other path, including the default false used by the calls in
         // this file, falls through to clear the Tag and hide the column.
         if (isFemLoadTemplate)
         {
            if (_ctrl?.IsDryCargoMultiPurposeVesselWithLongCargoHold == false)
            {
               disableManager = new DataGridColumnDisableManager();
               colLoadTypeForLoadArea.Tag = disableManager;
               // For the Auto load type, colDLDeckHeight becomes read-only and
               // colBlockLoadAreaForDeckLoad is listed for disabling.
               disableManager.AddReadOnlyColumns(new object[] { (int)WinDeckLoadConstants._LoadType.Auto }, new string[] { "colDLDeckHeight" });
               disableManager.AddDisableColumns(new object[] { (int)WinDeckLoadConstants._LoadType.Auto }, new string[] { "colBlockLoadAreaForDeckLoad" });
               // Returning here keeps colLoadTypeForLoadArea visible with its new manager.
               return;
            }
         }
         // Clearing the Tag removes any manager an earlier FEM-template call left before the
         // column is hidden.
         colLoadTypeForLoadArea.Tag = null;
         colLoadTypeForLoadArea.Visible = false;
      }

      /// <summary>
      /// Sets the disable rules wheel loads.
      /// </summary>
      protected void SetDisableRulesWheelLoads()
      {
         // Returns before creating anything when the wheel-load application-area column does not
         // exist. The rule-set callers have already checked _ctrl, so from them the dialog gets a
         // non-null controller.
         if (_colWlApplicationAreas == null)
            return;
         DataGridColumnDisableManager disableManager = new DataGridColumnDisableManager();
         _colWlApplicationAreas.Tag = disableManager;
         // A new LoadApplicationAreaDlg is created on each call and attached to the column's
         // manager as a link dialog, instead of any disable or read-only rule.
         LoadApplicationAreaDlg dlg = new LoadApplicationAreaDlg();
         dlg.Controller = _ctrl;
         disableManager.LinkDialog = dlg;
      }

      /// <summary>
      /// Sets the disable rules dynamic sea pressure.
      /// </summary>
      protected void SetDisableRulesDynamicSeaPressure()
      {
         // The DP rule column is made read-only on itself. There is no null check on colDPRule, so
         // the column must exist for the three rule sets that call this helper.
         DataGridColumnDisableManager disableManager = new DataGridColumnDisableManager();
         colDPRule.Tag = disableManager;
         disableManager.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { "colDPRule" });
      }

      /// <summary>
      /// Sets the disable rules point loads.
      /// </summary>
      protected void SetDisableRulesPointLoads()
      {
         // Returns unless both link columns and the controller exist. No _toolEntered check is
         // made here.
         if (colPLAccelerationLink == null || colPLFootPrintDescription == null || _ctrl == null)
            return;
         DataGridColumnDisableManager disableManager = new DataGridColumnDisableManager();
         colPLAccelerationLink.Tag = disableManager;
         // The acceleration-link dialog wraps the controller's HeavyUnitLoadAccelerationDialog.
         HeavyUnitLoadAccelerationLinkDialog dlg = new HeavyUnitLoadAccelerationLinkDialog(_ctrl.HeavyUnitLoadAccelerationDialog);
         disableManager.LinkDialog = dlg;
         disableManager = new DataGridColumnDisableManager();
         colPLFootPrintDescription.Tag = disableManager;
         // The footprint dialog wraps the support-points dialog and the DataSet from
         // _ctrl.Ship.CompAndLoads, so Ship and CompAndLoads must be non-null or this line throws.
         HeavyUnitLoadLinkDialog dlg2 = new HeavyUnitLoadLinkDialog(_ctrl.HeavyUnitLoadSupportPointsDialog, _ctrl.Ship.CompAndLoads.DataSet);
         disableManager.LinkDialog = dlg2;
      }

      /// <summary>
      /// Runs after the design-life tool-strip entry has been validated. The sender and event
      /// arguments are not used.
      /// </summary>
      private void toolStripLCTextDesignLife_Validated(object sender, EventArgs e)
      {
         // Recomputes the fatigue design life from the validated entry.
         UpdateFatigueDesignLife();
      }
   }
}
