/*
 * Provides the finite-element version of the loading-condition grid control.
 * SetLoadingConditionType turns the rule category and the fatigue flag into a numeric code in
 * _loadConditionType. CreateNewLoadingConditionColumns uses the same rule category to pick a
 * column builder, and that builder adds each missing column to dataGridViewLoadingConditions. Each
 * column is guarded by its field being null, so repeated calls leave existing columns in place.
 * GetDefaultTopOfLiquidLoadReferencePoint separately finds the point on a compartment's bounding
 * box where a top-of-liquid load is referenced, choosing the side from the sign of the rule
 * accelerations. All of them read shared settings from _ctrl, such as the rule category, class
 * notations, the IACS flag and the ship frame table.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using System;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// FEMLoadCondAndCompLoadsCtrl is the control window for the grid that handles loading conditions
    /// </summary>
    public partial class FEMLoadCondAndCompLoadsCtrl : LoadCondAndCompLoadsCtrl
    {
        #region Class properties and methods

        /// <summary>
        /// Find the reference position on xPos,yPos for applying inertia and mass terms for TOL in UIcardDialog command.
        /// See CSIS19-553 for further details.
        /// </summary>
        private void GetDefaultTopOfLiquidLoadReferencePoint(CompAndLoadsDS.CCompartment csisComp, CompAndLoadsDS.CLoadCondition loadingCondition, out double refPointX, out double refPointY, out double refPointZ)
        {
            // The outputs start at zero, so a null compartment or a null loading condition returns
            // the origin (0, 0, 0) instead of throwing.
            refPointX = 0;
            refPointY = 0;
            refPointZ = 0;

            if (csisComp != null && loadingCondition != null)
            {
                //In order to get commands consistent with the code used in the corresponding dialog, we do as in LoadPointsGetDefaultPosition
                double xmin = 0;
                double ymin = 0;
                double zmin = 0;
                double xmax = 0;
                double ymax = 0;
                double zmax = 0;
                // The box extents serve two purposes: they give the fallback centre below, and
                // they supply the faces that the reference point is placed on.
                CompartmentsDSF.GetCSISCompartmentBoundingBox(csisComp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);

                double xpos = 0;
                double ypos = 0;
                double zpos = 0;
                // The centre of gravity is the point where the rule accelerations are evaluated,
                // and it is the reference used in any direction with no significant acceleration.
                FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisComp, ref xpos, ref ypos, ref zpos);

                // A vertical CG within 0.001 of zero is treated as not found, and then all three
                // coordinates, not only z, are replaced by the box centre. For example, a box
                // spanning x 10..30 gives xpos 20. A compartment whose real CG lies at z = 0 takes
                // the same fallback.
                if (Math.Abs(zpos) < 0.001)
                {
                    //CG poistion for some reason not found. Use tank box centre
                    xpos = (xmin + xmax) / 2;
                    ypos = (ymin + ymax) / 2;
                    zpos = (zmin + zmax) / 2;
                }

                double xAcc = 0;
                double yAcc = 0;
                double zAcc = 0;

                // Only CSR_Harmonised uses the HSR acceleration routine. Every other rule
                // category, including ones that SetLoadingConditionType maps to -1, goes through
                // the MELVENIX Rv5 routine.
                if (_ctrl.RuleCategory == CategoryEnum.HSR)
                {
                    // Both routines fill the three acceleration components by ref, for this
                    // loading condition, at the CG or box-centre point chosen above.
                    HsrCommandLoad.GetAccelerationsRuleLoad(loadingCondition, xpos, ypos, zpos, ref xAcc, ref yAcc, ref zAcc);
                }
                else
                {
                    MelvenixRv5CommandLoad.GetAccelerationsRuleLoad(loadingCondition, xpos, ypos, zpos, ref xAcc, ref yAcc, ref zAcc);
                }

                // The ±0.001 band counts tiny accelerations as zero. A positive x acceleration
                // puts the reference on the min face and a negative one on the max face. With a
                // box spanning x 10..30, xAcc 0.5 gives 10, xAcc -0.5 gives 30, and xAcc 0.0005
                // keeps the CG x.
                if (xAcc > 0.001)
                {
                    refPointX = xmin;
                }
                else if (xAcc < -0.001)
                {
                    refPointX = xmax;
                }
                else
                {
                    refPointX = xpos; //I.e. goes right through the middle if no inertia
                }

                // The transverse direction follows the same rule: a positive yAcc picks ymin, a
                // negative yAcc picks ymax, and a near-zero yAcc keeps the y that was used for the
                // acceleration call.
                if (yAcc > 0.001)
                {
                    refPointY = ymin;
                }
                else if (yAcc < -0.001)
                {
                    refPointY = ymax;
                }
                else
                {
                    refPointY = ypos; //I.e. goes right through the middle if no inertia
                }

                // The vertical reference is the top face of the bounding box in every case,
                // whatever the accelerations are.
                refPointZ = zmax;
            }
        }

        #endregion

        #region Public and protected overrides/methods

        /// <summary>
        /// Set the loading condition type to fatigue or not.
        /// If the rule category is not handled here, _loadConditionType is set to -1
        /// </summary>
        protected override void SetLoadingConditionType()
        {
            // Without a controller there is no rule category to read, so _loadConditionType keeps
            // whatever value it already had.
            if (_ctrl == null)
            {
                return;
            }

            switch (_ctrl.RuleCategory)
            {
                // Each rule set uses a pair of type codes, and the fatigue variant is the
                // non-fatigue code plus one: 20/21 for CSR_Harmonised, 25/26 for MELVENIX Rv5.
                case CategoryEnum.HSR:
                    _loadConditionType = IsFatigue ? 21 : 20;
                    break;
                // The plain and the Class variant of MELVENIX Rv5 share the same type codes.
                case CategoryEnum.GALRETO_1996:
                    _loadConditionType = IsFatigue ? 26 : 25;
                    break;
                default:
                    // Any category other than the two cases above yields -1, whatever IsFatigue
                    // is, so the fatigue flag only matters for those two.
                    _loadConditionType = -1;
                    break;
            }
        }

        /// <summary>
        /// Create new columns of the data grid view when new rules are added
        /// </summary>
        private void CreateNewLoadingConditionColumns()
        {
            // Create new loading condition columns when new CreateNewLoadingConditionColumns<RulsName> command is added
            switch (_ctrl.RuleCategory)
            {
                // Only these two categories build columns; any other category matches no case and
                // adds none. _ctrl is read directly here, so it must be non-null when this method
                // runs.
                case CategoryEnum.HSR:
                    CreateNewLoadingConditionColumnsCsrH();
                    break;
                case CategoryEnum.GALRETO_1996:
                    CreateNewLoadingConditionColumnsGalreTo();
                    break;
            }

        }

        /// <summary>
        /// Create new columns of the data grid view for the Common Structural Rules for Bulk Carriers
        /// and Oil Tankers (Consolidated Version) (August 2013)
        /// </summary>
        private void CreateNewLoadingConditionColumnsCsrH()
        {
            // This is a shared tooltip suffix naming the rule tables for standard loading
            // combinations. It starts with a newline, so it sits on its own line when appended to
            // the VBM adjust, hog/sag, CBM-LC, VSF adjust and CSF-LC tooltips.
            string stdLoadComb = "\nFor standard loading combinations see Pt1, Ch4, Sec8, ";
            // Four table ranges come from two checks, intact or not and tanker or not. For
            // example, intact and not a tanker gives "Table 12 -> Table 21", while non-intact
            // tanker gives "Table 22 -> Table 24".
            if (IsIntact)
            {
                if (HsrCommandLoad.IsTanker)
                {
                    stdLoadComb += "Table 2 -> Table 9";
                }
                else
                {
                    stdLoadComb += "Table 12 -> Table 21";
                }
            }
            else
            {
                if (HsrCommandLoad.IsTanker)
                {
                    stdLoadComb += "Table 22 -> Table 24";
                }
                else
                {
                    stdLoadComb += "Table 25 -> Table 31";
                }
            }

            // Every column below is guarded by a null check on its field, so a second call never
            // adds a column twice. The order of the Add calls sets the left-to-right order of the
            // columns created in one call.
            if (colMidHold == null)
            {
                // The labels default to "tank" wording. A bulk carrier notation above zero, an ore
                // carrier notation or a container carrier notation switches both the label and the
                // header text to "hold".
                string holdLabelText = "Mid-\ntank";
                string holdHeaderText = "Mid-tank No for the loading condition";
                if (_ctrl.ClassNotationBulkCarrier > 0 ||
                    _ctrl.ClassNotationOreCarrier ||
                    _ctrl.ClassNotationContainerCarrier)
                {
                    holdLabelText = "Mid-\nhold";
                    holdHeaderText = "Mid-hold No for the loading condition";
                }
                colMidHold = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colMidHold, "colMidHold", holdLabelText, holdHeaderText, "mMidHoldNo", 45);
                // Added straight after creation, so the mid-hold column comes before every other
                // column this method adds in the same call.
                dataGridViewLoadingConditions.Columns.Add(colMidHold);
            }

            // Like the other columns, this one is only created while its field is null, and only
            // when IsFatigue is true.
            if (IsFatigue && colConditionFatigue == null)
            {
                colConditionFatigue = new DataGridViewComboBoxColumn();
                SetDataGridViewComboBoxColumnProperties(colConditionFatigue, "colConditionFatigue", "Condition", "Condition", "mLoadingType", 75);
                dataGridViewLoadingConditions.Columns.Add(colConditionFatigue);
            }

            // The load case column and the draught, kr and GM columns after it have no condition
            // other than their field being null, so every ship under this rule category gets them.
            if (colLoadCase == null)
            {
                colLoadCase = new DataGridViewComboBoxColumn();
                SetDataGridViewComboBoxColumnProperties(colLoadCase, "colLoadCase", "Load\nCase", "Dynamic load case", "mLoadCase", 70);
                dataGridViewLoadingConditions.Columns.Add(colLoadCase);
            }

            if (colDraughtFEA == null)
            {
                colDraughtFEA = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colDraughtFEA, "colDraughtFEA", "Draught\n(m)", "Draught", "mDraught", 60);
                dataGridViewLoadingConditions.Columns.Add(colDraughtFEA);
            }
            if (colKrFEA == null)
            {
                colKrFEA = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colKrFEA, "colKrFEA", "kr\n(m)", "Roll radius of gyration", "mRollRadiusOfGyration", 50);
                dataGridViewLoadingConditions.Columns.Add(colKrFEA);
            }
            if (colGMFEA == null)
            {
                colGMFEA = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colGMFEA, "colGMFEA", "GM\n(m)", "Metacentric height", "mGM", 45);
                dataGridViewLoadingConditions.Columns.Add(colGMFEA);
            }
            // The displacement and water plane area columns depend on the IACS flag. If that flag
            // is false on one call and true on a later one, the later call still adds them,
            // because their fields are still null.
            if (_ctrl.IsIACS)
            {
                if (colDisplFEA == null)
                {
                    colDisplFEA = new DataGridViewTextBoxColumn();
                    SetDataGridViewTextBoxColumnProperties(colDisplFEA, "colDisplFEA", "Displ\n(t)", "Displacement", "mDisplacement", 45);
                    dataGridViewLoadingConditions.Columns.Add(colDisplFEA);
                }
                if (colWPAFEA == null)
                {
                    colWPAFEA = new DataGridViewTextBoxColumn();
                    SetDataGridViewTextBoxColumnProperties(colWPAFEA, "colWPAFEA", "WPA\n(m2)", "Water plane area", "mWaterPlaneArea", 45);
                    dataGridViewLoadingConditions.Columns.Add(colWPAFEA);
                }
            }
            // Frame-number columns receive the ship's frame table and the dsFrameNo format before
            // their common properties are set. This reads _ctrl.Ship, which must therefore be
            // non-null whenever one of these columns is still missing.
            if (colPosAftTargetBhd == null)
            {
                string toolTipText = "Position of aft target transverse bulkhead.";
                toolTipText += "\nUsed for adjustment of shear forces + bending moments in midship cargo hold region.";
                toolTipText += "\nSee Pt1, Ch7, Sec3, [4.4]";
                colPosAftTargetBhd = new DataGridViewFrameNoColumn();
                colPosAftTargetBhd.FrameTable = _ctrl.Ship.FrameTable;
                colPosAftTargetBhd.DSFormat = GALDALOR.Nauticus.Hull.CsisModel.FrameNoDataSetFormat.dsFrameNo;
                SetDataGridViewFrameNoColumnProperties(colPosAftTargetBhd, "colPosAftTargetBhd", "Aft\ntarget\nbhd\n(#)", toolTipText, "mPosAftTargetBhd", 50);
                dataGridViewLoadingConditions.Columns.Add(colPosAftTargetBhd);
            }

            // The forward bulkhead column repeats the aft one with its own name, header and field.
            // Only its tooltip's first line differs.
            if (colPosFwdTargetBhd == null)
            {
                string toolTipText = "Position of forward target transverse bulkhead.";
                toolTipText += "\nUsed for adjustment of shear forces + bending moments in midship cargo hold region.";
                toolTipText += "\nSee Pt1, Ch7, Sec3, [4.4]";
                colPosFwdTargetBhd = new DataGridViewFrameNoColumn();
                colPosFwdTargetBhd.FrameTable = _ctrl.Ship.FrameTable;
                colPosFwdTargetBhd.DSFormat = GALDALOR.Nauticus.Hull.CsisModel.FrameNoDataSetFormat.dsFrameNo;
                SetDataGridViewFrameNoColumnProperties(colPosFwdTargetBhd, "colPosFwdTargetBhd", "Fwd\ntarget\nbhd\n(#)", toolTipText, "mPosFwdTargetBhd", 50);
                dataGridViewLoadingConditions.Columns.Add(colPosFwdTargetBhd);
            }

            // The vertical bending moment group follows in this order: the adjust flag, where the
            // target is calculated, the hog/sag choice, the permissible-moment fraction and the
            // resulting target.
            if (colBMCorrection == null)
            {
                // stdLoadComb is copied into the tooltip when the column is created. An existing
                // column keeps its old table range even if IsIntact or the tanker flag changes
                // before a later call.
                string toolTipText = "Adjust vertical bending moment to target value." + stdLoadComb;
                colBMCorrection = new DataGridViewComboBoxColumn();
                SetDataGridViewComboBoxColumnProperties(colBMCorrection, "colBMCorrection", "Adjust\nVBM", toolTipText, "mBendingMomentAdjustment", 50);
                dataGridViewLoadingConditions.Columns.Add(colBMCorrection);
            }
            if (colTargetCalcPosVBM == null)
            {
                string toolTipText = "Longitudinal positions for calculation of target vertical bending moments.";
                toolTipText += "\n - Midship cargo hold region: Maximum hull girder bending moment within the mid-hold";
                toolTipText += "\n - Outside midship cargo hold region: At all web frame and transverse bulkhead positions of the FE model";
                toolTipText += "\nSee Pt1, Ch7, Sec 2, [4.3.2]";
                colTargetCalcPosVBM = new DataGridViewComboBoxColumn();
                SetDataGridViewComboBoxColumnProperties(colTargetCalcPosVBM, "colTargetCalcPosVBM", "Calculation\nposition\ntarget\nVBM", toolTipText, "mTargetCalcPosVBM", 85);
                // The drop-down list opens 200 wide while the column itself is 85 wide.
                colTargetCalcPosVBM.DropDownWidth = 200;
                dataGridViewLoadingConditions.Columns.Add(colTargetCalcPosVBM);
            }

            if (colHogSag == null)
            {
                // This tooltip also ends with stdLoadComb, like the adjust and fraction columns
                // around it, so all three cite the same table range.
                string toolTipText = "Hogging or sagging still water bending moment to be used in calculation of target moment." + stdLoadComb;
                colHogSag = new DataGridViewComboBoxColumn();
                SetDataGridViewComboBoxColumnProperties(colHogSag, "colHogSag", "Hog/\nSag\nSWBM", toolTipText, "mSaggingCondition", 50);
                dataGridViewLoadingConditions.Columns.Add(colHogSag);
            }

            if (colFactorSwvBm == null)
            {
                string toolTipText = "Fraction of permissible still water bending moment to be used in calculation of target moment." + stdLoadComb;
                colFactorSwvBm = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colFactorSwvBm, "colFactorSwvBm", "CBM-LC", toolTipText, "mFactorSWVBM", 50);
                dataGridViewLoadingConditions.Columns.Add(colFactorSwvBm);
            }

            if (colTargetVbmStr == null)
            {
                string toolTipText = "Target vertical bending moment (positive=hogging, negative=sagging)";
                toolTipText += "\nSee Pt1, Ch7, Sec2, [4.3.2]";
                // Target columns use their own column type and property setter instead of the text
                // box ones used for the fraction columns.
                colTargetVbmStr = new DataGridViewTargetColumn();
                SetDataGridViewTargetColumnProperties(colTargetVbmStr, "colTargetVbmStr", "Target\nVBM\n(kNm)", toolTipText, "mTargetVBMstr", 60);
                dataGridViewLoadingConditions.Columns.Add(colTargetVbmStr);
            }

            // The shear force group follows in this order: the adjust flag, the application
            // position, the permissible-force fraction, the optional bulk carrier corrections, and
            // then the four target values.
            if (colSFCorrection == null)
            {
                string toolTipText = "Adjust vertical shear force to target value." + stdLoadComb;
                colSFCorrection = new DataGridViewComboBoxColumn();
                SetDataGridViewComboBoxColumnProperties(colSFCorrection, "colSFCorrection", "Adjust\nVSF", toolTipText, "mShearForceAdjustment", 60);
                // The drop-down list opens 120 wide, twice the column's 60 width.
                colSFCorrection.DropDownWidth = 120;
                dataGridViewLoadingConditions.Columns.Add(colSFCorrection);
            }

            if (colTargetSFBulkhead == null)
            {
                string toolTipText = "Position in FE model for target vertical shear force (Max SFLC load combinations):";
                toolTipText += "\n - Aft bhd: After bulkhead of the mid-hold";
                toolTipText += "\n - Fwd bhd: Forward bulkhead of the mid-hold";
                toolTipText += "\n - Calculate: Calculate based on bulkhead position, sag/hog Mwv-LC and Qfwd";
                toolTipText += "\nSee Pt1, Ch7, Sec2, [4.4.5]";
                colTargetSFBulkhead = new DataGridViewComboBoxColumn();
                SetDataGridViewComboBoxColumnProperties(colTargetSFBulkhead, "colTargetSFBulkhead", "Application\nposition\ntarget\nVSF", toolTipText, "mTargetSFBulkhead", 87);
                dataGridViewLoadingConditions.Columns.Add(colTargetSFBulkhead);
            }

            if (colFactorSwvSf == null)
            {
                string toolTipText = "Fraction of permissible still water shear force to be used in calculation of target shear force." + stdLoadComb;
                colFactorSwvSf = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colFactorSwvSf, "colFactorSwvSf", "CSF-LC", toolTipText, "mFactorSWVSF", 50);
                dataGridViewLoadingConditions.Columns.Add(colFactorSwvSf);
            }

            // The aft and forward correction columns also need a bulk carrier notation above zero.
            // For any other ship their fields stay null, and a later call may still add them if
            // the notation changes.
            if (colSFCorrectionAft == null && _ctrl.ClassNotationBulkCarrier > 0)
            {
                string toolTipText = "Shear force correction at the aft bulkhead.";
                toolTipText += "\nSee Pt1, Ch7, Sec2, [4.3.3]";
                colSFCorrectionAft = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colSFCorrectionAft, "colSFCorrectionAft", "dQswa\n(kN)", toolTipText, "mSFCorrectionAft", 50);
                dataGridViewLoadingConditions.Columns.Add(colSFCorrectionAft);
            }
            if (colSFCorrectionFwd == null && _ctrl.ClassNotationBulkCarrier > 0)
            {
                string toolTipText = "Shear force correction at the forward bulkhead.";
                toolTipText += "\nSee Pt1, Ch7, Sec2, [4.3.3]";
                colSFCorrectionFwd = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colSFCorrectionFwd, "colSFCorrectionFwd", "dQswf\n(kN)", toolTipText, "mSFCorrectionFwd", 50);
                dataGridViewLoadingConditions.Columns.Add(colSFCorrectionFwd);
            }

            // Positive and negative targets have separate columns at both the aft and forward
            // bulkheads of the mid-hold, four columns in all, each 55 wide with a four-line
            // header.
            if (colTargetVSFAftPos == null)
            {
                string toolTipText = "Target positive vertical shear force at aft bulkhead of the mid-hold";
                toolTipText += "\nSee Pt1, Ch7, Sec2, [4.3.3]";
                colTargetVSFAftPos = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colTargetVSFAftPos, "colTargetVSFAftPos", "Target\nVSF\n+ve aft\n(kN)",
                                                       toolTipText, "mTargetVSFAftPos", 55);
                dataGridViewLoadingConditions.Columns.Add(colTargetVSFAftPos);
            }
            if (colTargetVSFAftNeg == null)
            {
                string toolTipText = "Target negative vertical shear force at aft bulkhead of the mid-hold";
                toolTipText += "\nSee Pt1, Ch7, Sec2, [4.3.3]";
                colTargetVSFAftNeg = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colTargetVSFAftNeg, "colTargetVSFAftNeg", "Target\nVSF\n-ve aft\n(kN)",
                                                       toolTipText, "mTargetVSFAftNeg", 55);
                dataGridViewLoadingConditions.Columns.Add(colTargetVSFAftNeg);
            }
            if (colTargetVSFFwdPos == null)
            {
                string toolTipText = "Target positive vertical shear force at forward bulkhead of the mid-hold";
                toolTipText += "\nSee Pt1, Ch7, Sec2, [4.3.3]";
                colTargetVSFFwdPos = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colTargetVSFFwdPos, "colTargetVSFFwdPos", "Target\nVSF\n+ve fwd\n(kN)",
                                                       toolTipText, "mTargetVSFFwdPos", 55);
                dataGridViewLoadingConditions.Columns.Add(colTargetVSFFwdPos);
            }
            if (colTargetVSFFwdNeg == null)
            {
                string toolTipText = "Target negative vertical shear force at forward bulkhead of the mid-hold";
                toolTipText += "\nSee Pt1, Ch7, Sec2, [4.3.3]";
                colTargetVSFFwdNeg = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colTargetVSFFwdNeg, "colTargetVSFFwdNeg", "Target\nVSF\n-ve fwd\n(kN)",
                                                       toolTipText, "mTargetVSFFwdNeg", 55);
                dataGridViewLoadingConditions.Columns.Add(colTargetVSFFwdNeg);
            }

            // The horizontal bending moment group has adjust, calculation position and target
            // columns, but no hog/sag or fraction column. Its tooltips cite their own rule
            // paragraph instead of stdLoadComb.
            if (colHBMCorrection == null)
            {
                string toolTipText = "Adjust horizontal bending moment to target value.";
                toolTipText += "\nSee Pt1, Ch7, Sec2, [4.3.4]";
                colHBMCorrection = new DataGridViewComboBoxColumn();
                SetDataGridViewComboBoxColumnProperties(colHBMCorrection, "colHBMCorrection", "Adjust\nHBM", toolTipText, "mHBendingMomentAdjustment", 50);
                dataGridViewLoadingConditions.Columns.Add(colHBMCorrection);
            }
            if (colTargetCalcPosHBM == null)
            {
                string toolTipText = "Longitudinal positions for calculation of target horizontal bending moments.";
                toolTipText += "\n - Midship cargo hold region: Maximum hull girder bending moment within the mid-hold";
                toolTipText += "\n - Outside midship cargo hold region: At all web frame and transverse bulkhead positions of the FE model";
                toolTipText += "\nSee Pt1, Ch7, Sec 2, [4.3.4]";
                colTargetCalcPosHBM = new DataGridViewComboBoxColumn();
                SetDataGridViewComboBoxColumnProperties(colTargetCalcPosHBM, "colTargetCalcPosHBM", "Calculation\nposition\ntarget\nHBM", toolTipText, "mTargetCalcPosHBM", 85);
                colTargetCalcPosHBM.DropDownWidth = 200;
                dataGridViewLoadingConditions.Columns.Add(colTargetCalcPosHBM);
            }
            if (colTargetHbmStr == null)
            {
                string toolTipText = "Target horizontal bending moment.";
                toolTipText += "\nSee Pt1, Ch7, Sec 2, [4.3.4]";
                colTargetHbmStr = new DataGridViewTargetColumn();
                SetDataGridViewTargetColumnProperties(colTargetHbmStr, "colTargetHbmStr", "Target\nHBM\n(kNm)", toolTipText, "mTargetHBMstr", 60);
                dataGridViewLoadingConditions.Columns.Add(colTargetHbmStr);
            }

            // The torsional moment group has adjust, calculation position and target columns, and
            // ends with a frame-number column for where the target is applied in the FE model.
            if (colTMCorrection == null)
            {
                string toolTipText = "Adjust torsional moment to target value.";
                toolTipText += "\nSee Pt1, Ch7, Sec 2, [4.3.5]";
                colTMCorrection = new DataGridViewComboBoxColumn();
                SetDataGridViewComboBoxColumnProperties(colTMCorrection, "colTMCorrection", "Adjust\nTM", toolTipText, "mTorsionalMomentAdjustment", 50);
                dataGridViewLoadingConditions.Columns.Add(colTMCorrection);
            }
            if (colTargetCalcPosTM == null)
            {
                string toolTipText = "Longitudinal position for calculation of target torsional moment.";
                toolTipText += "\n - Aft bhd: After bulkhead of mid-hold";
                toolTipText += "\n - Fwd bhd: Forward bulkhead of mid-hold";
                toolTipText += "\n - Calculate: Calculate based on Mwt-LC and MT-FEM";
                toolTipText += "\n - N/A: Not applicable";
                toolTipText += "\nSee Pt1, Ch7, Sec 2, [4.3.5]";
                colTargetCalcPosTM = new DataGridViewComboBoxColumn();
                SetDataGridViewComboBoxColumnProperties(colTargetCalcPosTM, "colTargetCalcPosTM", "Calculation\nposition\ntarget\nTM", toolTipText, "mTargetCalcPosTM", 85);
                dataGridViewLoadingConditions.Columns.Add(colTargetCalcPosTM);
            }
            if (colTargetTmStr == null)
            {
                string toolTipText = "Target torsional moment.";
                toolTipText += "\nSee Pt1, Ch7, Sec 2, [4.3.5]";
                colTargetTmStr = new DataGridViewTargetColumn();
                SetDataGridViewTargetColumnProperties(colTargetTmStr, "colTargetTmStr", "Target\nTM\n(kNm)", toolTipText, "mTargetTMstr", 60);
                dataGridViewLoadingConditions.Columns.Add(colTargetTmStr);
            }
            if (colTargetAppPosTM == null)
            {
                string toolTipText = "Longitudinal position for target torsional moment in FE model.";
                toolTipText += "\nSee Pt1, Ch7, Sec 2, [4.3.5]";
                // As with the bulkhead position columns, FrameTable and DSFormat are set before
                // the common properties, and _ctrl.Ship must be non-null at this point.
                colTargetAppPosTM = new DataGridViewFrameNoColumn();
                colTargetAppPosTM.FrameTable = _ctrl.Ship.FrameTable;
                colTargetAppPosTM.DSFormat = GALDALOR.Nauticus.Hull.CsisModel.FrameNoDataSetFormat.dsFrameNo;
                SetDataGridViewFrameNoColumnProperties(colTargetAppPosTM, "colTargetAppPosTM", "Application\nposition\nTM\n(#)", toolTipText, "mTargetAppPosTM", 70);
                dataGridViewLoadingConditions.Columns.Add(colTargetAppPosTM);
            }
        }

        #endregion
    }
}
