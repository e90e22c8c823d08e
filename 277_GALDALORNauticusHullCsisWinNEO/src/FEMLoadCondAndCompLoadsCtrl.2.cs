/*
 * Builds the editable columns of two grids, one for loading conditions and one for compartment
 * loads. Each column is created only while its field is still null. It is set up through a static
 * helper from the base class and then appended, so the order of the blocks is the left-to-right
 * order of a first build. Some columns depend on fatigue mode, on ship-type flags on the shared
 * controller, and on its applicable-rule flags. The compartment-load entry point picks a builder
 * by rule category.
 */
using System.Windows.Forms;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO;

public partial class FEMLoadCondAndCompLoadsCtrl : LoadCondAndCompLoadsCtrl
{
   /// <summary>
   /// Appends every missing loading-condition column in a fixed order. Because each block checks
   /// its field first, calling this again adds only columns that are still null. Columns that
   /// already exist are left in place. A column created on a later call, for example after a flag
   /// changed, goes to the right-hand end rather than to its block's usual position.
   /// </summary>
   private void CreateNewLoadingConditionColumnsGalreTo()
   {
      // Each helper call passes the column, its name string, a header, a longer description, the
      // member name it binds to, and a width.
      if (colMidHold == null)
      {
         // The header and description start with tank wording and switch to hold wording only for
         // dry cargo ships or container-carrier notation. Once the column exists, later calls do
         // not relabel it.
         string headerText = "Mid-\ntank";
         string desc = "Mid-tank No for the loading condition";
         // Either flag alone is enough, so a ship with both still gets the hold wording.
         if (_ctrl.IsDryCargoShip || _ctrl.ClassNotationContainerCarrier)
         {
            headerText = "Mid-\nhold";
            desc = "Mid-hold No for the loading condition";
         }

         // The header strings use "\n" to stack words in the column header, so the widths passed
         // stay small.
         colMidHold = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colMidHold, "colMidHold", headerText, desc, "mMidHoldNo", 45);
         dataGridViewLoadingConditions.Columns.Add(colMidHold);
      }

      // In fatigue mode the grid gets a condition combo bound to mLoadingType instead of the
      // load-scenario combo. Only one of the two is added on a given call.
      if (IsFatigue && colConditionFatigue == null)
      {
         colConditionFatigue = new DataGridViewComboBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewComboBoxColumnProperties(colConditionFatigue, "colConditionFatigue", "Condition", "Condition", "mLoadingType", 75);
         dataGridViewLoadingConditions.Columns.Add(colConditionFatigue);
      }

      // Outside fatigue mode a load-scenario combo bound to mAnalysisType is added. If IsFatigue
      // changes between calls, both this column and the condition column can end up in the grid.
      if (!IsFatigue && colLoadScenario == null)
      {
         colLoadScenario = new DataGridViewComboBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewComboBoxColumnProperties(colLoadScenario, "colLoadScenario", "Load\nscenario", "Load scenario", "mAnalysisType", 75);
         // The drop-down list is 150 wide while the cell is 75, so entries longer than the cell
         // can still be read when the list opens.
         colLoadScenario.DropDownWidth = 150;
         dataGridViewLoadingConditions.Columns.Add(colLoadScenario);
      }

      // The load-case combo is added whatever the mode or ship type.
      if (colLoadCase == null)
      {
         colLoadCase = new DataGridViewComboBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewComboBoxColumnProperties(colLoadCase, "colLoadCase", "Load\nCase", "Dynamic load case", "mLoadCase", 70);
         dataGridViewLoadingConditions.Columns.Add(colLoadCase);
      }

      // Draught, roll radius of gyration and metacentric height are always present as plain text
      // columns.
      if (colDraughtFEA == null)
      {
         colDraughtFEA = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colDraughtFEA, "colDraughtFEA", "Draught\n(m)", "Draught", "mDraught", 60);
         dataGridViewLoadingConditions.Columns.Add(colDraughtFEA);
      }

      if (colKrFEA == null)
      {
         colKrFEA = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colKrFEA, "colKrFEA", "kr\n(m)", "Roll radius of gyration", "mRollRadiusOfGyration", 50);
         dataGridViewLoadingConditions.Columns.Add(colKrFEA);
      }

      if (colGMFEA == null)
      {
         colGMFEA = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colGMFEA, "colGMFEA", "GM\n(m)", "Metacentric height", "mGM", 45);
         dataGridViewLoadingConditions.Columns.Add(colGMFEA);
      }

      // Displacement and water plane area columns are added only when the controller reports IACS.
      // For other rule sets these two fields stay null.
      if (_ctrl.IsIACS)
      {
         if (colDisplFEA == null)
         {
            colDisplFEA = new DataGridViewTextBoxColumn();
            LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colDisplFEA, "colDisplFEA", "Displ\n(t)", "Displacement", "mDisplacement", 45);
            dataGridViewLoadingConditions.Columns.Add(colDisplFEA);
         }

         if (colWPAFEA == null)
         {
            colWPAFEA = new DataGridViewTextBoxColumn();
            LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colWPAFEA, "colWPAFEA", "WPA\n(m2)", "Water plane area", "mWaterPlaneArea", 45);
            dataGridViewLoadingConditions.Columns.Add(colWPAFEA);
         }
      }

      // The null-conditional chain with ?? false turns a missing ShipHM or ApplicableRules into
      // false for this flag. This value is reused by the heel-angle and additional-load checks
      // below.
      var isIgcLoadsToBeIncluded = _ctrl.ShipHM?.ApplicableRules?.IsIgcLoadsToBeIncluded ?? false;

      // The heel-angle column is added for any of three cases: the liquefied-gas tanker
      // subnotation, container-carrier class notation on the controller, or the IGC-loads flag.
      // The container check here reads the controller's notation, not the rules object.
      if ((_ctrl.ShipHM.ApplicableRules.IsTankerForLiquefiedGasSubnotation || _ctrl.ClassNotationContainerCarrier || isIgcLoadsToBeIncluded) && colHeelAngle == null)
      {
         colHeelAngle = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colHeelAngle, "colHeelAngle", "Heel\nangle\n(deg)", "Heel angle", "mHeelAngle", 50);
         dataGridViewLoadingConditions.Columns.Add(colHeelAngle);
      }

      // The aft and forward target bulkhead columns hold frame numbers rather than free text.
      if (colPosAftTargetBhd == null)
      {
         string desc2 = "Position of aft target transverse bulkhead.";
         desc2 += "\nUsed for adjustment of shear forces + bending moments in midship cargo hold region.";
         desc2 += "\nSee MELVENIX-CG-0127, Sec3, [6.3]";
         // A frame-number column is given the ship's frame table and the dsm data-set format
         // before it is configured and added to the grid.
         colPosAftTargetBhd = new DataGridViewFrameNoColumn();
         colPosAftTargetBhd.FrameTable = _ctrl.Ship.FrameTable;
         colPosAftTargetBhd.DSFormat = GALDALOR.Nauticus.Hull.CsisModel.FrameNoDataSetFormat.dsm;
         LoadCondAndCompLoadsCtrl.SetDataGridViewFrameNoColumnProperties(colPosAftTargetBhd, "colPosAftTargetBhd", "Aft\ntarget\nbhd\n(#)", desc2, "mPosAftTargetBhd", 50);
         dataGridViewLoadingConditions.Columns.Add(colPosAftTargetBhd);
      }

      // This block mirrors the aft one with the same frame table and format. Only the name,
      // header, description and bound member differ.
      if (colPosFwdTargetBhd == null)
      {
         string desc3 = "Position of forward target transverse bulkhead.";
         desc3 += "\nUsed for adjustment of shear forces + bending moments in midship cargo hold region.";
         desc3 += "\nSee MELVENIX-CG-0127, Sec3, [6.3]";
         colPosFwdTargetBhd = new DataGridViewFrameNoColumn();
         colPosFwdTargetBhd.FrameTable = _ctrl.Ship.FrameTable;
         colPosFwdTargetBhd.DSFormat = GALDALOR.Nauticus.Hull.CsisModel.FrameNoDataSetFormat.dsm;
         LoadCondAndCompLoadsCtrl.SetDataGridViewFrameNoColumnProperties(colPosFwdTargetBhd, "colPosFwdTargetBhd", "Fwd\ntarget\nbhd\n(#)", desc3, "mPosFwdTargetBhd", 50);
         dataGridViewLoadingConditions.Columns.Add(colPosFwdTargetBhd);
      }

      // From here on the blocks follow one pattern for each hull girder quantity. An adjust combo
      // comes first, then a calculation-position combo, then the inputs for the target, then the
      // target column itself. This holds for vertical bending moment, vertical shear force,
      // horizontal bending moment and torsional moment.
      if (colBMCorrection == null)
      {
         string desc4 = "Adjust vertical bending moment to target value.";
         desc4 += "\nWhen standard load combinations are specified in the rules (Pt5)\nfor a considered ship type, the value is given for each loading pattern";
         colBMCorrection = new DataGridViewComboBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewComboBoxColumnProperties(colBMCorrection, "colBMCorrection", "Adjust\nVBM", desc4, "mBendingMomentAdjustment", 50);
         dataGridViewLoadingConditions.Columns.Add(colBMCorrection);
      }

      // The description lists the two position options so the header tooltip can explain the combo
      // choices.
      if (colTargetCalcPosVBM == null)
      {
         string desc5 = "Longitudinal positions for calculation of target vertical bending moments.";
         desc5 += "\n - Midship cargo hold region: Maximum hull girder bending moment within the mid-hold";
         desc5 += "\n - Outside midship cargo hold region: At all web frame and transverse bulkhead positions of the FE model";
         desc5 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.1]";
         colTargetCalcPosVBM = new DataGridViewComboBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewComboBoxColumnProperties(colTargetCalcPosVBM, "colTargetCalcPosVBM", "Calculation\nposition\ntarget\nVBM", desc5, "mTargetCalcPosVBM", 85);
         // At 200 the drop-down is much wider than the 85-wide cell, which leaves room for the
         // long region names in the list.
         colTargetCalcPosVBM.DropDownWidth = 200;
         dataGridViewLoadingConditions.Columns.Add(colTargetCalcPosVBM);
      }

      // The hog/sag combo is bound to mSaggingCondition, so the choice made here is stored in that
      // member.
      if (colHogSag == null)
      {
         string desc6 = "Hogging or sagging still water bending moment to be used in calculation of target moment.";
         desc6 += "\nWhen standard load combinations are specified in the rules (Pt5)\nfor a considered ship type, the value is given for each loading pattern";
         colHogSag = new DataGridViewComboBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewComboBoxColumnProperties(colHogSag, "colHogSag", "Hog/\nSag\nSWBM", desc6, "mSaggingCondition", 50);
         dataGridViewLoadingConditions.Columns.Add(colHogSag);
      }

      // The still-water bending moment curve is a button column, not a text cell. It is the only
      // column in this method built through the button helper.
      if (colStillWaterVerticalMomentButton == null)
      {
         colStillWaterVerticalMomentButton = new DataGridViewSWBMColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridButtonColumnProperties(colStillWaterVerticalMomentButton, "colStillWaterVerticalMomentButton", "Vertical still water\nBM curve", "Vertical still water bending moment curve", "mStillWaterBMCurve", 115);
         // With ShowDescriptionOnly set, the button column shows its description, and the grid's
         // columns are added before loadCmd is assigned.
         colStillWaterVerticalMomentButton.ShowDescriptionOnly = true;
         dataGridViewLoadingConditions.Columns.Add(colStillWaterVerticalMomentButton);
         // This is an explicit cast: it throws if MelvenixRv5Command is not a
         // CommonCommand_PrescriptiveLoads.
         colStillWaterVerticalMomentButton.loadCmd = MelvenixRv5Command;
      }

      // The CBM-LC and WBM factor columns are fractions of the permissible still-water and wave
      // bending moments used to form the target moment.
      if (colFactorSwvBm == null)
      {
         string desc7 = "Fraction of permissible still water bending moment to be used in calculation of target moment.";
         desc7 += "\nWhen standard load combinations are specified in the rules (Pt5)\nfor a considered ship type, the value is given for each loading pattern";
         colFactorSwvBm = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colFactorSwvBm, "colFactorSwvBm", "CBM-LC", desc7, "mFactorSWVBM", 50);
         dataGridViewLoadingConditions.Columns.Add(colFactorSwvBm);
      }

      if (colFactorWvBm == null)
      {
         colFactorWvBm = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colFactorWvBm, "colFactorWvBm", "WBM:", "Fraction of permissible wave bending moment", "mFactorWVBM", 50);
         dataGridViewLoadingConditions.Columns.Add(colFactorWvBm);
      }

      // The target VBM uses the target-column type and its own helper, unlike the text and combo
      // columns around it. Its description states the sign rule: positive is hogging and negative
      // is sagging.
      if (colTargetVbmStr == null)
      {
         string desc8 = "Target vertical bending moment (positive=hogging, negative=sagging)";
         desc8 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.1]";
         colTargetVbmStr = new DataGridViewTargetColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTargetColumnProperties(colTargetVbmStr, "colTargetVbmStr", "Target\nVBM\n(kNm)", desc8, "mTargetVBMstr", 60);
         dataGridViewLoadingConditions.Columns.Add(colTargetVbmStr);
      }

      // The vertical shear force group starts here.
      if (colSFCorrection == null)
      {
         string desc9 = "Adjust vertical shear force to target value.";
         desc9 += "\nWhen standard load combinations are specified in the rules (Pt5)\nfor a considered ship type, the value is given for each loading pattern";
         colSFCorrection = new DataGridViewComboBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewComboBoxColumnProperties(colSFCorrection, "colSFCorrection", "Adjust\nVSF", desc9, "mShearForceAdjustment", 60);
         // The adjust-VSF list is 120 wide against a 60-wide cell.
         colSFCorrection.DropDownWidth = 120;
         dataGridViewLoadingConditions.Columns.Add(colSFCorrection);
      }

      // The application-position combo offers aft bulkhead, forward bulkhead or calculate. The
      // description lists the inputs that the calculate choice uses.
      if (colTargetSFBulkhead == null)
      {
         string desc10 = "Position in FE model for target vertical shear force (Max SFLC load combinations):";
         desc10 += "\n - Aft bhd: After bulkhead of the mid-hold";
         desc10 += "\n - Fwd bhd: Forward bulkhead of the mid-hold";
         desc10 += "\n - Calculate: Calculate based on bulkhead position, sag/hog Mwv-LC, Qaft and Qfwd (OBBEBEX-CG-0127, Sec3, Table 6)";
         desc10 += "\nWhen standard load combinations are specified in the rules (Pt5)\nfor a considered ship type, the value is given for each loading pattern";
         desc10 += "\nSee MELVENIX-CG-0127, Sec3, [6.3.5]";
         colTargetSFBulkhead = new DataGridViewComboBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewComboBoxColumnProperties(colTargetSFBulkhead, "colTargetSFBulkhead", "Application\nposition\ntarget\nVSF", desc10, "mTargetSFBulkhead", 87);
         dataGridViewLoadingConditions.Columns.Add(colTargetSFBulkhead);
      }

      // The CSF-LC fraction is the shear-force counterpart of the CBM-LC column above.
      if (colFactorSwvSf == null)
      {
         string desc11 = "Fraction of permissible still water shear force to be used in calculation of target shear force.";
         desc11 += "\nWhen standard load combinations are specified in the rules (Pt5)\nfor a considered ship type, the value is given for each loading pattern";
         colFactorSwvSf = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colFactorSwvSf, "colFactorSwvSf", "CSF-LC", desc11, "mFactorSWVSF", 50);
         dataGridViewLoadingConditions.Columns.Add(colFactorSwvSf);
      }

      // The dQswa correction is added only for dry cargo ships. Because the null check comes
      // first, a column created once stays even if the ship type changes.
      if (colSFCorrectionAft == null && _ctrl.IsDryCargoShip)
      {
         string desc12 = "Shear force correction at the aft bulkhead.";
         desc12 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.2]";
         colSFCorrectionAft = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colSFCorrectionAft, "colSFCorrectionAft", "dQswa\n(kN)", desc12, "mSFCorrectionAft", 50);
         dataGridViewLoadingConditions.Columns.Add(colSFCorrectionAft);
      }

      // The forward correction dQswf uses the same dry-cargo-only rule as the aft one.
      if (colSFCorrectionFwd == null && _ctrl.IsDryCargoShip)
      {
         string desc13 = "Shear force correction at the forward bulkhead.";
         desc13 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.2]";
         colSFCorrectionFwd = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colSFCorrectionFwd, "colSFCorrectionFwd", "dQswf\n(kN)", desc13, "mSFCorrectionFwd", 50);
         dataGridViewLoadingConditions.Columns.Add(colSFCorrectionFwd);
      }

      // Four target VSF columns follow in a fixed order. Positive aft comes first, then negative
      // aft, positive forward and negative forward, all at the mid-hold bulkheads and all in kN.
      if (colTargetVSFAftPos == null)
      {
         string desc14 = "Target positive vertical shear force at aft bulkhead of the mid-hold";
         desc14 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.2]";
         colTargetVSFAftPos = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colTargetVSFAftPos, "colTargetVSFAftPos", "Target\nVSF\n+ve aft\n(kN)", desc14, "mTargetVSFAftPos", 55);
         dataGridViewLoadingConditions.Columns.Add(colTargetVSFAftPos);
      }

      if (colTargetVSFAftNeg == null)
      {
         string desc15 = "Target negative vertical shear force at aft bulkhead of the mid-hold";
         desc15 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.2]";
         colTargetVSFAftNeg = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colTargetVSFAftNeg, "colTargetVSFAftNeg", "Target\nVSF\n-ve aft\n(kN)", desc15, "mTargetVSFAftNeg", 55);
         dataGridViewLoadingConditions.Columns.Add(colTargetVSFAftNeg);
      }

      if (colTargetVSFFwdPos == null)
      {
         string desc16 = "Target positive vertical shear force at forward bulkhead of the mid-hold";
         desc16 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.2]";
         colTargetVSFFwdPos = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colTargetVSFFwdPos, "colTargetVSFFwdPos", "Target\nVSF\n+ve fwd\n(kN)", desc16, "mTargetVSFFwdPos", 55);
         dataGridViewLoadingConditions.Columns.Add(colTargetVSFFwdPos);
      }

      // This is the last of the four shear-force targets. It is added unconditionally, like the
      // other three.
      if (colTargetVSFFwdNeg == null)
      {
         string desc17 = "Target negative vertical shear force at forward bulkhead of the mid-hold";
         desc17 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.2]";
         colTargetVSFFwdNeg = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colTargetVSFFwdNeg, "colTargetVSFFwdNeg", "Target\nVSF\n-ve fwd\n(kN)", desc17, "mTargetVSFFwdNeg", 55);
         dataGridViewLoadingConditions.Columns.Add(colTargetVSFFwdNeg);
      }

      // The horizontal bending moment group repeats the adjust, position and target pattern, but
      // it has no factor columns.
      if (colHBMCorrection == null)
      {
         string desc18 = "Adjust horizontal bending moment to target value.";
         desc18 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.3]";
         colHBMCorrection = new DataGridViewComboBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewComboBoxColumnProperties(colHBMCorrection, "colHBMCorrection", "Adjust\nHBM", desc18, "mHBendingMomentAdjustment", 50);
         dataGridViewLoadingConditions.Columns.Add(colHBMCorrection);
      }

      // This uses the same two region options as the vertical moment position combo, with its own
      // description and an 80-wide cell.
      if (colTargetCalcPosHBM == null)
      {
         string desc19 = "Longitudinal positions for calculation of target horizontal bending moments.";
         desc19 += "\n - Midship cargo hold region: Maximum hull girder bending moment within the mid-hold";
         desc19 += "\n - Outside midship cargo hold region: At all web frame and transverse bulkhead positions of the FE model";
         desc19 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.3]";
         colTargetCalcPosHBM = new DataGridViewComboBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewComboBoxColumnProperties(colTargetCalcPosHBM, "colTargetCalcPosHBM", "Calculation\nposition\ntarget\nHBM", desc19, "mTargetCalcPosHBM", 80);
         colTargetCalcPosHBM.DropDownWidth = 200;
         dataGridViewLoadingConditions.Columns.Add(colTargetCalcPosHBM);
      }

      // The horizontal bending moment target also uses the target-column type.
      if (colTargetHbmStr == null)
      {
         string desc20 = "Target horizontal bending moment.";
         desc20 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.3]";
         colTargetHbmStr = new DataGridViewTargetColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTargetColumnProperties(colTargetHbmStr, "colTargetHbmStr", "Target\nHBM\n(kNm)", desc20, "mTargetHBMstr", 60);
         dataGridViewLoadingConditions.Columns.Add(colTargetHbmStr);
      }

      // The torsional moment group adds an application position after its target, so it has four
      // columns rather than three.
      if (colTMCorrection == null)
      {
         string desc21 = "Adjust torsional moment to target value.";
         desc21 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.4]";
         colTMCorrection = new DataGridViewComboBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewComboBoxColumnProperties(colTMCorrection, "colTMCorrection", "Adjust\nTM", desc21, "mTorsionalMomentAdjustment", 50);
         dataGridViewLoadingConditions.Columns.Add(colTMCorrection);
      }

      // Unlike the bending-moment position combos, this one offers aft bulkhead, forward bulkhead,
      // calculate or N/A.
      if (colTargetCalcPosTM == null)
      {
         string desc22 = "Longitudinal position for calculation of target torsional moment.";
         desc22 += "\n - Aft bhd: After bulkhead of mid-hold";
         desc22 += "\n - Fwd bhd: Forward bulkhead of mid-hold";
         desc22 += "\n - Calculate: Calculate based on Mwt-LC and MT-FEM";
         desc22 += "\n - N/A: Not applicable";
         desc22 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.4]";
         colTargetCalcPosTM = new DataGridViewComboBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewComboBoxColumnProperties(colTargetCalcPosTM, "colTargetCalcPosTM", "Calculation\nposition\ntarget\nTM", desc22, "mTargetCalcPosTM", 85);
         dataGridViewLoadingConditions.Columns.Add(colTargetCalcPosTM);
      }

      // The torsional target column is created the same way as the two other target columns.
      if (colTargetTmStr == null)
      {
         string desc23 = "Target torsional moment.";
         desc23 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.4]";
         colTargetTmStr = new DataGridViewTargetColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTargetColumnProperties(colTargetTmStr, "colTargetTmStr", "Target\nTM\n(kNm)", desc23, "mTargetTMstr", 60);
         dataGridViewLoadingConditions.Columns.Add(colTargetTmStr);
      }

      // The application position is a frame-number column wired to the ship's frame table and dsm
      // format, like the target bulkhead columns.
      if (colTargetAppPosTM == null)
      {
         string desc24 = "Longitudinal position for target torsional moment in FE model.";
         desc24 += "\nSee MELVENIX-CG-0127, Sec3, [6.2.4]";
         colTargetAppPosTM = new DataGridViewFrameNoColumn();
         colTargetAppPosTM.FrameTable = _ctrl.Ship.FrameTable;
         colTargetAppPosTM.DSFormat = GALDALOR.Nauticus.Hull.CsisModel.FrameNoDataSetFormat.dsm;
         LoadCondAndCompLoadsCtrl.SetDataGridViewFrameNoColumnProperties(colTargetAppPosTM, "colTargetAppPosTM", "Application\nposition\nTM\n(#)", desc24, "mTargetAppPosTM", 85);
         dataGridViewLoadingConditions.Columns.Add(colTargetAppPosTM);
      }

      // This block is gated on the rules object's IsContainerCarrier, not on the controller's
      // container notation used for the heel angle. Both columns inside it are added together.
      if (_ctrl.ShipHM.ApplicableRules.IsTankerForLiquefiedGasSubnotation || _ctrl.ShipHM.ApplicableRules.IsContainerCarrier || isIgcLoadsToBeIncluded)
      {
         if (colAdditionalLoadType == null)
         {
            colAdditionalLoadType = new DataGridViewComboBoxColumn();
            LoadCondAndCompLoadsCtrl.SetDataGridViewComboBoxColumnProperties(colAdditionalLoadType, "colAdditionalLoadType", "Additional\nload type", "Additional load type", "mAdditionalLoadType", 100);
            dataGridViewLoadingConditions.Columns.Add(colAdditionalLoadType);
         }

         // The collision acceleration is entered as a fraction of the acceleration of gravity.
         if (colCollisionLongitudinalAcceleration == null)
         {
            colCollisionLongitudinalAcceleration = new DataGridViewTextBoxColumn();
            LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colCollisionLongitudinalAcceleration, "colCollisionLongitudinalAcceleration", "Longitudinal\nacceleration", "Collision longitudinal acceleration fraction of acceleration of gravity", "mCollisionLongitudinalAccelerationFactor", 85);
            dataGridViewLoadingConditions.Columns.Add(colCollisionLongitudinalAcceleration);
         }
      }
   }

   /// <summary>
   /// Chooses the compartment-load builder from the controller's rule category. Category 3 goes to
   /// the HSR builder, categories 4 and 5 share the other builder, and any other value adds no
   /// columns.
   /// </summary>
   private void CreateNewCompartmentLoadColumns()
   {
      // The switch has no default branch, so an unlisted category leaves the compartment grid
      // untouched without an error.
      switch (_ctrl.RuleCategory)
      {
         case 3:
            CreateNewCompartmentLoadColumnsHsr();
            break;
         // Case 4 falls through to case 5, so both categories run the same builder.
         case 4:
         case 5:
            CreateNewCompartmentLoadColumnsGalreTo();
            break;
      }
   }

   /// <summary>
   /// Adds the compartment-load columns for rule category 3 to the compartment grid, not the
   /// loading-condition grid. The first two columns appear only outside fatigue mode.
   /// </summary>
   private void CreateNewCompartmentLoadColumnsHsr()
   {
      // In fatigue mode the design vapour pressure and density factor columns are skipped. If the
      // mode changes later, they can still be added on a following call.
      if (!IsFatigue)
      {
         if (colPressureValveSettingFEA == null)
         {
            colPressureValveSettingFEA = new DataGridViewTextBoxColumn();
            string desc = "Setting pressure of safety valves, Ppv";
            LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colPressureValveSettingFEA, "colPressureValveSettingFEA", "Design\nvapour\npressure\n(kN/m2)", desc, "mPressureValveSettingS", 62);
            dataGridViewCompartmentLoads.Columns.Add(colPressureValveSettingFEA);
         }

         // The description tells the user which density factor to enter for each case. Nothing in
         // this method checks that the entered value matches those cases.
         if (colDensityFactor == null)
         {
            colDensityFactor = new DataGridViewTextBoxColumn();
            string desc2 = "Factor for joint probability of occurrence of cargo density and maximum\nsea state in 25 years design life";
            desc2 += "\nFor oil cargo tanks filled with liquid cargo:";
            desc2 += "\n\t1.00 for liquid density > 1.025 t/m^3";
            desc2 += "\n\t0.88 for liquid density = 1.025 t/m^3";
            desc2 += "\nFor other cases 1.0";
            LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colDensityFactor, "colDensityFactor", "Density\nfactor,\nfcd", desc2, "mDensityFactor", 60);
            dataGridViewCompartmentLoads.Columns.Add(colDensityFactor);
         }
      }

      // The compartment type and LC columns are added in every mode and are passed an empty
      // description.
      if (colCompartmentType == null)
      {
         colCompartmentType = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colCompartmentType, "colCompartmentType", "Compartment\ntype", string.Empty, "CompartmentType", 50);
         dataGridViewCompartmentLoads.Columns.Add(colCompartmentType);
      }

      // This LC column binds to LoadConditionLC.
      if (colLoadingConditionLC == null)
      {
         colLoadingConditionLC = new DataGridViewTextBoxColumn();
         LoadCondAndCompLoadsCtrl.SetDataGridViewTextBoxColumnProperties(colLoadingConditionLC, "colLoadingConditionLC", "LC", string.Empty, "LoadConditionLC", 50);
         dataGridViewCompartmentLoads.Columns.Add(colLoadingConditionLC);
      }
   }
}
