/*
 * Checks a tripping bracket described by one typed data row against ship-rule requirements and
 * writes the results and statuses back into the same row. Execute validates the inputs, clears old
 * results and rejects rule editions before 202107 unless the ship is CSR_H. It then passes values
 * through the rule client's dynamic rule objects: one for the unsupported flange length and one
 * for whether an edge stiffener is needed. When an edge profile is given, it also runs the edge
 * stiffener web height and slenderness rules. Any exception ends the run with the message stored
 * in the row and a false result.
 */
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.ShipRules.Common;
using System;
using System.Data;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// Works on rows of the TrippingBrackets table of PressCalcDS; the rule client given to the
    /// constructor is used by every Invoke method.
    /// </summary>
    public class TrippingBracketsCalc : BracketCalcBase
    {

        // 2.2.11 Tripping Brackets
        public override string TableName
        {
            get
            {
                // The table name identifies which rows this calculator handles.
                return "TrippingBrackets";
            }
        }

        // ------------------------------ ctor

        public TrippingBracketsCalc(RuleInprocClient ruleClient)
        {
            Log.DebugFormat("{0}", System.Reflection.MethodInfo.GetCurrentMethod());
            // Must be set before Execute is called, because both Invoke methods shown here read
            // rule objects from _ruleClient.
            _ruleClient = ruleClient;
        }

        public override bool Execute(DataRow datarow)
        {
            Log.DebugFormat("{0}", System.Reflection.MethodInfo.GetCurrentMethod());

            // A row of any other table type gives null here, and Execute then returns false
            // without writing anything.
            PressCalcDS.TrippingBracketsRow row = datarow as PressCalcDS.TrippingBracketsRow;
            if (row == null)
            {
                return false;
            }

            // Each input check below throws, so the first invalid field stops the run and its
            // message ends up in mInfo.
            try
            {

                ///////////////////////////////////////////////
                // input check
                if (row.IsmPsmLocationNull() || (row.mPsmLocation == 0))
                {
                    // The location code must not be null or zero; only 1 (deck or bottom) and 2
                    // (bulkheads or side) are mapped to flags below.
                    throw new Exception("Check input: PSM Location");
                };
                if (row.IsmUnsupLengthPsmFlangeNull() || (row.mUnsupLengthPsmFlange <= 0))
                {
                    throw new Exception("Check input: UnsupLength PSM flange");
                };
                if (row.IsmPsmFlangeBreadthNull() || (row.mPsmFlangeBreadth <= 0))
                {
                    throw new Exception("Check input: PSM flange breadth");
                };
                // Only null is rejected here; both true and false are valid values for this flag.
                if (row.IsmIsUnsymetricFlangeNull())
                {
                    throw new Exception("Check input: Is unsymetric flange");
                };
                if (row.IsmThicknessNull() || (row.mThickness <= 0))
                {
                    throw new Exception("Check input: Bracket thickness");
                };
                // A corrosion addition of zero is accepted; only negative or null values fail.
                if (row.IsmCorrAdditionInpNull() || (row.mCorrAdditionInp < 0))
                {
                    throw new Exception("Check input: Total corrosion addition");
                };
                if (row.IsmLengthNull() || (row.mLength <= 0))
                {
                    throw new Exception("Check input: Length");
                };

                // Edge stiffener can be specified or not specified. E.g. value in mEdgeProfile should be a blank string or mEdgeMaterial is '0', if was not specified.
                if ( !row.IsmEdgeProfileNull() && !string.IsNullOrWhiteSpace(row.mEdgeProfile) )
                {

                    // The edge material is checked only when a non-blank edge profile is entered;
                    // its id must be 1 or more.
                    if ( row.IsmEdgeMaterialIdNull() || (row.mEdgeMaterialId < 1 ) )
                    {
                        throw new Exception("Check input: Material of edge stiffener");
                    };
                }; 
                // end input check
                ///////////////////////////////////////////////


                CalcBase.ClearResults(row);

                // ClearResults has already run at this point, so a rejected edition still leaves
                // the row with cleared results.
                if ((Ship.ShipData.RuleEdition < 202107) && !Ship.ShipData.IsCSR_H())
                {
                    throw new Exception("Rule revision not supported");
                }


                bool isEdgeProfileEntered = ! row.IsmEdgeProfileNull() && !string.IsNullOrEmpty( row.mEdgeProfile );

                // The applied corrosion addition is stored in the row and subtracted from the
                // gross thickness to get the net thickness below.
                double appliedCorrAdd = 0;
                Invoke_GetAppliedCorrAdd_OK(row.mThickness, row.mCorrAdditionInp, out appliedCorrAdd);
                row.mCorrAdditionApplied = appliedCorrAdd;

                // These are reset so that a row without an edge profile reports zero used
                // corrosion for web and flange.
                row.mTcWebUsed = 0;
                row.mTcFlangeUsed = 0;

                // For any other location code, both flags stay false.
                bool isDeckOrBottom = (row.mPsmLocation == 1);  // 1 = Deck or Bottom
                bool isBulkheadsOrSide = (row.mPsmLocation == 2);  // 2 = Bulkheads or Side
                bool isSymmetricalFlange = !row.mIsUnsymetricFlange;
                double b_f = row.mPsmFlangeBreadth;
                double C;
                double S_b_min, S_b_max, S_b;
                string ruleStatus;
                // mUnsupLengthPsmFlange is passed as S_b_act, the actual unsupported length; the
                // rule returns the coefficient C, the allowed range and the status text.
                Invoke_TrippingBracket_UnsupportedFlangeLength_OK(b_f, isSymmetricalFlange, isDeckOrBottom, isBulkheadsOrSide, row.mUnsupLengthPsmFlange,
                    out C, out S_b_min, out S_b_max, out S_b, out ruleStatus);

                row.mSlendCoefficientC = C;
                row.mSb = S_b;
                row.mSb_max = S_b_max;
                row.mSb_min = S_b_min;
                row.mStatus = ruleStatus;

                // Example: with a thickness of 12 and an applied addition of 1.5, the net
                // thickness is 10.5.
                double t_b_net = row.mThickness - appliedCorrAdd;


                bool edgeStiffenerNeeded;
                Invoke_TrippingBracketOnPSM_EdgeStifferNeeded_OK(row.mLength, t_b_net, out edgeStiffenerNeeded);

                // The status is "No" when no edge stiffener is needed, even if a profile was
                // entered; "Yes, not specified" makes the total check fail below.
                row.mStatusEdge = "No";
                if ( edgeStiffenerNeeded )
                {
                    if ( isEdgeProfileEntered )
                    {
                        row.mStatusEdge = "Yes, specified";
                    }
                    else
                    {
                        row.mStatusEdge = "Yes, not specified";
                    }
                }

                if ( isEdgeProfileEntered )
                {
                    // Yield strength is taken from the edge stiffener's material id, which was
                    // validated above.
                    double yieldstr = GetMateriaYieldlById(row.mEdgeMaterialId);

                    var profileData = IdentificationData.Parse(row.mEdgeProfile);
                    StiffenerProfile stiffenerProfile = GALDALOR.Nauticus.Hull.ProfileLibrary.Library.GetProfile(profileData);

                    // The web height comes from the library profile, while the flange thickness
                    // starts from the parsed identification data.
                    row.mActual_hw = stiffenerProfile.GrossWebHeightInMillimeter;
                    double actual_tf = profileData.FlangeThicknessInMillimeter;

                    // For bulb profiles, the equivalent flange thickness is read only after
                    // RecalculateProperties has run and replaces the parsed flange thickness.
                    stiffenerProfile.RecalculateProperties();
                    if (stiffenerProfile.Category == GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileCategory.BulbsCategory)
                    {
                        actual_tf = stiffenerProfile.ResultsFromCalculation.EquivFlangeThickInMillimeter;
                    }

                    GALDALOR.Nauticus.Hull.Model.StiffenerTypeEnum stfGeometry = OBBEBEX.ShipRules.PanelCalcComponent.PcUtils.GetStiffenerType((int)profileData.ProfileType);
                    // Undefined, U-profile and user-defined stiffener types throw; every other
                    // type continues.
                    switch (stfGeometry)
                    {
                        case GALDALOR.Nauticus.Hull.Model.StiffenerTypeEnum.Undefined:
                        case GALDALOR.Nauticus.Hull.Model.StiffenerTypeEnum.UProfile:
                        case GALDALOR.Nauticus.Hull.Model.StiffenerTypeEnum.UserDefined:
                            throw new Exception("Check input: Stiffener type not supported.");
                        default:
                            break;
                    }


                    double tcThicknessWeb, tcThicknessFlange;
                    Invoke_GetAppliedCorrAddForStiffener_OK(stfGeometry == GALDALOR.Nauticus.Hull.Model.StiffenerTypeEnum.FlatBar, profileData.WebThicknessInMillimeter, actual_tf,
                        row.mCorrAdditionInp, out tcThicknessWeb, out tcThicknessFlange);

                    // True for flat bars and rolled angles only.
                    bool isAngle = (stfGeometry == GALDALOR.Nauticus.Hull.Model.StiffenerTypeEnum.FlatBar || stfGeometry == GALDALOR.Nauticus.Hull.Model.StiffenerTypeEnum.RolledAngles);

                    string infoHw;
                    double slendCoefficientChw, hwNetRecommended, hwGrossRecommended;
                    string statusHw;
                    // The net and gross recommended web heights are stored in the row; the status
                    // text feeds the total check.
                    InvokeRule_EdgeStiffener_hw_gross_OK(true, false, isAngle, row.mLength,
                        yieldstr, row.mActual_hw, appliedCorrAdd, tcThicknessFlange, out infoHw, out slendCoefficientChw, out hwNetRecommended, out hwGrossRecommended, out statusHw);

                    row.mSlendCoefficientChw = slendCoefficientChw;
                    row.mRec_hw_net = hwNetRecommended;
                    row.mRec_hw_gross = hwGrossRecommended;

                    row.mStatus_hw = statusHw;

                    // These four flags are fixed to false for every tripping bracket edge
                    // stiffener.
                    bool inTankOrDryCargoHold = false;
                    bool nonStructuralMemberBetweenDecks = false;
                    bool edgeStifferOnTopOfPlating = false;
                    bool singleAngleOrFlatBar = false;


                    // The full profile height is passed as h_S, together with gross web and flange
                    // dimensions and the corrosion values found above.
                    double h_S = profileData.ProfileHeightInMillimeter;

                    double l_S, psi_w, psi_f, 
                            b, t_w;
                    string statusSlenderness;
                    Invoke_StiffenerSlendernessRequirements_gross_RC_OK(stfGeometry, nonStructuralMemberBetweenDecks, inTankOrDryCargoHold, edgeStifferOnTopOfPlating,
                        singleAngleOrFlatBar, row.mThickness, h_S, 
                        profileData.WebThicknessInMillimeter,
                        profileData.FlangeWidthInMillimeter, profileData.FlangeThicknessInMillimeter, 
                        yieldstr, appliedCorrAdd,tcThicknessWeb, tcThicknessFlange,
                        out l_S, out psi_w, out psi_f, out b, out t_w, out statusSlenderness);

                    row.mResStfTwSlendGr = psi_w;
                    row.mResStfTfSlendGr = t_w;
                    row.mResStfBf = b;

                    // The used corrosion values are overwritten only here, so they are non-zero
                    // only when an edge profile was processed.
                    row.mTcWebUsed = tcThicknessWeb;
                    row.mTcFlangeUsed = tcThicknessFlange;
                    row.mStatus_slenderness = statusSlenderness;
                }

                // evaluate total check status
                row.mStatus_Total = true;
                // Any one failing status sets the total to false, so the order of these branches
                // does not change the result. For example, a mStatusEdge of "Yes, not specified"
                // contains "not" and fails, while "No" does not. Null statuses are skipped,
                // because reading them through the typed accessors would throw.
                if ( !row.IsmStatusNull() && row.mStatus.Contains("NOT"))
                {
                    row.mStatus_Total = false;
                }
                else if (!row.IsmStatusEdgeNull() && row.mStatusEdge.Contains("not"))
                {
                    row.mStatus_Total = false;
                }
                else if (!row.IsmStatus_hwNull() && row.mStatus_hw.Contains("NOT"))
                {
                    row.mStatus_Total = false;
                }
                else if (!row.IsmStatus_slendernessNull() && row.mStatus_slenderness.Contains("NOT"))
                {
                    row.mStatus_Total = false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // The exception message goes to mInfo so the row shows why the calculation
                // stopped.
                Log.ErrorFormat("Exception: {0}", ex);
                row.mInfo = ex.Message;
                Console.WriteLine(ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// Sends the bracket length and net thickness to the rule object and reads back a single
        /// flag.
        /// </summary>
        public void Invoke_TrippingBracketOnPSM_EdgeStifferNeeded_OK(double l_b, 
double t_b_net, 
out bool edgeStiffenerNeeded)
        {
// All inputs are assigned before any output is read from the same dynamic rule object.
dynamic resultObj = _ruleClient.Rules.TrippingBracketOnPSM_EdgeStifferNeeded_OK;
resultObj.l_b = l_b;
resultObj.t_b_net = t_b_net;
edgeStiffenerNeeded = resultObj.edgeStiffenerNeeded;}

        /// <summary>
        /// Wraps the unsupported flange length rule by copying five inputs onto its dynamic rule
        /// object and reading five outputs back.
        /// </summary>
        public void Invoke_TrippingBracket_UnsupportedFlangeLength_OK(double b_f, 
bool isSymmetricalFlange, 
bool isDeckOrBottom, 
bool isBulkheadsOrSide, 
double S_b_act, 
out double C, 
out double S_b_min, 
out double S_b_max, 
out double S_b, 
out string ruleStatus)
        {
dynamic resultObj = _ruleClient.Rules.TrippingBracket_UnsupportedFlangeLength_OK;
resultObj.b_f = b_f;
resultObj.isSymmetricalFlange = isSymmetricalFlange;
resultObj.isDeckOrBottom = isDeckOrBottom;
resultObj.isBulkheadsOrSide = isBulkheadsOrSide;
resultObj.S_b_act = S_b_act;
// Outputs are read only after all five inputs have been set on resultObj.
C = resultObj.C;
S_b_max = resultObj.S_b_max;
S_b_min = resultObj.S_b_min;
S_b = resultObj.S_b;
ruleStatus = resultObj.ruleStatus;}
    }
}
