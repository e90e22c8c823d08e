/*
 * Validates one row of slenderness input for either a rolled or built stiffener on plating or a
 * primary supporting member (PSM) of angle or T form, then writes the slenderness results and a
 * status back into that row. Execute checks the inputs first, then calls ClearResults, then
 * branches on the member type and passes the inputs through the inherited Invoke_ helper calls and
 * the profile library. Every check that fails throws an exception. Each exception is caught at the
 * end of Execute, and its message is stored in the row's mInfo column. The rule edition read from
 * the ship data gates some checks: flanged PSM inputs are only required for editions numbered
 * 202507 or higher.
 */
using System;
using System.Data;
using System.Linq;
using log4net;
using System.Reflection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using System.ComponentModel;
using System.Windows;
using Microsoft.Win32;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    ///   Slenderness calculation of stiffeners and PSMs calculation class.
    /// </summary>
    public class SlendernessStiffAndPSMsCalc : SlendernessCalcBase
    {
        /// <summary>
        /// Returns the name of the table in database
        /// </summary>
        public override string TableName
        {
            // Names the typed dataset table this calculation serves; Execute only accepts rows
            // cast to PressCalcDS.SlendernessStiffAndPSMRow.
            get { return "SlendernessStiffAndPSM"; }
        }

        /// <summary>
        /// Takes the rule client used by this calculation.
        /// </summary>
        public SlendernessStiffAndPSMsCalc(RuleInprocClient ruleClient)
        {
            Log.DebugFormat("{0}", MethodInfo.GetCurrentMethod());
            // The client is kept in the inherited _ruleClient field rather than in a field of this
            // class.
            this._ruleClient = ruleClient;
        }
        
        /// <summary>
        /// Executes the calculation.
        /// </summary>
        /// <returns><c>true</c>, if calculation was successful executed, <c>false</c> otherwise.</returns>
        /// <param name="datarow">Datarow.</param>
        public override bool Execute(System.Data.DataRow datarow)
        {
            // Steps run in a fixed order: validate all inputs, reset the outputs, check the rule
            // edition, then run the stiffener branch or the PSM branch. A validation failure
            // therefore exits before any output is reset.
            Log.DebugFormat("{0}", MethodInfo.GetCurrentMethod());

            //Get the specific row for the "table" we are calculating
            PressCalcDS.SlendernessStiffAndPSMRow row = datarow as PressCalcDS.SlendernessStiffAndPSMRow;
            // A row of another table type cannot carry an mInfo message, so it is rejected with
            // false and nothing is written.
            if (row == null)
            {
                // This is a bit difficult to handle: For now we return, assuming error logging has been done.
                return false;
            }

            // retVal becomes true only at the end of the try block, so any exception leaves the
            // result false.
            bool retVal = false;

            try
            {
                // Read once and compared as a plain integer against thresholds such as 202107 and
                // 202507.
                int ruleEdition = Ship.ShipData.RuleEdition;
                bool isStiffener = false;
                bool isPSM_angle = false;
                bool isPSM_T = false;

                // Check format (not null and expected type/format) and required relations with other parameters for all required input parameters.
                if (row.IsmStiffenerOrPSMNull() || row.mStiffenerOrPSM <= 0)
                {
                    // The member type code is 1 for a stiffener, 2 for a PSM angle and 3 for a PSM
                    // T. A null, zero or negative code is rejected here.
                    throw new Exception("Check input: Stiffener or PSM");
                }
                else if (row.mStiffenerOrPSM == 1) //Stiffener
                {
                    isStiffener = true;
                }
                else if (row.mStiffenerOrPSM == 2) //PSM angle
                {
                    isPSM_angle = true;
                }
                else if (row.mStiffenerOrPSM == 3) //PSM T
                {
                    isPSM_T = true;
                }
                // A stiffener needs a positive plate thickness. Its profile text is only rejected
                // when it is present but blank.
                if (isStiffener)
                {
                    if (row.IsmThicknessNull() || row.mThickness <= 0)
                    {
                        throw new Exception("Check input: Plate thickness");
                    }
                    if (!row.IsmProfileNull() && String.IsNullOrWhiteSpace(row.mProfile))
                    {
                        throw new Exception("Check input: Stiffener profile");
                    }
                }
                else
                {
                    // Both PSM forms need a positive plate breadth and a positive web thickness.
                    // Only the angle form goes on to need flange data.
                    if (row.IsmPSMPlateBreadthNull() || row.mPSMPlateBreadth <= 0)
                    {
                        throw new Exception("Check input: PSM plate breadth");
                    }
                    if (row.IsmPSMWebThicknessNull() || row.mPSMWebThickness <= 0)
                    {
                        throw new Exception("Check input: PSM web thickness");
                    }
                    if (isPSM_angle)
                    {
                        // The angle form always needs a flange thickness and an outstand. The web
                        // height and the flange breadth are required only from edition 202507 on.
                        if (row.IsmPSMFlangeThicknessNull() || row.mPSMFlangeThickness <= 0)
                        {
                            throw new Exception("Check input: PSM flange thickness");
                        }
                        if (isPSM_angle)
                        {
                            if (row.IsmFlangeOutstandNull() || row.mFlangeOutstand <= 0)
                            {
                                throw new Exception("Check input: flange outstand");
                            }
                        }
                        if (ruleEdition >= 202507)
                        {
                            if (row.IsmPSMWebHeightNull() || row.mPSMWebHeight <= 0)
                            {
                                throw new Exception("Check input: PSM web height");
                            }
                        }
                        if (ruleEdition >= 202507)
                        {
                            if (row.IsmPSMFlangeBreadthNull() || row.mPSMFlangeBreadth <= 0)
                            {
                                throw new Exception("Check input: PSM flange breadth");
                            }
                        }
                    }
                }
                // Material ids start at 1, so a zero or negative id counts as missing.
                if (row.IsmMaterialIdNull() || row.mMaterialId < 1)
                {
                    throw new Exception("Check input: Material");
                }
                // The flange yield starts equal to the web yield. It changes only when the row
                // says the flange uses a different material.
                double materialYield = GetMateriaYieldlById(row.mMaterialId);
                double materialYieldFlange = materialYield;
                bool displayFlange = false;

                // The profile text is parsed here for its type. Bulb, L2, T-bar and rolled-angle
                // stiffeners have a flange, so like a PSM angle they need the same-material flag
                // and a Cf input.
                if (isStiffener)
                {
                    StiffenerTypeEnum stiffenerTypeEnum = PcUtils.GetStiffenerType((int)IdentificationData.Parse(row.mProfile).ProfileType);
                    if (stiffenerTypeEnum == StiffenerTypeEnum.Bulb || stiffenerTypeEnum == StiffenerTypeEnum.L2Profile || stiffenerTypeEnum == StiffenerTypeEnum.TBar
                        || stiffenerTypeEnum == StiffenerTypeEnum.RolledAngles)
                    {
                        displayFlange = true;
                    }
                }
                if (isPSM_angle || displayFlange)
                {
                    //SameMaterialWebFlange
                    if (row.IsmSameMaterialWebFlangeNull())
                    {
                        throw new Exception("Check input: Same material for flanges and web");
                    }
                    // A flange material is required only when the flag is explicitly false. It
                    // then supplies a separate flange yield.
                    if (row.mSameMaterialWebFlange == false)
                    {
                        if (row.IsmMaterialFlangeNull() || row.mMaterialFlange < 1)
                        {
                            throw new Exception("Check input: Material, flange");
                        }
                        materialYieldFlange = GetMateriaYieldlById(row.mMaterialFlange);
                    }
                    // Cf input must be 1 or 2; the same range is checked again in the stiffener
                    // branch.
                    if (row.IsmCf_inputNull() || row.mCf_input < 1 || row.mCf_input > 2)
                    {
                        throw new Exception("Check input: Cf for angle or T");
                    }
                }

                // A corrosion addition of zero is accepted; only a null or negative value is
                // refused.
                if (row.IsmCorrAdditionInpNull() || row.mCorrAdditionInp < 0)
                {
                    throw new Exception("Check input: Total corrosion addition");
                }
                
                // Initializing output values.
                ClearResults(row);

                // This edition test runs after ClearResults, so an unsupported edition leaves the
                // outputs already reset and puts the message in mInfo.
                if (ruleEdition < 202107 && !Ship.ShipData.IsCSR_H())
                {
                    throw new Exception("Rule revision not supported");
                }
                if (isStiffener)
                {
                    // Stiffener:
                    // Plate
                    double corrAdditionApplied; // [mm]
                    // The applied corrosion addition is derived from the plate thickness and the
                    // input addition, and the result is stored on the row.
                    Invoke_GetAppliedCorrAdd_OK(row.mThickness, row.mCorrAdditionInp, out corrAdditionApplied);
                    row.mCorrAdditionApplied = corrAdditionApplied;
                    // Stiffener
                    IdentificationData idData = IdentificationData.Parse(row.mProfile);
                    // The profile is looked up from the same identification text parsed above.
                    StiffenerProfile profile = Library.GetProfile(idData);
                    // The flange thickness starts as the nominal dimension. For a built profile it
                    // is replaced by the equivalent flange thickness, which is read only after
                    // RecalculateProperties has run.
                    double flangeThickness = (idData as DimensionBaseImplementation).FlangeThicknessInMillimeter;
                    profile.RecalculateProperties();
                    if (profile.Category == ProfileCategory.Built)
                    {
                        flangeThickness = profile.ResultsFromCalculation.EquivFlangeThickInMillimeter;
                    }
                    StiffenerTypeEnum stiffenerTypeEnum = PcUtils.GetStiffenerType((int)idData.ProfileType);
                    // Undefined, Other and U-profile types are refused. The profile lookup and the
                    // recalculation above have already run by this point.
                    if (stiffenerTypeEnum == StiffenerTypeEnum.Undefined || stiffenerTypeEnum == StiffenerTypeEnum.Other || stiffenerTypeEnum == StiffenerTypeEnum.UProfile)
                    {
                        throw new Exception("Check input: Stiffener type not supported.");
                    }
                    double webThicknessCorrAdded; // [mm] - corrosion added thickness of web tw used in the following calculation
                    double flangeThicknessCorrAdded; // [mm] - corrosion added thickness of flange tf used in the following calculation
                    // The flat-bar flag changes how the helper splits the corrosion addition
                    // between web and flange. Its web result is used by the later helper calls.
                    Invoke_GetAppliedCorrAddForStiffener_OK((stiffenerTypeEnum == StiffenerTypeEnum.FlatBar), (idData as DimensionBaseImplementation).WebThicknessInMillimeter, flangeThickness, row.mCorrAdditionInp, out webThicknessCorrAdded, out flangeThicknessCorrAdded);

                    //result 'tw' is used in this call and in the later calls.

                    bool tFlatFlangeSelected = false;
                    bool tRoundFlangeSelected = false;
                    bool curvedFlangeSelected = false;
                    bool flatFlangeSelected = false;

                    // For a flat bar, Cw input 1 sets neither flange flag, 2 selects a flat flange
                    // end and 3 a round one. Any value outside 1 to 3 throws.
                    if (stiffenerTypeEnum == StiffenerTypeEnum.FlatBar)
                    {
                        // For flat bar the C_w input is given
                        if (row.IsmCw_inputNull() || row.mCw_input < 1 || row.mCw_input > 3)
                        {
                            throw new Exception("Check input: Cw for flatbar");
                        }
                        if (ruleEdition < 202107 && !Ship.ShipData.IsCSR_H() && row.mCw_input != 1)
                        {
                            throw new Exception("Cw value for flatbar will not work for this rule revision.");
                        }
                        if (row.mCw_input == 2)
                        {
                            tFlatFlangeSelected = true;
                        }
                        else if (row.mCw_input == 3)
                        {
                            tRoundFlangeSelected = true;
                        }
                    }
                    else if (stiffenerTypeEnum == StiffenerTypeEnum.RolledAngles || stiffenerTypeEnum == StiffenerTypeEnum.TBar || stiffenerTypeEnum == StiffenerTypeEnum.L2Profile || stiffenerTypeEnum == StiffenerTypeEnum.Bulb)
                    {
                        // For angle bar, asymmetric flanged profile, symmetric flanged, and bulb profiles the C_f input is given.
                        if (row.IsmCf_inputNull() || row.mCf_input < 1 || row.mCf_input > 2)
                        {
                            throw new Exception("Check input: Cf");
                        }
                        // For flanged stiffeners Cf input 2 marks a curved flange, and 1 leaves it
                        // false.
                        if (row.mCf_input == 2)
                        {
                            curvedFlangeSelected = true;
                        }
                    }

                    // The profile height is used as hw for both the slenderness helper and the
                    // gross web height helper.
                    double hw = (idData as DimensionBaseImplementation).ProfileHeightInMillimeter;
                    double Cw, lambda_w, lambda_f; //Cw, lambda_w and lambda_f are also outputs
                    double Cf;
                    double bf_out_max_est;
                    string Status_slenderness;
                    // The nominal web, flange width and flange thickness dimensions are passed
                    // together with the corrosion-added thicknesses. The helper returns Cw, the
                    // web and flange slenderness values, Cf, an estimated maximum outstand and a
                    // status string.
                    Invoke_StiffenerSlendernessRequirementsExtended_gross_RC_OK(stiffenerTypeEnum, curvedFlangeSelected, tFlatFlangeSelected, tRoundFlangeSelected, flatFlangeSelected, hw,
                          (idData as DimensionBaseImplementation).WebThicknessInMillimeter, (idData as DimensionBaseImplementation).FlangeWidthInMillimeter, (idData as DimensionBaseImplementation).FlangeThicknessInMillimeter,
                          materialYield, materialYieldFlange, corrAdditionApplied, webThicknessCorrAdded, flangeThicknessCorrAdded,
                          out Cw, out lambda_w, out Cf, out bf_out_max_est, out lambda_f, out Status_slenderness);

                    // These web results are written for every supported stiffener type, flat bars
                    // included.
                    row.mResStfTwSlendGr = lambda_w;
                    row.mTcWebUsed = webThicknessCorrAdded;
                    row.mStatus_slenderness = Status_slenderness;
                    row.mCw = Cw;
                    // Flange results are written only for flanged types. For a flat bar those
                    // columns keep the values set by ClearResults.
                    if (stiffenerTypeEnum == StiffenerTypeEnum.RolledAngles || stiffenerTypeEnum == StiffenerTypeEnum.TBar || stiffenerTypeEnum == StiffenerTypeEnum.L2Profile || stiffenerTypeEnum == StiffenerTypeEnum.Bulb)
                    {
                        row.mResStfTfSlendGr = lambda_f;
                        row.mResStfBf = bf_out_max_est;
                        row.mCf = Cf;
                        row.mTcFlangeUsed = flangeThicknessCorrAdded;
                        // This overrides the helper's status when the actual flange width is below
                        // the estimated outstand value. For example, a 90 mm flange with a 100 mm
                        // estimate is Not OK.
                        if ((idData as DimensionBaseImplementation).FlangeWidthInMillimeter < bf_out_max_est)
                        {
                            row.mStatus_slenderness = "Not OK";
                        }

                        //Output
                        double b_f_out;
                        // The next three helpers only produce reported values (outstand, gross web
                        // height, gross maximum outstand). They do not change the status.
                        Invoke_b_f_out_OK(stiffenerTypeEnum, (idData as DimensionBaseImplementation).FlangeWidthInMillimeter, (idData as DimensionBaseImplementation).WebThicknessInMillimeter, webThicknessCorrAdded, out b_f_out);
                        row.mbf_out = b_f_out;
                        double h_w_gr;
                        Invoke_h_w_gr_OK(stiffenerTypeEnum, hw, (idData as DimensionBaseImplementation).FlangeThicknessInMillimeter, out h_w_gr);
                        row.mAppliedhwgr = h_w_gr;
                        double b_f_out_max_gr;
                        Invoke_b_f_out_max_gross_OK(stiffenerTypeEnum, curvedFlangeSelected, (idData as DimensionBaseImplementation).FlangeThicknessInMillimeter, flangeThicknessCorrAdded, materialYieldFlange, out b_f_out_max_gr);
                        row.mbf_out_max_gr = b_f_out_max_gr;
                    }
                }
                else
                {
                    // PSM:
                    row.mStatus_slenderness = "OK";

                    // Plate
                    double corrAdditionApplied; // [mm]
                    // The web corrosion addition is applied once here. It is reused as the plate
                    // corrosion and to work out the net thickness for any web stiffener below.
                    Invoke_GetAppliedCorrAdd_OK(row.mPSMWebThickness, row.mCorrAdditionInp, out corrAdditionApplied);

                    //Web
                    double Cw; //Output, but not included in the document at this time (24.02.2021)
                    double lambda_w; //Output
                    string Status_slenderness;
                    // The isPSM_T flag lets one helper handle the web of both PSM forms.
                    Invoke_PSM_WebSlendernessRequirement_gross_RC_OK(row.mPSMPlateBreadth, row.mPSMWebThickness, materialYield, corrAdditionApplied, isPSM_T, out Cw, out lambda_w, out Status_slenderness);

                    row.mResStfTwSlendGr = lambda_w;
                    row.mTcWebUsed = corrAdditionApplied;
                    row.mCw = Cw;
                    // The web thickness is compared directly with the lambda_w value returned by
                    // the helper.
                    if (row.mPSMWebThickness < lambda_w)
                    {
                        row.mStatus_slenderness = "Not OK";
                    }

                    //Flange
                    if (isPSM_angle)
                    {
                        double corrAdditionFlangeApplied;
                        // The flange gets its own applied corrosion addition, based on the flange
                        // thickness.
                        Invoke_GetAppliedCorrAdd_OK(row.mPSMFlangeThickness, row.mCorrAdditionInp, out corrAdditionFlangeApplied);

                        // Cf input 1 gives a coefficient of 12 and input 2 gives 22. Validation
                        // guarantees one of these for an angle.
                        double Cf = 0;
                        if (row.mCf_input == 1)
                        {
                            Cf = 12;
                        }
                        else if (row.mCf_input == 2)
                        {
                            Cf = 22;
                        }
                        // For editions before 202507 these inputs are not validated and may be
                        // null, in which case 0 is passed to the helper.
                        double hw = 0;
                        if (!row.IsmPSMWebHeightNull())
                        {
                            hw = row.mPSMWebHeight;
                        }
                        double bf = 0;
                        if (!row.IsmPSMFlangeBreadthNull())
                        {
                            bf = row.mPSMFlangeBreadth; //132.7607 - 5.4.2.4 from User Guide
                        }
                        double lambda_f; //Output
                        double requiredMinimumFlangeBreadth; //Output
                        string Status_flangeSlenderness;

                        Invoke_PSM_FlangeSlendernessRequirement_gross_RC_OK(bf, row.mFlangeOutstand, row.mPSMFlangeThickness, hw, materialYieldFlange, corrAdditionFlangeApplied, Cf, out lambda_f, out requiredMinimumFlangeBreadth, out Status_flangeSlenderness);

                        // The required minimum flange breadth is reported only from edition 202507
                        // on, matching the inputs that edition requires.
                        if (ruleEdition >= 202507)
                        {
                            row.mResStfBf = requiredMinimumFlangeBreadth;
                        }
                        row.mResStfTfSlendGr = lambda_f;
                        // For a PSM the reported outstand is the input value itself, not a
                        // computed one.
                        row.mbf_out = row.mFlangeOutstand;
                        row.mTcFlangeUsed = corrAdditionFlangeApplied;
                        row.mCf = Cf;
                        // Not OK when the flange thickness is below lambda_f, and from edition
                        // 202507 also when the flange breadth is below the required minimum.
                        if (row.mPSMFlangeThickness < lambda_f)
                        {
                            row.mStatus_slenderness = "Not OK";
                        }
                        if (ruleEdition >= 202507)
                        {
                            if (row.mPSMFlangeBreadth < requiredMinimumFlangeBreadth)
                            {
                                row.mStatus_slenderness = "Not OK";
                            }
                        }
                        //Output
                        double b_f_out_max_gr;
                        // The gross maximum outstand uses the mapped Cf value (12 or 22), the
                        // flange thickness and its corrosion, and the flange yield.
                        Invoke_b_f_out_max_PSM_gross_OK(Cf, row.mPSMFlangeThickness, corrAdditionFlangeApplied, materialYieldFlange, out b_f_out_max_gr);
                        row.mbf_out_max_gr = b_f_out_max_gr;
                    }

                    //PSM stiffener
                    if (!row.IsmProfileWebStiffNull())
                    {
                        IdentificationData idData = IdentificationData.Parse(row.mProfileWebStiff);
                        StiffenerProfile profile = Library.GetProfile(idData);
                        StiffenerTypeEnum stiffenerTypeEnum = PcUtils.GetStiffenerType((int)idData.ProfileType);
                        if (profile == null)
                        {
                            throw new Exception("Check input: Web stiffener profile");
                        }

                        // The arrangement is 1 for a stiffener normal to the PSM web and 2 for one
                        // along it.
                        if (row.IsmWebStiffArrangementNull() || row.mWebStiffArrangement < 1 || row.mWebStiffArrangement > 2)
                        {
                            throw new Exception("Check input: web stiffener arrangement.");
                        }
                        bool isNormal = row.mWebStiffArrangement == 1;
                        if (row.IsmWebStiffLengthNull() || row.mWebStiffLength <= 0)
                        {
                            throw new Exception("Check input: length of web stiffener.");
                        }
                        if (row.IsmWebStiffEffectiveWidthNull() || row.mWebStiffEffectiveWidth <= 0)
                        {
                            throw new Exception("Check input: effective width of attached plate.");
                        }
                        // As in the stiffener branch, a built profile uses its equivalent flange
                        // thickness, which is available after the first recalculation.
                        double flangeThickness = (idData as DimensionBaseImplementation).FlangeThicknessInMillimeter;
                        profile.RecalculateProperties();
                        if (profile.Category == ProfileCategory.Built)
                        {
                            flangeThickness = profile.ResultsFromCalculation.EquivFlangeThickInMillimeter;
                        }

                        double webThicknessCorrAdded, flangeThicknessCorrAdded;
                        Invoke_GetAppliedCorrAddForStiffener_OK((stiffenerTypeEnum == StiffenerTypeEnum.FlatBar), (idData as DimensionBaseImplementation).WebThicknessInMillimeter, flangeThickness, row.mCorrAdditionInp, out webThicknessCorrAdded, out flangeThicknessCorrAdded);

                        double I_required_web_stiffener = 0;
                        // Corrosion and attached plate data must be set before this second
                        // RecalculateProperties call so that the area and Iyy read below include
                        // them.
                        profile.CorrosionAdditionFlangeInMilliMeter = flangeThicknessCorrAdded;
                        profile.CorrosionAdditionWebInMilliMeter = webThicknessCorrAdded;
                        profile.CorrosionAdditionPlateInMilliMeter = corrAdditionApplied;
                        profile.PlateBruttoThicknessInMilliMeter = row.mPSMWebThickness;
                        profile.PlateEffectiveWidthInMilliMeter = row.mWebStiffEffectiveWidth;
                        profile.RecalculateProperties();
                        if (isNormal)//is normal to the side shell (normal to the web plate)
                        {
                            // Net thickness is the gross thickness minus the applied addition; for
                            // example 12 mm minus 2 mm gives 10 mm.
                            double net_tw_PSM = row.mPSMWebThickness - corrAdditionApplied; //mm
                            // The length is divided by 1000 before the call, so 2500 gives 2.5.
                            Invoke_I_web_st_min_sl_OK_NormalToPSM(row.mWebStiffLength / 1000, row.mWebStiffEffectiveWidth, net_tw_PSM, materialYield, out I_required_web_stiffener); //The results 'I_required_web_stiffener' is used here and after this call.
                        }
                        else
                        {
                            // The output is used here and after this calls: row.mWebStiffSlendernessCoeffC
                            double Cvalue;
                            // The area is multiplied by 100·100; for example 0.0012 m² becomes 12
                            // cm².
                            Invoke_I_st_min_sl_OK_AlongPSM(row.mWebStiffLength / 1000, profile.ResultsFromCalculation.CrossSectionAreaInSquareMeter * 100 * 100, materialYield, out Cvalue, out I_required_web_stiffener); //Added conversion from m2 to cm2.
                            // The coefficient C is produced only for the along-PSM arrangement, so
                            // only that case writes it.
                            row.mWebStiffSlendernessCoeffC = Cvalue;
                        }
                        row.mIreqWebStiffener = I_required_web_stiffener;
                        // Iyy in m⁴ is multiplied by 10⁸ to give cm⁴, so 1e-6 m⁴ becomes 100 cm⁴.
                        row.mIactWebStiffener = profile.ResultsFromCalculation.IyyInMeter4 * 100000000;
                        // Not OK is the default and OK requires the actual value to be at least
                        // the required one, so equality passes.
                        row.mStatusWebStiffener = "Not OK";
                        if (row.mIactWebStiffener >= row.mIreqWebStiffener)
                        {
                            row.mStatusWebStiffener = "OK";
                        }
                    }
                }

                retVal = true;
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception: {0}", ex);
                // The exception message, for example "Check input: Material", becomes the row's
                // info text. Execute then returns false.
                row.mInfo = ex.Message;

                Console.WriteLine(ex.ToString());
            }

            return retVal;
        }
    }
}
