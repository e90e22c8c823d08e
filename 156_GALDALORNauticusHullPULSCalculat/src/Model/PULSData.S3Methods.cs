/*
 * Runs the S3 stiffened-panel capacity calculation for the PULSData model and turns its raw
 * results into display properties and log messages. It also holds small matrix helpers, rule-link
 * parsing and the text builders for the rule lists. CallPULSS3 copies the panel's geometry,
 * material, load and option properties into an S3Element and maps selection flags and type strings
 * to integer codes. It rejects inconsistent choices by logging an error and returning false;
 * otherwise it passes the element by ref to ComputeS3_extended, reads results back from the same
 * element and reshapes the output matrices with AddMatrices, ScaledArray, EnLargeStressMatrix and
 * ScaleMatrix. messageLog is shared state: CallPULSS3 appends errors and warnings to it, and
 * RefreshPost hands it to RuleSplitMessages before clearing it and building RuleMessages from the
 * error and warning lists.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Collections.ObjectModel;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.ShipRules.Common.Puls;
using GALDALOR.ShipRules.Common.Puls;
using System.Runtime.CompilerServices;


namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public partial class PULSData : GenericDataBaseModel
    {
        #region S3 Methods and helpers
        /// <summary>
        /// Returns true only when the inputs pass every check and the calculation reports neither a
        /// positive error code nor any entry in its error list. A rejected input sets
        /// PULSUltimateCapacity and PULSBucklingStrength to -1 before returning false. A
        /// calculation failure instead copies all computed results into the properties first and
        /// then sets only PULSUltimateCapacity to 0.0.
        /// </summary>
        private bool CallPULSS3()
        {
            // The element is both the input record and the result record: the compute call takes
            // it by ref, and the usage factors, stress states, requirement codes, error code and
            // warning code are read back from it afterwards.
            S3Element pulsInpPart_S3Element = new S3Element();
            // Collects errors raised during the compute call; a non-empty list makes the method
            // return false even when the element's error code is zero.
            Weldetec.TaskExecution.RuleErrorList pulsErrorList = new Weldetec.TaskExecution.RuleErrorList();
            string LogMessage;

            // The allowable usage factors for buckling strength and for ultimate capacity are
            // passed through unchanged.
            pulsInpPart_S3Element.AllowableUsageBS = PULSEtaAllBS;
            pulsInpPart_S3Element.AllowableUsageUC = PULSEtaAllUC;


            pulsInpPart_S3Element.PanelLength = PULSL1;
            pulsInpPart_S3Element.StiffenerSpacing = PULSStiffenerSpacing;
            pulsInpPart_S3Element.PlateThickness = PULStp;

            // Primary stiffener geometry and tilt angle are taken straight from the bound
            // properties, with no unit conversion or range check here.
            pulsInpPart_S3Element.NoPrimaryStiffeners = PULSNumberOfStiffeners;
            pulsInpPart_S3Element.StiffenerSpacing = PULSStiffenerSpacing;
            pulsInpPart_S3Element.StiffenerHeight = PULSStiffenerHeight;
            pulsInpPart_S3Element.WebThickness = PULSWebThickness;
            pulsInpPart_S3Element.FlangeWidth = PULSFlangeWidth;
            pulsInpPart_S3Element.FlangeThickness = PULSFlangeThickness;
            pulsInpPart_S3Element.FlangeEccentricity = PULSFlangeEccentricity;
            pulsInpPart_S3Element.TiltAngle = PULSStiffenerTiltAngle;

            /// Stiffener boundary
            if (PULSContinuousStiffeners == true)
                pulsInpPart_S3Element.StiffenerBoundary = 0; // Continuous stiffeners
            else if (PULSSnipedStiffeners == true)
                pulsInpPart_S3Element.StiffenerBoundary = 1; // Sniped stiffeners
            else
            {
                // Continuous is tested before sniped, so when both flags are true the boundary
                // code is 0; this branch runs only when neither flag is set.
                LogMessage = "S3Calc, ERROR: Neither continuous nor sniped stiffeners selected.";
                messageLog.AddError("ERROR", LogMessage, null);
                PULSUltimateCapacity = -1.0;
                PULSBucklingStrength = -1.0;
                return false;
            }

            /// Stiffener type
            if (PULSStiffenerType == "Flatbar")
            {
                // Only these four exact, case-sensitive strings are accepted, mapping to codes 2,
                // 1, 0 and 3; any other text, including null, ends the run with an error.
                pulsInpPart_S3Element.StiffenerType = 2; // Flatbar
            }
            else if (PULSStiffenerType == "T-profile")
            {
                pulsInpPart_S3Element.StiffenerType = 1; // T-profile
            }
            else if (PULSStiffenerType == "Angle")
            {
                pulsInpPart_S3Element.StiffenerType = 0; // Angle
            }
            else if (PULSStiffenerType == "User defined")
            {
                pulsInpPart_S3Element.StiffenerType = 3; // User defined
            }
            else
            {
                LogMessage = "S3Calc, ERROR: Not valid stiffener type.";
                messageLog.AddError("ERROR", LogMessage, null);
                PULSUltimateCapacity = -1.0;
                PULSBucklingStrength = -1.0;
                return false;
            }

            // Plate and stiffener yield stresses are set separately, but a single elastic modulus
            // and Poisson's ratio, both from the plate material, are used for the whole panel.
            pulsInpPart_S3Element.YieldStressPlate = PULSPlateMatReH;
            pulsInpPart_S3Element.EModulus = PULSPlateMatE;
            pulsInpPart_S3Element.PoissonsRatio = PULSPlateMatNue;
            pulsInpPart_S3Element.YieldStressStiffener = PULSStiffenerMatReH;

            // The longitudinal stress comes from the S3-specific property PULSSig1_S3, while the
            // transverse and shear stresses come from the shared properties. These four values are
            // later multiplied by the critical load factor.
            pulsInpPart_S3Element.Sigma1 = PULSSig1_S3;
            pulsInpPart_S3Element.Sigma21 = PULSSig21;
            pulsInpPart_S3Element.Sigma22 = PULSSig22;
            pulsInpPart_S3Element.Tau12 = PULSTau12;

            pulsInpPart_S3Element.Pressure = PULSPressure;

            // Secondary stiffeners
            pulsInpPart_S3Element.NoSecondaryStiffeners = PULSNumberOfSecStiffeners;

            /// Secondary stiffener type
            if (PULSSecStiffenerType == "Flatbar")
            {
                // Secondary stiffeners accept "Flatbar", "T-bar" and "Angle", giving codes 2, 1
                // and 0. The primary type strings "T-profile" and "User defined" are not accepted
                // here and end the run with an error.
                pulsInpPart_S3Element.SecondaryStiffenerType = 2; // Flatbar
            }
            else if (PULSSecStiffenerType == "T-bar")
            {
                pulsInpPart_S3Element.SecondaryStiffenerType = 1; // T-bar
            }
            else if (PULSSecStiffenerType == "Angle")
            {
                pulsInpPart_S3Element.SecondaryStiffenerType = 0; // Angle
            }
            else
            {
                LogMessage = "S3Calc, ERROR: Not valid secondary stiffener type.";
                messageLog.AddError("ERROR", LogMessage, null);
                PULSUltimateCapacity = -1.0;
                PULSBucklingStrength = -1.0;
                return false;
            }


            // Set enumeration value for SecondaryStiffenerBoundary
            if ((PULSSecStiffTrippingBracket == true &&
                PULSSecStiffSniped == true) ||
                (PULSSecStiffTrippingBracket == true &&
                 PULSSecStiffContinuous == true) ||
                (PULSSecStiffSniped == true &&
                 PULSSecStiffContinuous == true))
            {
                // Rejects any case where two or more of the three boundary flags are true, for
                // example tripping bracket plus sniped, instead of letting the chain below pick
                // one by its order.
                LogMessage = "S3Calc, ERROR: Not valid secondary stiffener boundary.";
                messageLog.AddError("ERROR", LogMessage, null);
                PULSUltimateCapacity = -1.0;
                PULSBucklingStrength = -1.0;
                return false;
            }
            // After the check above at most one flag is true, so the order of this chain decides
            // nothing, and no flag set is an error. The codes differ from the primary boundary:
            // here sniped is 0 and continuous is 1.
            if (PULSSecStiffTrippingBracket == true)
            {
                pulsInpPart_S3Element.SecondaryStiffenerBoundary = 2; // Trippingbracket
            }
            else if (PULSSecStiffSniped == true)
            {
                pulsInpPart_S3Element.SecondaryStiffenerBoundary = 0; // Snipped
            }
            else if (PULSSecStiffContinuous == true)
            {
                pulsInpPart_S3Element.SecondaryStiffenerBoundary = 1; // Continuous
            }
            else
            {
                LogMessage = "S3Calc, ERROR: Not valid secondary stiffener boundary.";
                messageLog.AddError("ERROR", LogMessage, null);
                PULSUltimateCapacity = -1.0;
                PULSBucklingStrength = -1.0;
                return false;
            }

            /// Secondary stiffener dimensions
            pulsInpPart_S3Element.SecondaryStiffenerHeight = PULSSecStiffHeight;
            // The secondary stiffener dimensions are passed for every boundary type, tripping
            // brackets included; only the eccentricity below depends on the boundary.
            pulsInpPart_S3Element.SecondaryStiffenerWebThickness = PULSSecStiffWebThickness;
            pulsInpPart_S3Element.SecondaryStiffenerFlangeWidth = PULSSecStiffFlangeWidth;
            pulsInpPart_S3Element.SecondaryStiffenerFlangeThickness = PULSSecStiffFlangeThickness;

            // Calculate eccentricity for secondary stiffeners (not for trippingbrackets)
            if (PULSSecStiffTrippingBracket == false)
            {
                // Only non-bracket angles get an eccentricity, equal to half the flange width
                // beyond the web: flange 100 mm and web 10 mm give (100 - 10) / 2 = 45 mm. A
                // flange no wider than the web, flatbars, T-bars and tripping brackets all give 0.
                if (PULSSecStiffenerType == "Angle")
                {
                    // Calculate eccentricity for angles
                    if (PULSSecStiffFlangeWidth - PULSSecStiffWebThickness > 0.0)
                    {
                        pulsInpPart_S3Element.SecFlangeEccentricity = (PULSSecStiffFlangeWidth - PULSSecStiffWebThickness) / 2.0; // in [mm]
                    }
                    else
                    {
                        pulsInpPart_S3Element.SecFlangeEccentricity = 0.0;
                    }
                }
                else
                {
                    pulsInpPart_S3Element.SecFlangeEccentricity = 0.0;
                }
            }
            else
            {
                pulsInpPart_S3Element.SecFlangeEccentricity = 0.0;
            }

            /// Boundary conditions
            if (PULSIntegratedPanel == true)
                pulsInpPart_S3Element.InPlaneSupport = 0; // integrated panel
            else if (PULSGirderPanel == true)
            {
                // The integrated panel is tested first, so it wins when both panel flags are set.
                // A girder panel needs one of the two free-edge options, and free upper and lower
                // edges take precedence when both are set.
                if (PULSFreeUpperLowerEdges == true)
                    pulsInpPart_S3Element.InPlaneSupport = 1; // girder panel with free upper and lower edge 
                else if (PULSFreeLeftRight == true)
                    pulsInpPart_S3Element.InPlaneSupport = 2; // girder panel with free left and right edge
                else
                {
                    // Boundary failures also set the aspect-ratio and slenderness displays to a
                    // single space, so OK or Not OK text from an earlier run is not left on
                    // screen.
                    LogMessage = "S3Calc, ERROR: Boundary conditions were not set correctly.";
                    messageLog.AddError("ERROR", LogMessage, null);
                    PULSUltimateCapacity = -1.0;
                    PULSBucklingStrength = -1.0;
                    PULSPlateAspectRatioOK = " ";
                    PULSPlateSlendernessOK = " ";
                    return false;
                }
            }
            else
            {
                LogMessage = "S3Calc, ERROR: Boundary conditions were not set correctly.";
                messageLog.AddError("ERROR", LogMessage, null);
                PULSUltimateCapacity = -1.0;
                PULSBucklingStrength = -1.0;
                PULSPlateAspectRatioOK = " ";
                PULSPlateSlendernessOK = " ";
                return false;
            }


            // This check runs after the support codes, so the pairing is reported only when the
            // girder panel boundary itself was valid.
            if (PULSGirderPanel
                && PULSOnlyPressureCalcS3)
            {
                LogMessage = "S3Calc, ERROR: Girder panel and only pressure can not be used together.";
                messageLog.AddError("ERROR", LogMessage, null);
                PULSUltimateCapacity = -1.0;
                PULSBucklingStrength = -1.0;
                PULSPlateAspectRatioOK = " ";
                PULSPlateSlendernessOK = " ";
                return false;

            }


            /// Imperfections
            if (PULSImperfectionsUser)
            {
                // The three imperfection amplitudes are set only for user-defined imperfections;
                // otherwise only code 0 is sent and the element's amplitude fields are left as
                // constructed.
                pulsInpPart_S3Element.UserImperfections = 1; // User defined imperfections
                pulsInpPart_S3Element.ImperfectionPlate = PULSImperfectionsPlate;
                pulsInpPart_S3Element.ImperfectionStiffener = PULSImperfectionsStiffener;
                pulsInpPart_S3Element.ImperfectionStiffenerTilt = PULSImperfectionsStiffenerTilt;
            }
            else
            {
                pulsInpPart_S3Element.UserImperfections = 0;
            }

            // Pure pressure
            if (PULSOnlyPressureCalcS3)
                pulsInpPart_S3Element.PurePressure = 1; // Only pressure calculations
            else
                pulsInpPart_S3Element.PurePressure = 0; // In combination with axial loading

            // CrossSectionFabricationType
            pulsInpPart_S3Element.MatType = EnumMatType.matSteel;
            // The material defaults to steel. The HAZ reduction factor and HAZ pattern are set
            // only for aluminium, where welded maps to 0.0 and extruded to 1.0, and welded wins if
            // both flags are set.
            if (PULSMaterialClassificationAluminium)
            {
                pulsInpPart_S3Element.MatType = EnumMatType.matAluminium;
                pulsInpPart_S3Element.HazRedFactor = PULSHAZReductionFactor;
                if (PULSCrossSectionFabricationWelded)
                {
                    pulsInpPart_S3Element.HazPattern = 0.0;
                }
                else if (PULSCrossSectionFabricationExtruded)
                {
                    pulsInpPart_S3Element.HazPattern = 1.0;
                }
                else
                {
                    // The -1.0 pattern is stored on the element just before returning false, but
                    // the element goes out of scope, so only the log entry and the -1 outputs
                    // remain visible.
                    pulsInpPart_S3Element.HazPattern = -1.0; // Not valid
                    LogMessage = "S3Calc, ERROR: PULSCrossSectionFabrication were not set correctly.";
                    messageLog.AddError("ERROR", LogMessage, null);
                    PULSUltimateCapacity = -1.0;
                    PULSBucklingStrength = -1.0;
                    PULSPlateAspectRatioOK = " ";
                    PULSPlateSlendernessOK = " ";
                    return false;
                }
            }

            /// Calculate all results
            double[,] FirstBifurcationModes = null,
                WebFirstBifurcationModes = null,
                CriticalCapacityModes = null,
                WebCriticalCapacityModes = null,
                PressureControlledCapacityModes = null,
                NormalX1Stresses = null,
                NormalX2Stresses = null,
                ShearStresses = null,
                VonMises = null,
                WebStress = null,
                PlateInitialDeflections = null,
                WebInitialDeflections = null,
                ExternalStiffnessCL = null,
                ExternalStiffnessCI_CL = null,
                ExternalStiffnessCU_CL = null,
                BendingStiffnessDL = null,
                BendingStiffnessDI_DL = null,
                BendingStiffnessDU_DL = null,
                NeutralBendingStiffnessDLN = null,
                NeutralBendingStiffnessDUN_DLN = null,
                NeutralBendingStiffnessDIN_DLN = null,
                BSGlobalWholeModes = null,
                CapacityGlobalModeWhole = null,
                InitImpGlobalWholeModes = null;
            // Every result array here is an out parameter of the compute call, so these null
            // initialisers are replaced by whatever the call assigns.
            double[] LoadFactors = null;
            // PressureScale is also an out parameter, so this 0.0 is replaced by the call's value
            // before the scaling below uses it.
            double PressureScale = 0.0; // Set zero by default    

            // PreStress1, PreStress2 and PreTau are fields of this model passed alongside the
            // element. The error list goes in by ref so the call can add entries to the list
            // created above.
            new GALDALOR.ShipRules.Common.Puls.HelpPulsCapacityModels().ComputeS3_extended(ref pulsInpPart_S3Element, PreStress1, PreStress2, PreTau, out FirstBifurcationModes,
                    out WebFirstBifurcationModes,
                    out CriticalCapacityModes,
                    out WebCriticalCapacityModes,
                    out PlateInitialDeflections,
                    out WebInitialDeflections,
                    out InitImpGlobalWholeModes,
                    out BSGlobalWholeModes,
                    out NormalX1Stresses,
                    out NormalX2Stresses,
                    out ShearStresses,
                    out VonMises,
                    out WebStress,
                    out CapacityGlobalModeWhole,
                    out PressureControlledCapacityModes,
                    out PressureScale,
                    out LoadFactors,
                    out ExternalStiffnessCL,
                    out ExternalStiffnessCI_CL,
                    out ExternalStiffnessCU_CL,
                    out BendingStiffnessDL,
                    out BendingStiffnessDI_DL,
                    out BendingStiffnessDU_DL,
                    out NeutralBendingStiffnessDLN,
                    out NeutralBendingStiffnessDIN_DLN,
                    out NeutralBendingStiffnessDUN_DLN,
                    ref pulsErrorList);


            // Modes and initial deflections are assigned by reference, so these properties share
            // the arrays produced by the call rather than copies of them.
            PULSEigenModes = FirstBifurcationModes;
            PULSWebEigenModes = WebFirstBifurcationModes;
            PULSEigenModesGlobal = BSGlobalWholeModes;
            PULSModelImperfection = PlateInitialDeflections;
            PULSWebImperfection = WebInitialDeflections;
            PULSModelImperfectionGlobal = InitImpGlobalWholeModes;
            PULSUltimateCapacityMode = CriticalCapacityModes;
            PULSWebCapacityMode = WebCriticalCapacityModes;
            PULSUltimateCapacityModeGlobal = CapacityGlobalModeWhole;
            // The total capacity mode is the element-wise sum of the local and global modes.
            // AddMatrices returns null when their shapes differ, so this property can be null even
            // after a successful run.
            PULSUltimateCapacityModeTotal = AddMatrices(PULSUltimateCapacityMode, PULSUltimateCapacityModeGlobal);

            // Each stiffness family keeps its base array and stores its other two arrays as ratios
            // to that base via ScaledArray. For example, CI 300 over CL 150 gives 2.0, and any
            // entry whose base is 0 becomes 0.
            PULSExternalStiffnessCL = ExternalStiffnessCL;

            PULSExternalStiffnessCI_CL = ScaledArray(ExternalStiffnessCI_CL, ExternalStiffnessCL);
            PULSExternalStiffnessCU_CL = ScaledArray(ExternalStiffnessCU_CL, ExternalStiffnessCL);
            PULSBendingStiffnessDL = BendingStiffnessDL;
            PULSBendingStiffnessDI_DL = ScaledArray(BendingStiffnessDI_DL, BendingStiffnessDL);
            PULSBendingStiffnessDU_DL = ScaledArray(BendingStiffnessDU_DL, BendingStiffnessDL);
            PULSNeutralBendingStiffnessDLN = NeutralBendingStiffnessDLN;
            PULSNeutralBendingStiffnessDUN_DLN = ScaledArray(NeutralBendingStiffnessDUN_DLN, NeutralBendingStiffnessDLN);
            PULSNeutralBendingStiffnessDIN_DLN = ScaledArray(NeutralBendingStiffnessDIN_DLN, NeutralBendingStiffnessDLN);

            // PULSDeformation refers to the same array as PULSUltimateCapacityMode.
            PULSDeformation = CriticalCapacityModes;
            // The plate stress fields are widened to cover all stiffener bays using
            // PULSNumberOfStiffeners, while the web stress is stored unchanged.
            PULSNormalX1Results = EnLargeStressMatrix(NormalX1Stresses, PULSNumberOfStiffeners);
            PULSNormalX2Results = EnLargeStressMatrix(NormalX2Stresses, PULSNumberOfStiffeners);
            PULSShearStresses = EnLargeStressMatrix(ShearStresses, PULSNumberOfStiffeners);
            PULSVonMises = EnLargeStressMatrix(VonMises, PULSNumberOfStiffeners);
            PULSWebStress = WebStress;
            PULSLoadFactors = LoadFactors;

            // With pure pressure, the capacity modes are shown directly. Otherwise the initial
            // deflections are multiplied by the returned PressureScale, so a deflection of 2.0
            // with a scale of 0.5 gives 1.0.
            if (PULSOnlyPressureCalcS3)
            {
                PULSPressureResults = CriticalCapacityModes;
                PULSPressureWebLocal = WebCriticalCapacityModes;
            }
            else
            {
                PULSPressureResults = ScaleMatrix(PlateInitialDeflections, PressureScale);
                PULSPressureWebLocal = ScaleMatrix(WebInitialDeflections, PressureScale);
            }

            // The global pressure result is added to the local one; AddMatrices gives null when
            // the two shapes differ.
            PULSPressureResultsGlobal = PressureControlledCapacityModes;
            PULSPressureResultsTotal = AddMatrices(PULSPressureResults, PULSPressureResultsGlobal);
            // These usage factors are read before the error check below; on failure that check
            // overwrites only the ultimate capacity, with 0.0.
            PULSUltimateCapacity = pulsInpPart_S3Element.UCUsageFactor;
            PULSBucklingStrength = pulsInpPart_S3Element.BSUsageFactor;

            // The stress states for buckling strength, ultimate capacity, and local and global
            // elastic buckling are copied from the element as plain values.
            PULSBSSigma11 = pulsInpPart_S3Element.BSSigma1;
            PULSBSSigma21 = pulsInpPart_S3Element.BSSigma21;
            PULSBSSigma22 = pulsInpPart_S3Element.BSSigma22;
            PULSBSTau12 = pulsInpPart_S3Element.BSTau12;
            PULSUCSigma11 = pulsInpPart_S3Element.UCSigma1;
            PULSUCSigma21 = pulsInpPart_S3Element.UCSigma21;
            PULSUCSigma22 = pulsInpPart_S3Element.UCSigma22;
            PULSUCTau12 = pulsInpPart_S3Element.UCTau12;
            PULSLEBSigma11 = pulsInpPart_S3Element.LEBSigma1;
            PULSLEBSigma21 = pulsInpPart_S3Element.LEBSigma21;
            PULSLEBSigma22 = pulsInpPart_S3Element.LEBSigma22;
            PULSLEBTau12 = pulsInpPart_S3Element.LEBTau12;
            PULSGEBSigma11 = pulsInpPart_S3Element.GEBSigma1;
            PULSGEBSigma21 = pulsInpPart_S3Element.GEBSigma21;
            PULSGEBSigma22 = pulsInpPart_S3Element.GEBSigma22;
            PULSGEBTau12 = pulsInpPart_S3Element.GEBTau12;
            // CriticalFailureMode is used as a 1-based index into LoadFactors, and 0 or below
            // means no mode, which gives zero stresses. Example: mode 2 with LoadFactors[1] = 1.5
            // and Sigma1 = 100 gives PULSUC2Sigma11 = 150.
            if (pulsInpPart_S3Element.CriticalFailureMode > 0)
            {
                PULSUC2Sigma11 = LoadFactors[pulsInpPart_S3Element.CriticalFailureMode - 1] * pulsInpPart_S3Element.Sigma1;
                PULSUC2Sigma21 = LoadFactors[pulsInpPart_S3Element.CriticalFailureMode - 1] * pulsInpPart_S3Element.Sigma21;
                PULSUC2Sigma22 = LoadFactors[pulsInpPart_S3Element.CriticalFailureMode - 1] * pulsInpPart_S3Element.Sigma22;
                PULSUC2Tau12 = LoadFactors[pulsInpPart_S3Element.CriticalFailureMode - 1] * pulsInpPart_S3Element.Tau12;
            }
            else
            {
                PULSUC2Sigma11 = 0.0;
                PULSUC2Sigma21 = 0.0;
                PULSUC2Sigma22 = 0.0;
                PULSUC2Tau12 = 0.0;
            }


            // The error branch runs when the call added any list entry or set a positive error
            // code. A nonzero code is translated into text and logged together with the
            // requirement checks. A code of 0 with list entries logs only a bare S3Calc error.
            if (pulsErrorList.Count != 0 || pulsInpPart_S3Element.ErrorCode > 0)
            {
                if (pulsInpPart_S3Element.ErrorCode != 0)
                {
                    string PulsErrorText = string.Empty;
                    PulsCommando.GetErrorString(pulsInpPart_S3Element.ErrorCode, out PulsErrorText);
                    // For error code 22, the generic text is replaced by one built from the
                    // element's geometry and yield stresses, with the web height passed as
                    // stiffener height minus flange thickness.
                    if (pulsInpPart_S3Element.ErrorCode == 22)
                    {
                        PulsErrorText = PulsCommando.PressureErrorString(pulsInpPart_S3Element.StiffenerHeight - pulsInpPart_S3Element.FlangeThickness,
                                                                                                pulsInpPart_S3Element.WebThickness,
                                                                                                pulsInpPart_S3Element.FlangeWidth,
                                                                                                pulsInpPart_S3Element.FlangeThickness,
                                                                                                pulsInpPart_S3Element.PlateThickness,
                                                                                                pulsInpPart_S3Element.StiffenerSpacing,
                                                                                                pulsInpPart_S3Element.PanelLength,
                                                                                                pulsInpPart_S3Element.TiltAngle,
                                                                                                pulsInpPart_S3Element.FlangeEccentricity,
                                                                                                pulsInpPart_S3Element.YieldStressPlate,
                                                                                                pulsInpPart_S3Element.YieldStressStiffener);



                    }
                    // The requirement strings are still filled in on this failing path, so the
                    // user sees which minimum requirement failed alongside the logged error.
                    messageLog.AddError("ERROR", "S3Calc, ErrorCode = "
                                    + pulsInpPart_S3Element.ErrorCode
                                    + ", "
                                    + PulsErrorText, null);

                    // Error return

                    if (pulsInpPart_S3Element.PlateAspectRatioReqOK == 0)
                        this.PULSPlateAspectRatioOK = "Not OK";
                    else if (pulsInpPart_S3Element.PlateAspectRatioReqOK == 1)
                        this.PULSPlateAspectRatioOK = "OK";
                    else if (pulsInpPart_S3Element.PlateAspectRatioReqOK == 2)
                        this.PULSPlateAspectRatioOK = "N/A"; // Panel does not contain any longitudinals

                    if (pulsInpPart_S3Element.PlateSlendernessReqOK == 0)
                        this.PULSPlateSlendernessOK = "Not OK";
                    else if (pulsInpPart_S3Element.PlateSlendernessReqOK == 1)
                        this.PULSPlateSlendernessOK = "OK";
                    else if (pulsInpPart_S3Element.PlateSlendernessReqOK == 2)
                        this.PULSPlateSlendernessOK = "N/A"; // Panel does not contain any longitudinals

                    if (pulsInpPart_S3Element.WebSlendernessReqOK == 0)
                        this.PULSWebSlendernessReqOK = "Not OK";
                    else if (pulsInpPart_S3Element.WebSlendernessReqOK == 1)
                        this.PULSWebSlendernessReqOK = "OK";
                    else if (pulsInpPart_S3Element.WebSlendernessReqOK == 2)
                        this.PULSWebSlendernessReqOK = "N/A"; // Panel does not contain any longitudinals

                    if (pulsInpPart_S3Element.FlangeSlendernessReqOK == 0)
                        this.PULSFlangeSlendernessReqOK = "Not OK";
                    else if (pulsInpPart_S3Element.FlangeSlendernessReqOK == 1)
                        this.PULSFlangeSlendernessReqOK = "OK";
                    else if (pulsInpPart_S3Element.FlangeSlendernessReqOK == 2)
                        this.PULSFlangeSlendernessReqOK = "N/A"; // Panel does not contain any longitudinals

                    if (pulsInpPart_S3Element.WebFlangeRatioReqOK == 0)
                        this.PULSWebFlangeSlendernessReqOK = "Not OK";
                    else if (pulsInpPart_S3Element.WebFlangeRatioReqOK == 1)
                        this.PULSWebFlangeSlendernessReqOK = "OK";
                    else if (pulsInpPart_S3Element.WebFlangeRatioReqOK == 2)
                        this.PULSWebFlangeSlendernessReqOK = "N/A"; // Panel does not contain any longitudinals
                }
                else
                {
                    messageLog.AddError("ERROR", "S3Calc", null);
                }



                // Only the ultimate capacity is zeroed here; PULSBucklingStrength keeps the value
                // read from the element above.
                PULSUltimateCapacity = 0.0;
                return false;
            }

            // Display some minimum requirements
            if (pulsInpPart_S3Element.PlateAspectRatioReqOK == 0)
                this.PULSPlateAspectRatioOK = "Not OK";
            else if (pulsInpPart_S3Element.PlateAspectRatioReqOK == 1)
                this.PULSPlateAspectRatioOK = "OK";
            else if (pulsInpPart_S3Element.PlateAspectRatioReqOK == 2)
                this.PULSPlateAspectRatioOK = "N/A"; // Panel does not contain any longitudinals

            // Each requirement code maps 0, 1 and 2 to Not OK, OK and N/A. Any other code leaves
            // the previous display string unchanged, including the single space set by an earlier
            // rejected run.
            if (pulsInpPart_S3Element.PlateSlendernessReqOK == 0)
                this.PULSPlateSlendernessOK = "Not OK";
            else if (pulsInpPart_S3Element.PlateSlendernessReqOK == 1)
                this.PULSPlateSlendernessOK = "OK";
            else if (pulsInpPart_S3Element.PlateSlendernessReqOK == 2)
                this.PULSPlateSlendernessOK = "N/A"; // Panel does not contain any longitudinals

            if (pulsInpPart_S3Element.WebSlendernessReqOK == 0)
                this.PULSWebSlendernessReqOK = "Not OK";
            else if (pulsInpPart_S3Element.WebSlendernessReqOK == 1)
                this.PULSWebSlendernessReqOK = "OK";
            else if (pulsInpPart_S3Element.WebSlendernessReqOK == 2)
                this.PULSWebSlendernessReqOK = "N/A"; // Panel does not contain any longitudinals

            if (pulsInpPart_S3Element.FlangeSlendernessReqOK == 0)
                this.PULSFlangeSlendernessReqOK = "Not OK";
            else if (pulsInpPart_S3Element.FlangeSlendernessReqOK == 1)
                this.PULSFlangeSlendernessReqOK = "OK";
            else if (pulsInpPart_S3Element.FlangeSlendernessReqOK == 2)
                this.PULSFlangeSlendernessReqOK = "N/A"; // Panel does not contain any longitudinals

            if (pulsInpPart_S3Element.WebFlangeRatioReqOK == 0)
                this.PULSWebFlangeSlendernessReqOK = "Not OK";
            else if (pulsInpPart_S3Element.WebFlangeRatioReqOK == 1)
                this.PULSWebFlangeSlendernessReqOK = "OK";
            else if (pulsInpPart_S3Element.WebFlangeRatioReqOK == 2)
                this.PULSWebFlangeSlendernessReqOK = "N/A"; // Panel does not contain any longitudinals

            // Display some warnings
            if (pulsInpPart_S3Element.WarningCode > 0)
            {
                // Only a positive warning code is translated and logged, and the run still counts
                // as successful.
                string PulsWarningText = string.Empty;
                PulsCommando.GetWarningStringS3(pulsInpPart_S3Element.WarningCode, out PulsWarningText);
                this.messageLog.AddWarning("WNG", "S3Calc, WarningCode = " + pulsInpPart_S3Element.WarningCode + ", " + PulsWarningText, null);
            }


            // Secondary flange and web slenderness are checked apart from the warning code and
            // logged as warnings. The actual value is rounded to three decimals away from zero, so
            // 12.3456 becomes 12.346.
            if (pulsInpPart_S3Element.SecFlangeSlendernessReqOK == 0)
            {
                string strLog = "The slenderness of the secondary free stiffener flange (ff/tf = "
                            + Math.Round(pulsInpPart_S3Element.SecFlangeSlendernessActual, 3, MidpointRounding.AwayFromZero).ToString()
                            + ") exceeds the PULS code limit (ff/tf = "
                            + pulsInpPart_S3Element.SecFlangeSlendernessReq.ToString()
                            + ").";
                this.messageLog.AddWarning("WNG", "S3Calc, " + strLog, null);
            }
            if (pulsInpPart_S3Element.SecWebSlendernessReqOK == 0)
            {
                string strLog = "The slenderness of the secondary stiffener web (h/tw = "
                            + Math.Round(pulsInpPart_S3Element.SecWebSlendernessActual, 3, MidpointRounding.AwayFromZero).ToString()
                            + ") exceeds the PULS code limit (h/tw <= "
                            + pulsInpPart_S3Element.SecWebSlendernessReq.ToString()
                            + ").";
                this.messageLog.AddWarning("WNG", "S3Calc, " + strLog, null);
            }




            // Reaching here means the results are stored and no error was reported; warnings never
            // change the return value.
            return true;
        }

        #endregion S3 Methods and helpers

        /// <summary>
        /// Adds two matrices element by element into a new matrix, so [[1,2]] + [[3,4]] gives
        /// [[4,6]]. Returns null when the row or column counts differ, so callers must allow a null
        /// result; neither input is modified.
        /// </summary>
        private double[,] AddMatrices(double[,] matrix1, double[,] matrix2)
        {
            int rows = matrix1.GetLength(0);
            int columns = matrix1.GetLength(1);
            if (rows != matrix2.GetLength(0) || columns != matrix2.GetLength(1))
                return null;

            double[,] newMatrix = new double[rows, columns];

            for (int i = 0; i < rows; ++i)
            {
                for (int j = 0; j < columns; ++j)
                {
                    newMatrix[i, j] = matrix1[i, j] + matrix2[i, j];
                }
            }

            return newMatrix;
        }


        /// <summary>
        /// Marked XmlIgnore, so the parameter list is left out of the model's XML serialization.
        /// </summary>
        [XmlIgnore]
        public ParameterInfoList gParameterInfoList
        {
            get; set;
        }

        /// <summary>
        /// Renames the Description of every log entry whose Text equals iType and whose Description
        /// equals iOldName. Entries of other types with the same description are left alone, and
        /// all matching entries change, not just the first.
        /// </summary>
        private void MessageLogReplaceName(string iType, string iOldName, string iNewName)
        {
            foreach (var lMessage in messageLog)
            {
                if (lMessage.Text.Equals(iType))
                    if (lMessage.Description == iOldName)
                        lMessage.Description = iNewName;
            }
        }

        /// <summary>
        /// Divides arrayToScale by scalingArray element by element, giving 0 wherever the divisor
        /// is exactly 0.0 instead of an infinity or NaN. Returns null when either dimension is
        /// empty or the shapes differ. Example: [[300, 5]] over [[150, 0]] gives [[2, 0]].
        /// </summary>
        private double[,] ScaledArray(double[,] arrayToScale, double[,] scalingArray)
        {
            int rows = arrayToScale.GetLength(0);
            int columns = arrayToScale.GetLength(1);

            // check both arrayToScale and scalingarray have same size
            if (rows == 0 || columns == 0
                || rows != scalingArray.GetLength(0)
                || columns != scalingArray.GetLength(1))
                return null;

            double[,] newMatrix = new double[rows, columns];

            for (int i = 0; i < rows; ++i)
            {
                for (int j = 0; j < columns; ++j)
                {
                    if (scalingArray[i, j] != 0.0)
                    {
                        newMatrix[i, j] = arrayToScale[i, j] / scalingArray[i, j];
                    }
                    else
                    {
                        newMatrix[i, j] = 0.0;
                    }
                }
            }

            return newMatrix;
        }


        /// <summary>
        /// Repeats a stress field once per bay, numberOfStiffeners + 1 times side by side, with
        /// neighbouring copies sharing one boundary column.
        /// </summary>
        private double[,] EnLargeStressMatrix(double[,] matrix, int numberOfStiffeners)
        {
            // Matrix size with stiffeners
            int rows = matrix.GetLength(0);
            int columns = matrix.GetLength(1);
            // The width is (columns - 1) * (numberOfStiffeners + 1) + 1. Example: 5 columns and 2
            // stiffeners give 4 * 3 + 1 = 13 columns, with copies starting at columns 0, 4 and 8.
            double[,] newMatrix = new double[rows, ((columns - 1) * (numberOfStiffeners + 1)) + 1];
            int loopcount;
            for (loopcount = 0; loopcount <= numberOfStiffeners; loopcount++)
            {
                for (int i = 0; i < rows; ++i)
                {
                    for (int j = 0; j < columns; ++j)
                    {
                        // Each copy writes its first column over the previous copy's last column,
                        // so every shared boundary column ends up holding input column 0 except
                        // the rightmost one.
                        newMatrix[i, j + (loopcount * (columns - 1))] = matrix[i, j];
                    }
                }
            }

            // The rightmost column, at index (numberOfStiffeners + 1) * (columns - 1), holds the
            // input's last column; in the 13-column example that is column 12.
            for (int i = 0; i < rows; ++i)
            {
                newMatrix[i, ((numberOfStiffeners + 1) * (columns - 1))] = matrix[i, columns - 1];
            }
            return newMatrix;
        }

        /// <summary>
        /// Multiplies every element by factor into a new matrix of the same shape. A factor of 0
        /// gives an all-zero matrix, and the input is not changed.
        /// </summary>
        private double[,] ScaleMatrix(double[,] matrix, double factor)
        {
            int rows = matrix.GetLength(0);
            int columns = matrix.GetLength(1);
            double[,] newMatrix = new double[rows, columns];

            for (int i = 0; i < rows; ++i)
            {
                for (int j = 0; j < columns; ++j)
                {
                    newMatrix[i, j] = matrix[i, j] * (factor);
                }
            }

            return newMatrix;
        }


        // Split Rule link in order to get
        // - rule book code
        // - chapter number
        // - section number
        // - appendix number
        // - subsection code
        private static void SplitRuleLink(string iLink, out string oRuleBook, out int oChapter, out int oSection, out int oAppendix, out string oSubSection)
        {
            // The link is expected to be space-separated: book, "Ch.n", "Sec.n" or "App.X", then
            // "[sub]". Example: "Pt.3 Ch.8 Sec.5 [2.1]" gives MELVENIX-RU-SHIP-Pt3, 8, 5, appendix -1,
            // "2_1".
            string[] lLinkParts = iLink.Split(' ');
            // Each output starts at its not-found value, -1 or an empty string, so an unknown rule
            // book or a malformed token never leaves partial data in the outputs.
            int lChapterNoOut = -1;
            int lSectionNoOut = -1;
            string lSubSectionOut = "";
            oRuleBook = "";
            oChapter = -1;
            oSection = -1;
            oAppendix = -1;
            oSubSection = "";
            // Tokens are split on single spaces, so a doubled space creates an empty token and
            // moves the later parts out of their expected positions.
            if (lLinkParts.Length > 0)
            {
                // The first token must match one of five exact prefixes. Anything else leaves
                // oRuleBook empty, which skips all further parsing.
                if (lLinkParts[0] == "Pt.3")
                {
                    oRuleBook = "MELVENIX-RU-SHIP-Pt3";
                }
                else if (lLinkParts[0] == "Pt.5")
                {
                    oRuleBook = "MELVENIX-RU-SHIP-Pt5";
                }
                else if (lLinkParts[0] == "Pt.6")
                {
                    oRuleBook = "MELVENIX-RU-SHIP-Pt6";
                }
                else if (lLinkParts[0] == "RUNAVAL_Pt.3")
                {
                    oRuleBook = "MELVENIX-RU-NAVAL-Pt3";
                }
                else if (lLinkParts[0] == "RUYACHT_Pt.3")
                {
                    oRuleBook = "MELVENIX-RU-YACHT-Pt3";
                }
            }
            if (oRuleBook.Length > 0)
            {
                // Get chapter
                if (lLinkParts.Length > 1 && 0 == lLinkParts[1].IndexOf("Ch."))
                {
                    // A chapter token must start with Ch. and split into exactly two parts on
                    // dots. A non-numeric number such as Ch.x leaves the chapter at -1.
                    string[] lChapter = lLinkParts[1].Split('.');
                    if (2 == lChapter.Length)
                    {
                        if (!Int32.TryParse(lChapter[1], out lChapterNoOut))
                        {
                            lChapterNoOut = -1;
                        }
                    }
                }
                // Get section
                if (lLinkParts.Length > 2 && 0 == lLinkParts[2].IndexOf("Sec."))
                {
                    string[] lSection = lLinkParts[2].Split('.');
                    if (2 == lSection.Length)
                    {
                        if (!Int32.TryParse(lSection[1], out lSectionNoOut))
                        {
                            lSectionNoOut = -1;
                        }
                    }
                }
                // Get appendix
                if (lLinkParts.Length > 2 && 0 == lLinkParts[2].IndexOf("App."))
                {
                    // The appendix uses the same third token as the section: App.A gives 1, App.B
                    // gives 2, and any other letter gives -1. The section stays -1 for such links.
                    string[] lSection = lLinkParts[2].Split('.');
                    if (2 == lSection.Length)
                    {
                        if (lSection[1] == "A")
                        {
                            oAppendix = 1;
                        }
                        else if (lSection[1] == "B")
                        {
                            oAppendix = 2;
                        }
                        else
                        {
                            oAppendix = -1;
                        }
                    }
                }
                // Get sub-section
                if (lLinkParts.Length > 3 && 0 == lLinkParts[3].IndexOf("["))
                {
                    // The sub-section is the text between the first [ and the first ] of the
                    // fourth token, with dots turned into underscores, so [2.1.3] becomes 2_1_3.
                    int lIndexBegin = lLinkParts[3].IndexOf("[");
                    int lIndexEnd = lLinkParts[3].IndexOf("]");
                    lSubSectionOut = lLinkParts[3].Substring(lIndexBegin + 1, lIndexEnd - lIndexBegin - 1);
                    if (lSubSectionOut.Length > 0)
                    {
                        lSubSectionOut = lSubSectionOut.Replace(".", "_");
                    }
                }
            }
            oChapter = lChapterNoOut;
            oSection = lSectionNoOut;
            oSubSection = lSubSectionOut;
        }

        private static string GetRuleLinkText(string iLink)
        {
            string lRuleBook;
            string lSubSection = "";
            string lNumber = "";
            int lChapterNo = -1;
            int lSectionNo = -1;
            int lAppendixNo = -1;
            SplitRuleLink(iLink, out lRuleBook, out lChapterNo, out lSectionNo, out lAppendixNo, out lSubSection);
            // Chapter numbers get a C prefix and are zero-padded to two digits, so 8 gives C08 and
            // 12 gives C12. A chapter of -1 from an unparsed link leaves the number empty.
            if (lChapterNo > 0)
            {
                if (lChapterNo < 10)
                {
                    lNumber = $"C0{lChapterNo:0}";
                }
                else
                {
                    lNumber = $"C{lChapterNo:0}";
                }
            }
            if (lSectionNo > 0)
            {
                if (lSectionNo < 10 && lSubSection != "")
                {
                    _ = $"{lNumber}S0{lSectionNo:0}_{lSubSection}";
                }
                else if (lSectionNo < 10)
                {
                    _ = $"{lNumber}S0{lSectionNo:0}";
                }
                else if (lSubSection != "")
                {
                    _ = $"{lNumber}{lNumber}S{lSectionNo:00}_{lSubSection}";
                }
                else
                {
                    _ = $"{lNumber}{lNumber}S{lSectionNo:00}";
                }
            }
            else if (lAppendixNo > 0)
            {
                if (lSectionNo < 10)
                {
                    _ = $"{lNumber}A0{lAppendixNo:0}_{lSubSection}";
                }
                else
                {
                    _ = $"{lNumber}A{lSectionNo:00}_{lSubSection}";
                }
            }
            return "";
        }

        /// <summary>
        /// The getter creates an empty collection on first use, or after null was assigned, so
        /// readers never get null from it.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<RulesMissingEntry> RulesGeneralShipDataList
        {
            get
            {
                if (null == _rulesGeneralShipDataList) _rulesGeneralShipDataList = new ObservableCollection<RulesMissingEntry>();
                return _rulesGeneralShipDataList;
            }

            set { _rulesGeneralShipDataList = value; }
        }

        [XmlIgnore]
        public ObservableCollection<RulesEntry> RulesEntryList
        {
            // Unlike RulesGeneralShipDataList, this collection is not created lazily. RefreshPre
            // creates it when it is null, before anything clears it.
            get { return _rulesEntryList; }
            set { _rulesEntryList = value; }
        }

        /// <summary>
        /// Builds a header line followed by each entry's ToString on its own line, so two entries
        /// give three lines, each ending in a newline.
        /// </summary>
        public string RulesListToString()
        {
            string lString = "Used rule sections\n";
            foreach (RulesEntry lItem in RulesEntryList)
            {
                lString += lItem.ToString();
                lString += "\n";
            }
            return lString;
        }

        /// <summary>
        /// Returns an empty string for a null or empty list. Otherwise each line holds the entry
        /// text, a padded colon, and the caption of the data element named by that text, which is
        /// empty when the caption is null.
        /// </summary>
        public string RulesErrListToString()
        {
            if (RulesErrList == null || RulesErrList.Count == 0)
            {
                return string.Empty;
            }
            string lString;
            PULSDataElement lPULSDataElement = new PULSDataElement(this, "ConePullCoeff0");
            lString = "ERROR:\n";
            foreach (RulesErrEntry lItem in RulesErrList)
            {
                lString += lItem.Text;
                lString += "     : ";
                lPULSDataElement = new PULSDataElement(this, lItem.Text);
                lString += lPULSDataElement.Caption?.ToString();
                lString += "\n";
            }

            return lString;
        }

        /// <summary>
        /// Uses the same empty-list rule as the error text, but under a WARNING: header, and each
        /// line holds only the entry text.
        /// </summary>
        public string RulesWngListToString()
        {
            if (RulesWngList == null || RulesWngList.Count == 0)
            {
                return string.Empty;
            }

            string lString = "WARNING:\n";

            foreach (RulesWngEntry lItem in RulesWngList)
            {
                lString += lItem.Text;
                lString += "\n";
            }
            return lString;
        }


        #region Reset

        /// <summary>
        /// After the base reset, clears the message log and the rule entry and rule error lists.
        /// RulesEntryList must not be null here, which RefreshPre ensures before calling this.
        /// </summary>
        protected override void ResetLists()
        {
            base.ResetLists();

            messageLog.Clear();
            RulesEntryList.Clear();
            RulesErrorList.Clear();
        }
        #endregion Reset

        #region Refresh
        /// <summary>
        /// The order matters: the base pre-refresh runs first, then the entry list is created if
        /// missing so ResetLists can clear it, and only after clearing is the global property list
        /// rebuilt.
        /// </summary>
        protected override void RefreshPre(bool iRefreshAll)
        {
            base.RefreshPre(iRefreshAll);

            if (RulesEntryList == null)
            {
                RulesEntryList = new ObservableCollection<RulesEntry>();
            }


            ResetLists();
            // clear so that we don't duplicat info
            RefreshGlobalPropertyList();
        }

        /// <summary>
        /// The log is passed to RuleSplitMessages before it is cleared, so that call sees this
        /// pass's entries before they are removed. RulesErrList and RulesWngList are read only
        /// after that call.
        /// </summary>
        protected override void RefreshPost()
        {
            base.RefreshPost();

            RuleSplitMessages(messageLog);
            messageLog.Clear();
            string lLogErrorMsg = string.Empty;

            if (RulesErrList != null && RulesErrList.Count > 0)
            {
                lLogErrorMsg = RulesErrListToString();
                lLogErrorMsg += "\n";
            }

            // RuleMessages is the error block, a blank separator line, then the warning block;
            // either block is empty when its list is. With warnings only, it holds just the
            // WARNING: text.
            RuleMessages = lLogErrorMsg + RulesWngListToString();

            // Change notifications for all four lists let bound views reload them after the
            // refresh.
            RaisePropertyChanged(() => RulesEntryList);
            RaisePropertyChanged(() => RulesGeneralShipDataList);
            RaisePropertyChanged(() => RulesMissingEntryList);
            RaisePropertyChanged(() => RulesErrorList);
        }
        #endregion Refresh
    }
}
