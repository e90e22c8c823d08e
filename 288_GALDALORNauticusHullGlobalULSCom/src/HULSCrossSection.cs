/*
 * Computes the global ultimate limit state of a hull girder cross section at one longitudinal
 * position. The constructor reads breadth, depth and Young's modulus from the ship, registers this
 * object on the cross section and creates a HULSPanel for each panel. FinalHULSCalculations fills
 * sagging and hogging effective sections from every capacity model's stiffeners and plating, with
 * cutouts taken off. It then finds the deck height, the area-weighted mean yield of bottom, deck
 * and inner bottom, the ultimate moments as section modulus times mean yield, and the usage
 * factors of the factored loads. Private helpers clamp PULS efficiencies, match result IDs and
 * report slenderness breaches into a RuleErrorList. Static helpers integrate hydrostatic pressure
 * over horizontal strips of the hull for an axial sea force.
 */
using System;
using System.Diagnostics;
using System.Linq;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using GALDALOR.ShipRules.MELVENIX;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using Weldetec.TaskExecution;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent
{
    public partial class HULSCrossSection : MAnalysisObject
    {
        #region Member Variables

        /// <summary>
        /// Longitudinal position of the section; SetCN301Properties writes it to each class note
        /// 301 model as FrameNo.
        /// </summary>
        private double _xPosition;
        /// <summary>
        /// Breadth, depth and Young's modulus copied from the ship in the constructor;
        /// FinalHULSCalculations and getDeckHeightHULS read them, so they need the constructor to
        /// have run first.
        /// </summary>
        private INSHIPGEN _inshipgen;
        private MCrossSection _mCrossSection;
        /// <summary>
        /// Poisson's ratio written as ny into every class note 301 capacity model.
        /// </summary>
        private const double _poissonsRatio = 0.3;
        
        #endregion

        #region Properties

        public double XPosition
        {
            get { return _xPosition; }
            set { _xPosition = value; }
        }

        public MCrossSection MCrossSection
        {
            get { return _mCrossSection; }
            set { _mCrossSection = value; }
        }

        public INSHIPGEN Inshipgen
        {
            get { return _inshipgen; }
            set { _inshipgen = value; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// The constructor ties this object to the given cross section, and each panel of that
        /// section to a new HULSPanel that receives this object as its owner.
        /// </summary>
        public HULSCrossSection(double xPosition, CsisShip ship, MCrossSection crossSection)
        {
            _xPosition = xPosition;
            // Runs first so that _inshipgen is set before any later calculation reads B, D or E.
            SetInShipGenProperties(ship);
            // The object registers itself on the cross section and is tagged GlobalULS on the next
            // line.
            crossSection.AnalysisObjects.Add(this);
            AnalysisObjectType = MEnumAnalysisObjectType.GlobalULS;
            _mCrossSection = crossSection;

            MContainerIterator<MPanel> panelIter;
            panelIter = _mCrossSection.Panels.InitIterator();
            // The panel count is read once, and the iterator is advanced by hand in a 1-based
            // loop; each pass visits exactly one panel.
            int i = _mCrossSection.Panels.GetItemsInContainer();
            for (int j = 1; j <= i; j++)
            {
                // The HULSPanel is not kept in a local variable; CalculateEffectiveArea later gets
                // it back from the MPanel through GetAnalysisObject(GlobalULS), so that lookup
                // must find it.
                HULSPanel hulsPanel = new HULSPanel(panelIter.Current(), this);
                panelIter++;
            }
        }
        #endregion

        #region private methods

        #region calculate results


        /// <summary>
        /// Perforemes a couple of checks to the calculated efficiency. 
        /// * Sets efficiency to 1.0 if it is above 1.0
        /// * Sets shear efficiency to 1/sqrt(3) times mean yield if it is above this value
        /// * If the calculated result is 0, a message will be sent to the UI. This means that the calculation has failed.
        /// </summary>
        private void EvaluateResults(MCapacityModel capacityModel, bool isAxialLoading, ref double result, RuleErrorList errorList)
        {
            // An empty string means nothing to report; any text set below produces exactly one
            // Error message at the end.
            string errorOrWarning = "";
            if (isAxialLoading)
            {
                // Axial efficiencies are always clamped to 1.0, but a message is raised only above
                // the element-type limit. For a BOTTOM element (limit 1.1), 1.05 is clamped
                // silently and 1.15 is clamped and reported.
                if (result > (double)1.0)
                {
                    double errorLimit = getErrorMessageLimitForEfficiency(capacityModel);
                    if (result > errorLimit)
                    {
                        errorOrWarning = "The efficiency parameter is " + result.ToString() + ", but it should not be more than 1.0. It is set to 1.0 in the calculations. Please report the error to software support.";
                    }
                    result = 1; //all efficiencies above 1.0 is set to 1.0 to goback to old functionality and behavour.
                }
            }
            else
            {
                // For shear the cap is the mean plate yield divided by sqrt(3), with stiffeners
                // left out of the average (false). Example: a mean yield of 315 gives a cap of
                // 181.9, and a message only above 1.1 × 181.9 = 200.1.
                double mYield = 0;
                CalculateAverageYieldInPlateAndStiffeners(capacityModel, false, out mYield);
                if (result > mYield / Math.Sqrt(3))
                {
                    if(result > 1.1 * mYield / Math.Sqrt(3) )
                    {
                        errorOrWarning = "The shear capacity is " + result.ToString() + ", but it should not be more than shear yield. It is set to shear yield in the calculations. Please report the error to software support.";
                    }
                    result = mYield / Math.Sqrt(3);
                }
            }
            // This test runs after clamping, so a result near zero gets the failure text even if a
            // clamping text was set before; it replaces that earlier text.
            if (result < MConst.TOLERANCE)
            {
                errorOrWarning = "The calculated result for the capacity model is 0. This probably mean that the calculation failed.";
            }
            if (errorOrWarning != "")
            {
                // The message gets the panel and the capacity model's start and end points added
                // so the user can locate it; clamping notices are also filed as Error.
                errorOrWarning = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, errorOrWarning);
                errorList.Add(new Message(errorOrWarning,  "" , MessageType.Error, null));
            }
        }

        /// <summary>
        /// Turns a raw PULS result into the value used downstream. For axial loading the PULS value
        /// is inverted (0.8 gives 1.25, which is then clamped to 1.0). For shear it is used
        /// directly, capped at mean plate yield / sqrt(3). It returns 0.0 when PULS failed.
        /// </summary>
        private double setPulsResult(MCapacityModel capacityModel, bool isAxialLoading, double pulsResult, int errorCode, int warningCode, RuleErrorList errorList)
        {
            double efficiency = 0.0;
            string errorOrWarning = "";
            // A result counts only if it is positive and the error code is 0; otherwise the
            // efficiency is 0.0 and an Error message holds the error code number or a zero-result
            // note.
            if (pulsResult > MConst.TOLERANCE && errorCode == 0)
            {
                if (isAxialLoading)
                {
                    efficiency = 1 / pulsResult;
                    if (efficiency > (double)1.0)
                    {
                        double errorLimit = getErrorMessageLimitForEfficiency(capacityModel);
                        if (efficiency > errorLimit)
                        {
                            errorOrWarning = "The efficiency parameter is " + efficiency.ToString() + ", but it should not be more than 1.0. It is set to 1.0 in the calculations. Please report the error to software support.";
                        }
                        efficiency = 1;  //all efficiencies above 1.0 is set to 1.0 to goback to old functionality and behavour.
                    }
                    
                }
                else
                {
                    efficiency = pulsResult;
                    double mYield = 0;
                    CalculateAverageYieldInPlateAndStiffeners(capacityModel, false, out mYield);
                    if (pulsResult > mYield / Math.Sqrt(3))
                    {
                        if (pulsResult > 1.1 * mYield / Math.Sqrt(3))
                        {
                            errorOrWarning = "The shear capacity is " + efficiency.ToString() + ", but it should not be more than shear yield. It is set to shear yield in the calculations. Please report the error to software support.";
                        }
                        efficiency = mYield / Math.Sqrt(3);
                    }
                }
            }
            else
            {
                efficiency = 0.0;
                if (errorCode > 0)
                {
                    // A positive error code is reported as its bare number; it is not mapped to a
                    // description here.
                    errorOrWarning = errorCode.ToString();
                }
                else
                {
                    errorOrWarning = "The result returned from PULS was 0. This probably mean that the PULS calculation failed. ";
                }
                
            }
            if (errorOrWarning != "")
            {
                errorOrWarning = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, errorOrWarning);
                errorList.Add(new Message(errorOrWarning, "", MessageType.Error, null));
            }
            // The warning code is checked on its own, so a valid efficiency can still come with a
            // Warning message.
            if (warningCode != 0)
            {
                string warningstring = "";
                warningstring = "ULS Warning code " + warningCode.ToString();
                warningstring = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, warningstring);
                errorList.Add(new Message(warningstring, "", MessageType.Warning, null));
            }
            
            return efficiency;
        }

        /// <summary>
        /// Returns the limit, depending upon the element type, above which an efficiency that is set to 1.0 
        /// gives a message to the UI.
        /// </summary>
        /// <returns></returns>
        private double getErrorMessageLimitForEfficiency(MCapacityModel capacityModel)
        {
            // The tolerance above 1.0 before a clamped efficiency is reported: 1.2 for the three
            // element types treated as transversely stiffened, 1.1 for the bottom, deck and listed
            // stiffener types, and 1.0 for all others, so any excess there is reported.
            switch (capacityModel.ElementType)
            {
                case MEnumElementType.BOTTOM:
                case MEnumElementType.BOTT_STIFF:
                    return 1.1;
                case MEnumElementType.SIDE_STRAKE:
                case MEnumElementType.INNER_SIDE:
                case MEnumElementType.INNER_BOT:
                    return 1.2;
                case MEnumElementType.SIDE_STIFF_WEBFB_MEDIUM:
                case MEnumElementType.DECK_STIFF_WEBFB_MEDIUM:
                    return 1.1;
                case MEnumElementType.DECK:
                    return 1.1;
                case MEnumElementType.SIDE_STIFF_BRACKET:
                case MEnumElementType.DECK_STIFF_BRACKET:
                    return 1.1;
                default:
                    return 1.0;
            }
        }
        #endregion

        /// <summary>
        /// Checks if the model printed to csv file corresponds the model computed in the PULS post processing
        /// If not, adds a message to be sent to the UI
        /// </summary>
        private bool CheckIfCapModelsCorresponds(MCapacityModel capacityModel, string capModelID, int ID_HDF5, int PanelID_HDF5, RuleErrorList errorList)
        {
            // Both the capacity model ID and its panel ID must equal the values read from the
            // results file; on a mismatch an Error is added and false tells the caller not to use
            // these results. capModelID only appears in the message text.
            if (capacityModel.ID != ID_HDF5 || capacityModel.PanelID != PanelID_HDF5)
            {
                string errorOrWarning = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, "Mismatch post-processing " + capModelID + " results from the results-file. Please contact software support.");
                errorList.Add(new Message(errorOrWarning, "", MessageType.Error, null));
                return false;
            }
            return true;
        }

        #region CheckPULSSlenderness

        /// <summary>
        /// Checks if slenderness requirements for stiffened plate are not exceeded. If yes, adds wornings in the errorList
        /// </summary>
        private void CheckSlendernessReqEtcSP(IPulsStiffenedPlate currentSPElement, MCapacityModel capacityModel, RuleErrorList errorList)
        {
            // Each PULS flag equal to 1 means the requirement is met, and any other value gives a
            // Warning. The actual value is rounded to one decimal for the text, while the
            // requirement is printed as stored.
            if (currentSPElement.PlateSlendernessReqOK != 1)
            {
                double actualValue = Math.Round(currentSPElement.PlateSlendernessActual, 1);
                string errorMessage = "The PULS plate slenderness requirement is exceeded. The requirement is " + currentSPElement.PlateSlendernessReq.ToString() 
                    + ", and the actual plate slenderness is " + actualValue.ToString() + ".";
                errorMessage = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, errorMessage);
                errorList.Add(new Message(errorMessage, "", MessageType.Warning, null));
            }
            if (currentSPElement.PlateAspectRatioReqOK != 1)
            {
                double actualValue = Math.Round(currentSPElement.PlateAspectRatioActual, 1);
                string errorMessage = "The PULS plate aspect ratio requirement is exceeded. The requirement is " + currentSPElement.PlateAspectRatioReq.ToString() 
                    + ", and the actual plate aspect ratio is " + actualValue.ToString() + ".";
                errorMessage = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, errorMessage);
                errorList.Add(new Message(errorMessage, "", MessageType.Warning, null));
            }
            // The web check, and the two flange checks below, are skipped for the element types
            // that IsTransverselyStiffened reports.
            if (currentSPElement.WebSlendernessReqOK != 1 && !IsTransverselyStiffened(capacityModel))
            {
                double actualValue = Math.Round(currentSPElement.WebSlendernessActual, 1);
                string errorMessage = "The PULS web slenderness requirement is exceeded. The requirement is " + currentSPElement.WebSlendernessReq.ToString() 
                    + ", and the actual web slenderness is " + actualValue.ToString() + ".";
                errorMessage = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, errorMessage);
                errorList.Add(new Message(errorMessage, "", MessageType.Warning, null));
            }
            // Stiffener type 2 is also exempt from the flange slenderness and web-flange ratio
            // checks.
            if (currentSPElement.FlangeSlendernessReqOK != 1 && currentSPElement.StiffenerType != 2 && !IsTransverselyStiffened(capacityModel)) // N.B. skip for stiffener type 2
            {
                double actualValue = Math.Round(currentSPElement.FlangeSlendernessActual, 1);
                string errorMessage = "The PULS free flange slenderness requirement is exceeded. The requirement is " + currentSPElement.FlangeSlendernessReq.ToString() 
                    + ", and the actual free flange slenderness is " + actualValue.ToString() + ".";
                errorMessage = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, errorMessage);
                errorList.Add(new Message(errorMessage, "", MessageType.Warning, null));
            }
            if (currentSPElement.WebFlangeRatioReqOK != 1 && currentSPElement.StiffenerType != 2 && !IsTransverselyStiffened(capacityModel)) // N.B. skip for stiffener type 2
            {
                double actualValue = Math.Round(currentSPElement.WebFlangeRatioActual, 1);
                string errorMessage = "The PULS web flange ratio requirement is exceeded. The requirement is " + currentSPElement.WebFlangeRatioReq.ToString() 
                    + ", and the actual web flange ratio is " + actualValue.ToString() + ".";
                errorMessage = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, errorMessage);
                errorList.Add(new Message(errorMessage, "", MessageType.Warning, null));
            }
            // The three secondary stiffener checks apply only when PULS reports at least one
            // secondary stiffener; the flange check also skips secondary stiffener type 2.
            if (currentSPElement.SecStiffAspectRatioReqOK != 1 && currentSPElement.NoSecondaryStiffeners > 0)
            {
                double actualValue = Math.Round(currentSPElement.SecStiffAspectRatioActual, 1);
                string errorMessage = "The PULS aspect ratio requirement for the area limited by the primary and secondary stiffeners is exceeded. The requirement is " + currentSPElement.SecStiffAspectRatioReq.ToString() 
                    + ", and the actual aspect ratio is " + actualValue.ToString() + ".";
                errorMessage = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, errorMessage);
                errorList.Add(new Message(errorMessage, "", MessageType.Warning, null));
            }
            if (currentSPElement.SecWebSlendernessReqOK != 1 && currentSPElement.NoSecondaryStiffeners > 0)
            {
                double actualValue = Math.Round(currentSPElement.SecWebSlendernessActual, 1);
                string errorMessage = "The PULS web slenderness requirement for the secondary stiffener is exceeded. The requirement is " + currentSPElement.SecWebSlendernessReq.ToString() 
                    + ", and the actual web slenderness for the secondary stiffener is " + actualValue.ToString() + ".";
                errorMessage = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, errorMessage);
                errorList.Add(new Message(errorMessage, "", MessageType.Warning, null));
            }
            if (currentSPElement.SecFlangeSlendernessReqOK != 1 && currentSPElement.NoSecondaryStiffeners > 0 && currentSPElement.SecondaryStiffenerType != 2)
            {// N.B. skip for stiffener type 2
                double actualValue = Math.Round(currentSPElement.SecFlangeSlendernessActual, 1);
                string errorMessage = "The PULS free flange slenderness requirement for the secondary stiffener is exceeded. The requirement is " + currentSPElement.SecFlangeSlendernessReq.ToString() 
                    + ", and the actual free flange slenderness for the secondary stiffener is " + actualValue.ToString() + ".";
                errorMessage = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, errorMessage);
                errorList.Add(new Message(errorMessage, "", MessageType.Warning, null));
            }
        }

        /// <summary>
        /// Returns true if the plate is transversely stiffened i.e. butt stiffened SP.
        /// </summary>

        private bool IsTransverselyStiffened(MCapacityModel capacityModel)
        {
            // True only for SIDE_STRAKE, INNER_SIDE and INNER_BOT. These three types also get the
            // 1.2 efficiency limit.
            if (capacityModel.ElementType == MEnumElementType.SIDE_STRAKE ||
                        capacityModel.ElementType == MEnumElementType.INNER_SIDE ||
                        capacityModel.ElementType == MEnumElementType.INNER_BOT)
                return true;
            return false;
        }

        /// <summary>
        /// Checks if slenderness requirements for unstiffened plate are not exceeded. If yes, adds wornings in the errorList
        /// </summary>
        private void CheckSlendernessReqEtcUP(IPulsUnstiffenedPlate currentUPElement, MCapacityModel capacityModel, RuleErrorList errorList)
        {
            //report warnings if slenderness requirements are exceeded, for UP
            if (currentUPElement.SlendernessReqOK != 1)
            {
                // The unstiffened plate has only two checks, slenderness and aspect ratio,
                // reported the same way as for stiffened plates.
                double actualValue = Math.Round(currentUPElement.SlendernessActual, 1);
                string errorMessage = "The PULS plate slenderness requirement is exceeded. The requirement is " + currentUPElement.SlendernessReq.ToString() 
                    + ", and the actual plate slenderness is " + actualValue.ToString() + ".";
                errorMessage = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, errorMessage);
                errorList.Add(new Message(errorMessage, "", MessageType.Warning, null));
            }
            if (currentUPElement.AspectRatioReqOK != 1)
            {
                double actualValue = Math.Round(currentUPElement.AspectRatioActual, 1);
                string errorMessage = "The PULS aspect ratio requirement is exceeded. The requirement is " + currentUPElement.AspectRatioReq.ToString() 
                    + ", and the actual aspect ratio is " + actualValue.ToString() + ".";
                errorMessage = MCapacityModelGenerator.MakeErrorWarningString(capacityModel.Panel, capacityModel.StartPoint, capacityModel.EndPoint, errorMessage);
                errorList.Add(new Message(errorMessage, "", MessageType.Warning, null));
            }
        }

        #endregion

        /// <summary>
        /// Performs final calculations for given crossection:
        ///     1. Calculates effective moment of inertia for given x position
        ///     2. Calculates "mean" strength of hull girder bottom and deck girder
        /// </summary>
        /// <param name="InputMomentHog"></param>
        /// <param name="InputMomentSag"></param>
        /// <param name="Hulsresults"></param>
        /// <param name="InputShear"></param>
        /// <returns></returns>
        public bool FinalHULSCalculations(HULSInput InputMomentHog, HULSInput InputMomentSag, HULSInput InputShear, out HULSresults HULSresults, RuleErrorList ErrorList)
        {
            // Two accumulators are built over the same cross section: one gets sagging effective
            // contributions, the other hogging ones.
            HgCrossSectionalSelectedData EffSagBuilt = new HgCrossSectionalSelectedData(_mCrossSection);
            HgCrossSectionalSelectedData EffHogBuilt = new HgCrossSectionalSelectedData(_mCrossSection);
            HULSresults = new HULSresults();
            // The effective contributions must all be added before CompleteCalculation turns the
            // sums into area, centroid, moment of inertia and section moduli using depth D and
            // breadth B.
            CalculateSecantStiffness(EffSagBuilt, EffHogBuilt, HULSresults,ErrorList);
            EffSagBuilt.CompleteCalculation(_inshipgen.D, _inshipgen.B);
            EffHogBuilt.CompleteCalculation(_inshipgen.D, _inshipgen.B);
      
            #region calculation - moment of inertia

            // InnerBottomAt is asked at an equivalent line of 0 and fills in the inner bottom
            // height; a value at or below tolerance means no inner bottom, and the inner bottom
            // block below is then skipped.
            double InnerBottRequired = 0, EquLine = 0.0;
            MSegment Segment = null;
            _mCrossSection.InnerBottomAt(EquLine, ref InnerBottRequired, ref Segment);

            double Z_d = 0.0;
            bool hasContinuousStrengthDeck = false;
            // Returns the height used for the deck section modulus and sets whether a continuous
            // strength member above the deck governs; that flag then picks which segments count as
            // deck in the mean yield.
            Z_d = getDeckHeightHULS(out hasContinuousStrengthDeck,ErrorList);

            // Fills SigfMeanBott, SigfMeanDeck and SigfMeanInnerBott. Any region with no area
            // keeps its default value and gets a warning instead.
            MeanPulsStrengthBottomAndDeck(_mCrossSection, hasContinuousStrengthDeck, HULSresults, ErrorList);

            #region Calculate effective sectional properties

            double sigmaHreqEffSag;
            // Section modulus at the deck height Z_d; the bottom modulus comes from
            // SectionModulusAtBottom instead.
            EffSagBuilt.CalculateSectionModulusAtHeight(Z_d, out sigmaHreqEffSag);
            double sigmaHreqEffHog;
            EffHogBuilt.CalculateSectionModulusAtHeight(Z_d, out sigmaHreqEffHog);

            HULSresults.ZdEffSagPuls = sigmaHreqEffSag;
            HULSresults.ZdEffHogPuls = sigmaHreqEffHog;
            HULSresults.AreaEffSagPuls = EffSagBuilt.Area;
            HULSresults.IEffSagPuls = EffSagBuilt.MomentY;
            HULSresults.ZbEffSagPuls = EffSagBuilt.SectionModulusAtBottom;
            HULSresults.znEffSagPuls = EffSagBuilt.Centroid.Z;
            // Ultimate moment = section modulus × mean yield / 1000. For example, 25,000 × 315 /
            // 1000 = 7,875. The sagging capacity is the smaller of the deck and bottom values.
            double MUdeckSag = sigmaHreqEffSag * HULSresults.SigfMeanDeck / 1000; //deck strength in kN m
            HULSresults.MuDeckSagPuls = MUdeckSag;
            double MUbottSag = HULSresults.ZbEffSagPuls * HULSresults.SigfMeanBott / 1000; //bottom strength in kN m
            HULSresults.MuBottSagPuls = MUbottSag;
            HULSresults.MuSagPuls = Math.Min(MUbottSag, MUdeckSag);

            HULSresults.AreaEffHogPuls = EffHogBuilt.Area;
            HULSresults.IEffHogPuls = EffHogBuilt.MomentY;
            HULSresults.ZbEffHogPuls = EffHogBuilt.SectionModulusAtBottom;
            HULSresults.znEffHogPuls = EffHogBuilt.Centroid.Z;
            double MUbottHog = HULSresults.ZbEffHogPuls * HULSresults.SigfMeanBott / 1000; //bottom strength in kN m
            HULSresults.MuBottHogPuls = MUbottHog;
            double MUdeckHog = HULSresults.ZdEffHogPuls * HULSresults.SigfMeanDeck / 1000; //deck strength in kN m
            HULSresults.MuDeckHogPuls = MUdeckHog;
            // Hogging uses the same formula with the hogging section; the governing capacity is
            // again the minimum of bottom and deck.
            HULSresults.MuHogPuls = Math.Min(MUbottHog, MUdeckHog);

            // The inner bottom can only lower the capacities. A zero inner-bottom moment is
            // reported as an Error and left out of the minimum rather than driving the capacity to
            // zero.
            if (InnerBottRequired > MConst.TOLERANCE)
            {
                double sigmaInhreqEffSag;
                EffSagBuilt.CalculateSectionModulusAtHeight(InnerBottRequired, out sigmaInhreqEffSag);
                double sigmaInhreqEffHog;
                EffHogBuilt.CalculateSectionModulusAtHeight(InnerBottRequired, out sigmaInhreqEffHog);
                
                HULSresults.ZibEffSagPuls = sigmaInhreqEffSag;
                HULSresults.ZibEffHogPuls = sigmaInhreqEffHog;
                double MuInnerBottHog = HULSresults.ZibEffHogPuls * HULSresults.SigfMeanInnerBott / 1000; //innerbott strength in kN m
                HULSresults.MuInnerBottHogPuls = MuInnerBottHog;
                double MuInnerBottSag = HULSresults.ZibEffSagPuls * HULSresults.SigfMeanInnerBott / 1000; //innerbott strength in kN m
                HULSresults.MuInnerBottSagPuls = MuInnerBottSag;

                if (HULSresults.MuInnerBottHogPuls > MConst.TOLERANCE)
                {
                    HULSresults.MuHogPuls = Math.Min(HULSresults.MuHogPuls, HULSresults.MuInnerBottHogPuls);
                }
                else
                {
                    ErrorList.Add(new Message("The Mu, hogging for the inner bottom is zero.", "", MessageType.Error, null));
                }

                if (HULSresults.MuInnerBottSagPuls > MConst.TOLERANCE)
                {
                    HULSresults.MuSagPuls = Math.Min(HULSresults.MuSagPuls, HULSresults.MuInnerBottSagPuls);
                }
                else
                {
                    ErrorList.Add(new Message("The Mu, sagging for the inner bottom is zero.", "", MessageType.Error, null));
                }
            }
            #endregion

            #region hull girder usage factor

            // Design load = (γSW·LoadSW + γwave·LoadWave)·γcapacity. Example: (1.0·2000 +
            // 1.2·3000)·1.1 = 6160; against a capacity of 7875 this gives a usage factor of about
            // 0.78. With a capacity of zero or less the usage factor stays at its default.
            double loadHog = (InputMomentHog.Gamma_SW * InputMomentHog.Load_SW + InputMomentHog.Gamma_wave * InputMomentHog.Load_wave) * InputMomentHog.Gamma_capacity;
            if (HULSresults.MuHogPuls > 0) HULSresults.UsageFactor_hog = loadHog / HULSresults.MuHogPuls;

            double loadSag = (InputMomentSag.Gamma_SW * InputMomentSag.Load_SW + InputMomentSag.Gamma_wave * InputMomentSag.Load_wave) * InputMomentSag.Gamma_capacity;
            if (HULSresults.MuSagPuls > 0) HULSresults.UsageFactor_sag = loadSag / HULSresults.MuSagPuls;

            double loadShear = (InputShear.Gamma_SW * InputShear.Load_SW + InputShear.Gamma_wave * InputShear.Load_wave) * InputShear.Gamma_capacity;
            // Qu is not assigned in this method's own lines, so the shear usage factor is computed
            // only if an earlier step called from here left Qu positive.
            if (HULSresults.Qu > 0) HULSresults.UsageFactor_shear = loadShear / HULSresults.Qu;
            #endregion

            #endregion
           
            // Always returns true; every problem is reported only through ErrorList.
            return true;
        }


        #region CaculateSecantStiffness
        /// <summary>
        /// Calculate secant stiffness for all plates and stiffeners, considering axial stresses sigma_xx retrieved from PULS
        /// </summary>
        void CalculateSecantStiffness(HgCrossSectionalSelectedData HulsEffSagBuilt, HgCrossSectionalSelectedData HulsEffHogBuilt, HULSresults HULSresults, RuleErrorList ErrorList)
        {
            //iterating over the panels in the HULS section
            foreach (MPanel panel in _mCrossSection.Panels)
            {
                //iterating over capacity models
                MContainerIterator<MCapacityModel> capModelIter = panel.CapacityModels.InitIterator();
                // Capacity models are walked with a 1-based count and a manual iterator; each one
                // adds its stiffeners first and then its plating, to both accumulators.
                int i = panel.CapacityModels.GetItemsInContainer();
                for (int j = 1; j <= i; j++)
                {
                    MCapacityModel capModel = capModelIter.Current();

                     //iterating over stiffeners
                    foreach(MStiffener stiff in capModel.Stiffeners)
                        ((HULSStiffener)stiff.GetAnalysisObject(MEnumAnalysisObjectType.GlobalULS)).AddToEffectiveSection(HulsEffSagBuilt, HulsEffHogBuilt, capModel, HULSresults);
                    
                    CalculateEffectiveArea(HulsEffSagBuilt, HulsEffHogBuilt, capModel, HULSresults,ErrorList);

                    capModelIter++;
                }
            }
        }

        /// <summary>
        /// Calculates effective area after calculating sigma_xx in PULS.
        /// </summary>
        void CalculateEffectiveArea(HgCrossSectionalSelectedData HulsEffSagBuilt, HgCrossSectionalSelectedData HulsEffHogBuilt, MCapacityModel capModel, HULSresults HULSresults, RuleErrorList ErrorList)
        {
            // The capacity model's panel is mapped to the HULSPanel created in the constructor.
            HULSPanel panel = (HULSPanel)capModel.Panel.GetAnalysisObject(MEnumAnalysisObjectType.GlobalULS);
            // Sign 1 adds the plate strip over the model's full curve-distance range; cutouts are
            // then taken off with sign -1.
            panel.AddVirtualPlateToEffectiveSection(1, capModel, capModel.CurveDistance, capModel.getEndCurveDistance(), HulsEffSagBuilt, HulsEffHogBuilt, HULSresults, ErrorList);
            MPanelIterator<MCutOut> cutoutiter;
            for (cutoutiter = panel.mPanel.Cutouts.InitIterator(); cutoutiter.Current() != null; cutoutiter++)
            {
                MCutOut cutOut = cutoutiter.Current(); 
                double cutOutCurveDistance = cutOut.CurveDistance;
                double cutOutEndCurveDistance = cutOut.getEndCurveDistance();
                // Cutouts that overlap the model's range by no more than 0.001 in curve distance
                // are skipped.
                if (cutOutCurveDistance > capModel.getEndCurveDistance() - 0.001 || cutOutEndCurveDistance < capModel.CurveDistance + 0.001)
                    continue;
                // The cutout is clipped to the model's range. Example: model 1000–3000 with a
                // cutout at 2500–3500 gives 2500–3000, which is subtracted.
                cutOutCurveDistance = Math.Min(Math.Max(cutOutCurveDistance, capModel.CurveDistance), capModel.getEndCurveDistance());
                cutOutEndCurveDistance = Math.Min(Math.Max(cutOutEndCurveDistance, capModel.CurveDistance), capModel.getEndCurveDistance());
                // Clipped pieces of 0.01 or less in length are not subtracted.
                if (cutOutEndCurveDistance > cutOutCurveDistance + 0.01)
                {
                    panel.AddVirtualPlateToEffectiveSection(-1, capModel, cutOutCurveDistance, cutOutEndCurveDistance, HulsEffSagBuilt, HulsEffHogBuilt, HULSresults, ErrorList);
                }
            }
        }
        #endregion

        #region Set model properties

        /// <summary>
        /// Fills frame position, IDs and material constants into a class note 301 capacity model.
        /// elem refers to the same object as cn301capmod.
        /// </summary>
        private void SetCN301Properties(int cn301elementCounter, MClassNote301CapacityModel cn301capmod, MList<IRpPlate> CN301_axial_hog, MList<IRpPlate> CN301_axial_sag, RuleErrorList ErrorList)
        {
            cn301capmod.FrameNo = _xPosition;
            MClassNote301CapacityModel elem = cn301capmod;
            cn301capmod.ID = cn301elementCounter;
            // RowID packs panel and element IDs. Panel 3, element 42 gives 3,000,042; it stays
            // unique only while element IDs stay below 1,000,000.
            cn301capmod.RowID = cn301capmod.PanelID * 1000000 + cn301capmod.ID;
            elem.E = _inshipgen.E;
            elem.ny = _poissonsRatio;
            elem.loadCase = Convert.ToByte(1);
        }
        #endregion

        #region Get axial loads
        /// <summary>
        /// Returns stress factors for the two ends in proportion to their distance from the neutral
        /// axis, with the end farther from the axis set to 1. Example: axis 5, start Z 1, end Z 3:
        /// |−4| ≥ |−2|, so factor1 = 1 and factor2 = (−2)/(−4) = 0.5. A model crossing the axis
        /// gets a negative factor.
        /// </summary>
        void GetLinearlyVaryingLoad(MCapacityModel capacityModel, double neutralAxis, out double factor1, out double factor2)
        {
            // Debug.Assert only acts in debug builds; release builds go on with models that are
            // neither in tension nor in compression.
            Debug.Assert(capacityModel.IsInTension || capacityModel.IsInCompression);

            if (Math.Abs(capacityModel.StartPoint.Z - neutralAxis) >= Math.Abs(capacityModel.EndPoint.Z - neutralAxis))
            {
                factor1 = 1;
                factor2 = (capacityModel.EndPoint.Z - neutralAxis) / (capacityModel.StartPoint.Z - neutralAxis);
            }
            else
            {
                factor1 = (capacityModel.StartPoint.Z - neutralAxis) / (capacityModel.EndPoint.Z - neutralAxis);
                factor2 = 1;
            }
            return;
        }

        /// <summary>
        /// Divides both signed distances by the larger distance, so the sign shows the side of the
        /// axis, and factor1 always belongs to the higher end. Example: axis 5, start 8, end 2:
        /// maxDist 3, factor1 = 3/3 = 1, factor2 = −3/3 = −1.
        /// </summary>
        void GetLinearlyVaryingLoadSag(MCapacityModel capacityModel, double neutralAxis, out double factor1, out double factor2)
        {
            Debug.Assert(capacityModel.IsInTension || capacityModel.IsInCompression);

            double maxDist = Math.Max(Math.Abs(capacityModel.EndPoint.Z - neutralAxis), Math.Abs(capacityModel.StartPoint.Z - neutralAxis));
            if (capacityModel.StartPoint.Z >= capacityModel.EndPoint.Z)
            {
                factor1 = (capacityModel.StartPoint.Z - neutralAxis) / maxDist;
                factor2 = (capacityModel.EndPoint.Z - neutralAxis) / maxDist;
            }
            else
            {
                factor1 = (capacityModel.EndPoint.Z - neutralAxis) / maxDist;
                factor2 = (capacityModel.StartPoint.Z - neutralAxis) / maxDist;
            }
            return;
        }
        #endregion

        #region Set properties from ShipAttributes to needed Attribute
         /// <summary>
         /// Takes breadth, depth and Young's modulus from the ship's principal and material data
         /// into a new INSHIPGEN.
         /// </summary>
         void SetInShipGenProperties(CsisShip ship)
        {
            _inshipgen = new INSHIPGEN();
            _inshipgen.B = ship.ShipData.CVesselPrincipleDataAttr.mB;
            _inshipgen.D = ship.ShipData.CVesselPrincipleDataAttr.mD;
            _inshipgen.E = ship.ShipData.CVesselMaterialAttr.mE;
        }
        #endregion
        #endregion

        #region calculation of mean yield stresses for deck and bottom
        /// <summary>
        /// Performs calculations of mean strength of plating in bottom and deck
        /// </summary>
        /// <param name="crossSection"></param>
        /// <returns></returns>
        public static bool MeanPulsStrengthBottomAndDeck(MCrossSection crossSection, bool hasContinuousStrengthDeck, HULSresults HULSresults, RuleErrorList ErrorList)
        {
            // Data for bottom
            double areaBott = 0;
            // Each region keeps a pair of sums: the area and the area times yield. Their ratio at
            // the end is the area-weighted mean yield.
            double areaBott1 = 0;

            // Data for deck
            double areaDeck = 0;
            double areaDeck1 = 0;

            // Data for inner bottom
            double areaInnerBott = 0;
            double areaInnerBott1 = 0;

            // Panels are walked with a 1-based count and a manual iterator advanced at the loop's
            // end.
            int numOfPanels = crossSection.Panels.GetItemsInContainer();

            MContainerIterator<MPanel> panelIter;
            panelIter = crossSection.Panels.InitIterator();

            for (int k = 1; k <= numOfPanels; k++)
            {
                MPanel panel = panelIter.Current();

                MPanelIterator<MPlate> plateIter;
                for (plateIter = panel.Plates.InitIterator(); plateIter.Current() != null; plateIter++)
                {
                    MPlate plate = plateIter.Current();
                    //this section should have been done somewhere else, since it is done for all plates in the Panel

                    MPanelIterator<MSegment> segIter;
                    // For each plate, segments are walked in curve-distance order until one starts
                    // past the plate's end. Overlap length × thickness × 0.01 is the area.
                    // Example: plate 1000–3000 at thickness 15 and segment 2500–4000 overlap by
                    // 500, giving 0.01·500·15 = 75.
                    segIter = panel.Segments.InitIterator();
                    bool lastOne = false;
                    for (; segIter.Current() != null && !lastOne; segIter++)
                    {
                        MSegment segment = segIter.Current();
                        double seg1Point = segment.CurveDistance;
                        double seg2Point = segment.getEndCurveDistance();
                        if (seg1Point > plate.getEndCurveDistance())
                            lastOne = true;
                        else if (seg2Point > plate.CurveDistance)
                        {
                            double max = Math.Min(seg2Point, plate.getEndCurveDistance());
                            double min = Math.Max(plate.CurveDistance, seg1Point);
                            double delta = max - min;
                            double dArea = 0.01 * delta * plate.Thickness;

                            // Bottom
                            switch (segment.Level1Position)
                            {
                                // Plates on these four bottom positions count as bottom; segments
                                // with any Level2 position other than Undefined are left out here
                                // and for deck and inner bottom.
                                case MEnumLevel1.GBOTTOM:
                                case MEnumLevel1.SBOTTOM:
                                case MEnumLevel1.BILGE:
                                case MEnumLevel1.DBOTTOM:
                                    {
                                        if (segment.Level2Position == MEnumLevel2.Undefined)
                                        {
                                            areaBott += dArea;
                                            areaBott1 += dArea * plate.Material.SigmaF;
                                        }
                                    }
                                    break;
                            }
                            // Deck   
                            if (hasContinuousStrengthDeck)
                            {
                                // With a continuous strength member the deck region is STRDECK and
                                // DECKHATCH segments; otherwise it is DECK segments.
                                if ((segment.Level1Position == MEnumLevel1.STRDECK || segment.Level1Position == MEnumLevel1.DECKHATCH) && segment.Level2Position == MEnumLevel2.Undefined)
                                {
                                    areaDeck += dArea;
                                    areaDeck1 += dArea * plate.Material.SigmaF;
                                }
                            }
                            else if (segment.Level1Position == MEnumLevel1.DECK && segment.Level2Position == MEnumLevel2.Undefined)
                            {
                                areaDeck += dArea;
                                areaDeck1 += dArea * plate.Material.SigmaF;
                            }

                            // InnerBott
                            if (segment.Level1Position == MEnumLevel1.INNERBOTT && segment.Level2Position == MEnumLevel2.Undefined)
                            {
                                // Inner bottom plating is summed separately, so it also has its
                                // own mean yield.
                                areaInnerBott += dArea;
                                areaInnerBott1 += dArea * plate.Material.SigmaF;
                            }
                        }

                    }

                }

                // Stiffener areas come from the hull girder calculation object and are divided by
                // 100, the same scale as the 0.01 plate factor. Buckling stiffeners are skipped,
                // and stiffeners are filtered on Girder rather than Level2Position.
                MPanelIterator<MStiffener> stiffIterator;
                for (stiffIterator = panel.Stiffeners.InitIterator(); stiffIterator.Current() != null; stiffIterator++)
                {
                    MStiffener stiff = stiffIterator.Current();
                    if (stiff.IsBucklingStiffener)
                        continue;
                    HgStiffener aStiffener = (HgStiffener)stiff.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc);
                    // The stiffener bottom set is GBOTTOM, BILGE and DBOTTOM; unlike the plate
                    // loop it does not include SBOTTOM.
                    if (aStiffener.MStiffener.Level1Position == MEnumLevel1.GBOTTOM || aStiffener.MStiffener.Level1Position == MEnumLevel1.BILGE || aStiffener.MStiffener.Level1Position == MEnumLevel1.DBOTTOM)
                    {
                        if (aStiffener.MStiffener.Girder == MEnumLevel2.Undefined)
                        {
                            double stiffArea = aStiffener.Area / 100;
                            areaBott += stiffArea;
                            areaBott1 += stiffArea * aStiffener.MStiffener.Material.SigmaF;
                        }
                    }
                    if (hasContinuousStrengthDeck)
                    {
                        if ((aStiffener.MStiffener.Level1Position == MEnumLevel1.STRDECK || aStiffener.MStiffener.Level1Position == MEnumLevel1.DECKHATCH) && aStiffener.MStiffener.Girder == MEnumLevel2.Undefined)
                        {
                            double stiffArea = aStiffener.Area / 100;
                            areaDeck += stiffArea;
                            areaDeck1 += stiffArea * aStiffener.MStiffener.Material.SigmaF;
                        }
                    }
                    else if (aStiffener.MStiffener.Level1Position == MEnumLevel1.DECK && aStiffener.MStiffener.Girder == MEnumLevel2.Undefined)
                    {
                        double stiffArea = aStiffener.Area / 100;
                        areaDeck += stiffArea;
                        areaDeck1 += stiffArea * aStiffener.MStiffener.Material.SigmaF;
                    }

                    // InnerBott
                    if (aStiffener.MStiffener.Level1Position == MEnumLevel1.INNERBOTT && aStiffener.MStiffener.Girder == MEnumLevel2.Undefined)
                    {
                        double stiffArea = aStiffener.Area / 100;
                        areaInnerBott += stiffArea;
                        areaInnerBott1 += stiffArea * aStiffener.MStiffener.Material.SigmaF;
                    }
                }

                panelIter++;
            }
            // Mean yield = Σ(A·σf)/ΣA. Example: 75 at 235 plus 25 at 315 gives (17625 + 7875)/100
            // = 255. With no area, the result field is not set and a Warning is added.
            if (areaBott > MConst.TOLERANCE)
                HULSresults.SigfMeanBott = areaBott1 / areaBott;
            else
            {
                Message errorBottomMessage = new Message("No plates or stiffeners were found in bottom area. Global ULS requirement will not be calculated for this area.",
                    "", MessageType.Warning, null);
                ErrorList.Add(errorBottomMessage);
            }
            if (areaInnerBott > MConst.TOLERANCE)
                HULSresults.SigfMeanInnerBott = areaInnerBott1 / areaInnerBott;
            else
            {
                Message errorInnerBottomMessage = new Message("No plates or stiffeners were found in inner bottom area. Global ULS requirement will not be calculated for this area.",
                    "", MessageType.Warning, null);
                ErrorList.Add(errorInnerBottomMessage);
            }
            if (areaDeck > MConst.TOLERANCE)
                HULSresults.SigfMeanDeck = areaDeck1 / areaDeck;
            else
            {
                string deckstring = "";
                // The deck warning text depends on whether the continuous strength member was
                // selected as the deck.
                if (hasContinuousStrengthDeck)
                {
                    deckstring = "No hatch coaming specified. Global ULS requirement will not be calculated for this area.";
                }
                else
                {
                    deckstring = "No strength deck specified. Global ULS requirement will not be calculated for this area.";
                }
                Message errorDeckMessage = new Message(deckstring,
                    "", MessageType.Warning, null);
                ErrorList.Add(errorDeckMessage);
            }           
            // Always returns true; empty regions appear only as warnings.
            return true;
        }

        

        /// <summary>
        /// Calculates average of sigma_f between given strating point and end point.
        /// </summary>
        /// <param name="capModel"></param>
        /// <param name="yield"></param>
        /// <returns></returns>
        bool CalculateAverageYieldInPlateAndStiffeners(  MCapacityModel capModel, bool includeStiffeners, out double yield)
        {
            // Area-weighted mean yield over the capacity model's curve range. Plates are walked in
            // order until one starts past the model's end, and each overlap length × thickness is
            // weighted by that plate's yield.
            MPanelIterator<MPlate> plateIterator;
            plateIterator = capModel.Panel.Plates.InitIterator();

            // for each plate in capacity model
            double area = 0;
            double area1 = 0;
            bool lastOne = false;
            for (; plateIterator.Current() != null && !lastOne; plateIterator++)
            {
                MPlate plate = plateIterator.Current();
                if (plate.CurveDistance > capModel.getEndCurveDistance())
                    lastOne = true;
                else if(plate.getEndCurveDistance() > capModel.CurveDistance)
                {
                    double startPoint = Math.Max (plate.CurveDistance, capModel.CurveDistance);
                    // Plate areas are not scaled here; the scale cancels out in the ratio, but it
                    // would not if unscaled stiffener areas are mixed in.
                    double dArea = (Math.Min(plate.getEndCurveDistance(),capModel.getEndCurveDistance()) - startPoint) * plate.Thickness;
                    area += dArea;
                    area1 += dArea * plate.Material.SigmaF;
                }
            }
            // With includeStiffeners the full HgStiffener area of each stiffener is added; the
            // callers in this file pass false.
            if (includeStiffeners)
            {
                foreach (MStiffener stiff in capModel.Stiffeners)
                {
                    HgStiffener aStiffener = (HgStiffener)stiff.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc);
                    area += aStiffener.Area;
                    area1 += aStiffener.Area * stiff.Material.SigmaF;
                }
            }
            yield = area1 / area;
            return true;
        }
        double getDeckHeightHULS(out bool hasContinuousStrengthDeck, RuleErrorList ErrorList)
        {
            // Scans every DECK segment with Level2 Undefined for its lowest and highest Z.
            // zdeckmin starts at a large value so the first deck point replaces it.
            hasContinuousStrengthDeck = false;
            double zdeckmax = 0.0;
            double zdeckmin = 999999999.0;

            MContainerIterator<MPanel> panelIter;
            panelIter = _mCrossSection.Panels.InitIterator();

            for (int i = 1; i <= _mCrossSection.Panels.GetItemsInContainer(); i++)
            {
                MPanel panel = panelIter.Current();

                MPanelIterator<MSegment> segIter;
                segIter = panel.Segments.InitIterator();

                for (int j = 0; j < panel.Segments.GetItemsInContainer(); j++)
                {
                    MSegment segment = segIter.Current();

                    if (segment.Level1Position == MEnumLevel1.DECK && segment.Level2Position == MEnumLevel2.Undefined)
                    {
                        // The upper bound uses EndPoint.Z, while the strip-area code below uses
                        // EndNode.Z.
                        var z1 = segment.StartNode.Z;
                        var z2 = segment.EndPoint.Z;

                        if (zdeckmax < z1) zdeckmax = z1;
                        if (zdeckmax < z2) zdeckmax = z2;
                        if (zdeckmin > z1) zdeckmin = z1;
                        if (zdeckmin > z2) zdeckmin = z2;
                    }
                    segIter++;
                }

                panelIter++;
            }

            // Deck height is the larger of the moulded depth and the middle of the deck's Z range.
            // Example: D 20 with deck from 19.5 to 21.1 gives max(20, 20.3) = 20.3.
            double _Z_d = Math.Max(_inshipgen.D, 0.5*(zdeckmax + zdeckmin));
            // A continuous strength member height is used only if positive and above the deck
            // height; it then becomes Z_d and sets the flag. A lower positive height only gives a
            // warning, and the deck is used.
            if (_mCrossSection.Za_contmemb > 0.0)
            {
                if (_mCrossSection.Za_contmemb > _Z_d)
                {
                    hasContinuousStrengthDeck = true;
                    _Z_d = _mCrossSection.Za_contmemb;
                }
                else
                {
                    ErrorList.Add(new Message("The height of the continuous strength member is lower than the deck. Using the height and yield strength of the strength deck in calculations","",MessageType.Warning,null));
                }
            }
            return _Z_d;
        }
        #endregion


        #region Sagging Axial Loads
        /// <summary>
        /// Splits the draught into 20 equal strips, with heights in the units of the section
        /// geometry (draught × 1000). Each strip area is multiplied by (draught − strip mid-height
        /// / 1000) × 10 and the products are summed. Example: draught 10 gives strips of 500, and
        /// the first has the factor (10 − 0.25)·10 = 97.5. A draught of 0.01 or less returns 0.
        /// </summary>
        public static double GetAxialSeaForce(MCrossSection crossSection, double draught)
        {
            // sum hydro pressure * area for 20 different heights divided by number of sections
            double QHydroAxialLoad = 0;
            int numOfConsideredStrips = 20;
            double HydroZtotalArea = 0;
            double stripHeight = draught / numOfConsideredStrips * 1000;
            if (draught > 0.01)
            {
                for (int stripNumber = 1; stripNumber <= numOfConsideredStrips; stripNumber++)
                {
                    double z1 = stripHeight * (stripNumber - 1);
                    double z2 = z1 + stripHeight;
                    double stripArea = GetSectionStripArea(crossSection, z1, z2);
                    QHydroAxialLoad += stripArea * (draught - 0.5 * (z1 + z2) / 1000) * 10;
                    HydroZtotalArea += stripArea;
                }
            }
            if (HydroZtotalArea < 0)
                QHydroAxialLoad = 0;
            return  QHydroAxialLoad;
        }

        
        /// <summary>
        /// Finds the cross-sectional area enclosed between heights z1 and z2. It sums signed area
        /// contributions of clipped bottom, side and sheer segments relative to the point (0, z1)
        /// on the centre line, closes the region with horizontal lines to the centre line, and
        /// doubles the result for both sides.
        /// </summary>
        private static double GetSectionStripArea(MCrossSection crossSection, double z1, double z2)
        {
            double area = 0;

            int POS_no = 0;
            MCell Cel = new MCell();
            int j = 0;
            MPoint pMax = new MPoint();
            // pMax starts far out at the top of the strip and pMin at the centre line at the
            // bottom; both are moved by the segments found and later used for the closing lines.
            pMax.SetCoordinates(100000, z2);
            MPoint pMin = new MPoint();
            pMin.SetCoordinates(0, z1);
            MNode sp = new MNode();
            sp.SetCoordinates(0, z1);
            MSegment seg = new MSegment();
            MPoint p1 = new MPoint();
            MPoint p2 = new MPoint();

            MContainerIterator<MPanel> panelIter;
            panelIter = crossSection.Panels.InitIterator();

            int i1 = crossSection.Panels.GetItemsInContainer();
            for (int i = 1; i <= i1; i++)
            {
                MPanel panel = panelIter.Current();
                int z = panel.Segments.GetItemsInContainer();

                MPanelIterator<MSegment> segIter;
                segIter = panel.Segments.InitIterator();

                for (int l = 1; l <= z; l++)
                {
                    MSegment segment = segIter.Current();
                    
                    // starting point
                    double pstart = segment.StartNode.Z;
                    // ending point
                    double pend = segment.EndNode.Z;
                    // The ends are ordered so pstart is the lower Z; the POS_no classification
                    // below relies on that order.
                    if (pstart > pend)
                    {
                        double a = pstart;
                        pstart = pend;
                        pend = a;
                    }
                    MEnumLevel1 level1 = segment.Level1Position;
                    MEnumLevel2 level2 = segment.Level2Position;
                    if (isInBottOrSide(level1) && level2 == MEnumLevel2.Undefined)
                    {
                        // POS_no: 1 all below z1, 2 crossing z1, 3 inside the strip, 4 spanning
                        // the whole strip, 5 crossing z2, 6 all above. Only cases 2 to 5 add area.
                        if (pstart < z1) // part below z1
                        {
                            if (pend < z1) // all below z1
                            {
                                POS_no = 1;
                            }
                            else if (pend <= z2) // part within strip
                            {
                                POS_no = 2;
                            }
                            else // part above strip
                            {
                                POS_no = 4;
                            }
                        }
                        else if (pstart < z2) // part below z2
                        {
                            if (pend <= z2) // all within strip
                            {
                                POS_no = 3;
                            }
                            else // part above strip
                            {
                                POS_no = 5;
                            }
                        }
                        else // all above strip
                        {
                            POS_no = 6;
                        }
                        if (POS_no >= 2 && POS_no <= 5)
                        {
                            // at least part of the segment is within the strip
                            p1.SetCoordinates(segment.StartNode);
                            p2.SetCoordinates(segment.EndNode);

                            int YSign = 0;
                            // YSign is 1 or −1 when the segment reaches beyond tolerance to either
                            // side of the centre line, and 0 when it lies on it.
                            if (Math.Max(p1.Y, p2.Y) > MConst.TOLERANCE)
                            {
                                YSign = 1;
                            }
                            else if (Math.Min(p1.Y, p2.Y) < -MConst.TOLERANCE)
                            {
                                YSign = -1;
                            }
                            // first
                            if (j == 0)
                            {
                                // While j is 0, the next segment sets it, so the first segment
                                // clearly on one side fixes the side. Later segments with a
                                // different YSign are ignored, which keeps only one half of the
                                // section.
                                j = YSign;
                            }
                            if (YSign == j)
                            {
                                MPoint first = new MPoint();
                                MPoint second = new MPoint();
                                // Where the segment crosses z1, its start is moved to the first
                                // crossing; below, its end is moved to the crossing at z2. Other
                                // intersection results leave the point unchanged.
                                MEnumIntersect result = segment.cirxLine(MEnumLineDirection.Horizontal, z1, ref first, ref second);
                                switch (result)
                                {
                                    case MEnumIntersect.CIRX1:
                                    case MEnumIntersect.CIRX2A:
                                    case MEnumIntersect.CIRX2B:
                                        p1.SetCoordinates(first);
                                        break;
                                    default:
                                        break;
                                }
                                result = segment.cirxLine(MEnumLineDirection.Horizontal, z2, ref first, ref second);
                                switch (result)
                                {
                                    case MEnumIntersect.CIRX1:
                                    case MEnumIntersect.CIRX2A:
                                    case MEnumIntersect.CIRX2B:
                                        p2.SetCoordinates(first);
                                        break;
                                    default:
                                        break;
                                }
                                // The clipped piece is rebuilt with the original radius and
                                // rotation, so arcs such as a bilge keep their curvature in the
                                // area sum.
                                seg.cir2Points(p1, p2, segment.Radius, segment.RotationDirection);

                                // GetDelArea gives the signed area swept from sp to the piece; the
                                // sign is removed only after the closing lines are added.
                                area += Cel.GetDelArea(sp, seg.StartNode, seg.EndNode, seg);
                                if (Math.Abs(p1.Y) < Math.Abs(pMax.Y))
                                {
                                    if (level1 == MEnumLevel1.GBOTTOM || level1 == MEnumLevel1.BILGE || level1 == MEnumLevel1.DBOTTOM || level1 == MEnumLevel1.SIDE)
                                    {
                                        pMax.SetCoordinates(p1);
                                    }
                                }
                                // pMax follows the lowest clipped start, and also a start closer
                                // to the centre line on bottom and side positions. pMin follows
                                // the highest clipped end.
                                if (p1.Z < pMax.Z)
                                {
                                    pMax.SetCoordinates(p1);
                                }

                                if (p2.Z > pMin.Z)
                                {
                                    pMin.SetCoordinates(p2);
                                }
                            }
                        }
                    }
                    segIter++;
                }
                panelIter++;
            }
            // Straight closing lines join pMin and pMax to the centre line at their heights; each
            // is skipped if the point is already within 0.01 of the centre line.
            if (Math.Abs(pMin.Y) > 0.01)
            {
                p1.SetCoordinates(pMin);
                p2.SetCoordinates(0, pMin.Z);
                seg.cir2Points(p1, p2, 0, MEnumRotationDirection.NoRotation);
                area += Cel.GetDelArea(sp, seg.StartNode, seg.EndNode, seg);
            }
            if (Math.Abs(pMax.Y) > 0.01)
            {
                p1.SetCoordinates(0, pMax.Z);
                p2.SetCoordinates(pMax);
                seg.cir2Points(p1, p2, 0, MEnumRotationDirection.NoRotation);
                area += Cel.GetDelArea(sp, seg.StartNode, seg.EndNode, seg);
            }
            // The absolute sum is doubled for the mirrored half and divided by 10^6 to change the
            // area's unit.
            area = 2 * System.Math.Abs(area) / Math.Pow(10, 6);
            return area;
        }

        /// <summary>
        /// True for GBOTTOM, BILGE, DBOTTOM, SIDE and SHEER; SBOTTOM and INNERBOTT segments never
        /// add strip area.
        /// </summary>
        private static bool isInBottOrSide(MEnumLevel1 POS)
        {
            if (POS == MEnumLevel1.GBOTTOM
            || POS == MEnumLevel1.BILGE
            || POS == MEnumLevel1.DBOTTOM
            || POS == MEnumLevel1.SIDE
            || POS == MEnumLevel1.SIDE
            || POS == MEnumLevel1.SHEER)
                return true;
            return false;
        }
        #endregion
    }
}
