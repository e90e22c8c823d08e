/*
 * Writes the load-condition parts of the finite element load export. It logs how the hull girder
 * targets were obtained, checks freeboard and dynamic pressure inputs, and writes gravity,
 * external sea pressures and liquid compartment pressures. Two outputs are fed: an XML load
 * condition held in _xmlCurrentLC, to which gravity, sea pressure and compartment loads are
 * appended, and a Patran session written line by line through a StreamWriter. Sea and liquid
 * pressures go into the XML as script text encoded in base64, followed by a readable copy in an
 * XML comment. Pressure grids built from the same sea pressure routines feed the Patran fields.
 * All log output goes through the shared LogFile helpers, so the order of calls is the order of
 * the log.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GRAPI;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using CompartmentType = GRAPI.CompartmentType;

namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    /// The parts of the load condition export (GeniE XML and Patran session) that the export
    /// itself calls: log of the hull girder targets, data checks, gravity, sea pressures and the
    /// liquid compartment loads.
    /// </summary>
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        /// Logs the hull girder targets of the load condition (vertical and horizontal bending
        /// moment, vertical shear force at the mid-hold bulkheads, torsional moment), marking
        /// each as calculated or user specified.
        /// </summary>
        private void ValidateAndLogHglaTargets(double CBM, double CSF, bool trvBHDsOK, CLoadCondition csisLc, double xFwdBhd, double xAftBhd,
            HSRMomentCorrectionEnum adjustVBM, HSRShearForceCorrectionEnum adjustVSF, HSRMomentCorrectionEnum adjustHBM, HSRMomentCorrectionEnum adjustTM,
            double targetVSFAftPos, double targetVSFAftNeg, double targetVSFFwdPos, double targetVSFFwdNeg,
            TargetCalculationPositionEnum targetCalcPosVBM, TargetCalculationPositionEnum targetCalcPosHBM, TargetTMPositionEnum targetCalcPosTM,
            string targetVBMstr, string targetHBMstr, string targetTMstr)
        {
            // Two blank lines set this block apart; the bulkhead error below is logged but does
            // not stop the target logging that follows it.
            LogFileNewLine(2);
            if (!trvBHDsOK)
            {
                LogFileText("ERROR: Calculation of longitudinal positions for target hull girder loads failed (was not able to find the transverse bulkhead positions for the mid-hold/tank).", 0);
                LogFileText("Please check the transverse bulkhead positions.", 0);
                LogFileNewLine(2);
            }

            LogFileHeader2("Target vertical bending moment", 1);
            if (adjustVBM == HSRMomentCorrectionEnum.Yes)
            {
                LogFileDouble("Fraction of permissible still water bending moment, CBM-LC", CBM, "", 2, 0);
                LogFileText("Calculation positions for target", TargetCalculationPosition.ShortText(targetCalcPosVBM), "", 1);
                // CalculateTargetVBM fills these four lists in parallel, one entry per calculation
                // position. The callback indexes msw and mwv with the same j as positions, so all
                // four lists must keep the same length.
                var targets = new List<double>();
                var positions = new List<double>();
                var msw = new List<double>();
                var mwv = new List<double>();
                CalculateTargetVBM(csisLc, targets, positions, msw, mwv);
                LogTargetsAtPositions(targetCalcPosVBM, targetVBMstr, targets, positions, "vertical bending moment", "combined bending moment",
                    j =>
                    {
                        LogFileDouble("Still water bending moment, Msw", msw[j], "kNm", 0, 0);
                        LogFileDouble("Wave bending moment, Mwv-LC", mwv[j], "kNm", 0, 0);
                        // CBM scales only the still water part: CBM 0.8, Msw 1,000,000 kNm and Mwv
                        // 500,000 kNm give 0.8 × 1,000,000 + 500,000 = 1,300,000 kNm.
                        LogFileDouble("Combined bending moment, CBM-LC * Msw + Mwv-LC", CBM * msw[j] + mwv[j], "kNm", 0, 0);
                    });
            }
            else
                LogFileText("NA for this loading condition.", 0);
            LogFileNewLine(2);

            LogFileHeader2("Target vertical shear force", 1);
            // The three moments need Yes to run, but the shear force block runs for every setting
            // other than No.
            if (adjustVSF != HSRShearForceCorrectionEnum.No)
            {
                // CalculateTargetVSF fills these six lists in parallel; entry 0 belongs to the aft
                // bulkhead and entry 1 to the forward one, as the two calls below read them.
                var bhdPos = new List<double>();
                var qswPos = new List<double>();
                var qswNeg = new List<double>();
                var qwvPos = new List<double>();
                var qwvNeg = new List<double>();
                var cqw = new List<double>();
                CalculateTargetVSF(csisLc, out double qAftPos, out double qAftNeg, out double qFwdPos, out double qFwdNeg, out double fBeta,
                    bhdPos, qswPos, qswNeg, qwvPos, qwvNeg, cqw);
                // Tankers get no shear force correction.
                double dQswa = IsTanker ? 0.0 : GetCSISLoadConditionVSFCorrectionAft(csisLc);
                double dQswf = IsTanker ? 0.0 : GetCSISLoadConditionVSFCorrectionFwd(csisLc);
                // Both bulkheads are read at index 0 and 1, so every list needs at least two
                // entries; with fewer, only the header and blank lines appear.
                if (qswPos.Count > 1 && qwvPos.Count > 1 && cqw.Count > 1)
                {
                    LogShearForceTargetAtBulkhead("Aft", xAftBhd, 0, CSF, qswPos, qswNeg, qwvPos, qwvNeg, cqw, dQswa, "dQswa", fBeta,
                        targetVSFAftPos, qAftPos, targetVSFAftNeg, qAftNeg);
                    LogShearForceTargetAtBulkhead("Forward", xFwdBhd, 1, CSF, qswPos, qswNeg, qwvPos, qwvNeg, cqw, dQswf, "dQswf", fBeta,
                        targetVSFFwdPos, qFwdPos, targetVSFFwdNeg, qFwdNeg);
                }
            }
            else
                LogFileText("NA for this loading condition.", 0);
            LogFileNewLine(2);

            LogFileHeader2("Target horizontal bending moment", 1);
            if (adjustHBM == HSRMomentCorrectionEnum.Yes)
            {
                // The horizontal moment has no fraction factor, so the callback logs only the wave
                // moment Mwh at each position.
                LogFileText("Calculation positions for target", TargetCalculationPosition.ShortText(targetCalcPosHBM), "", 1);
                var targets = new List<double>();
                var positions = new List<double>();
                var mwh = new List<double>();
                CalculateTargetHBM(csisLc, targets, positions, mwh);
                LogTargetsAtPositions(targetCalcPosHBM, targetHBMstr, targets, positions, "horizontal bending moment", "wave bending moment",
                    j => LogFileDouble("Wave bending moment, Mwh-LC", mwh[j], "kNm", 0, 0));
            }
            else
                LogFileText("NA for this loading condition.", 0);
            LogFileNewLine(2);

            LogFileHeader2("Target torsional moment", 1);
            if (adjustTM == HSRMomentCorrectionEnum.Yes)
            {
                // The default target string has the format of the stored one, so an untouched
                // input compares equal.
                string calculated = CalculateTargetTM(csisLc);
                // In this mode both strings hold a position and a target per bulkhead, aft first;
                // the user's pairs are checked against the freshly calculated ones.
                if (targetCalcPosTM == TargetTMPositionEnum.Calculate)
                {
                    var pos = new List<double>();
                    var user = new List<double>();
                    ParsePositionsAndTargetsString(targetTMstr, pos, user);
                    var posCalc = new List<double>();
                    var calc = new List<double>();
                    ParsePositionsAndTargetsString(calculated, posCalc, calc);
                    string[] names = { "aft", "forward" };
                    string[] symbols = { "Xbhd-aft", "Xbhd-fwd" };
                    // The loop stops after two entries or at the end of the shorter user list;
                    // when the calculated lists are shorter than i, the entry counts as unchanged.
                    for (int i = 0; i < 2 && i < pos.Count && i < user.Count; i++)
                    {
                        // More than 0.1 m in position or 1 kNm in value marks an entry as user
                        // input; for example, 120.05 against a calculated 120.00 still shows the
                        // Xbhd symbol.
                        bool posChanged = posCalc.Count > i && Math.Abs(pos[i] - posCalc[i]) > 0.1;
                        bool valueChanged = calc.Count > i && Math.Abs(user[i] - calc[i]) > 1.0;
                        LogFileText("Longitudinal position " + names[i] + " bulkhead of mid-hold, " + (posChanged ? "(user defined)" : symbols[i]), mToFrameNo(pos[i]), "", 0);
                        LogFileDouble("Target torsional moment " + names[i] + " bulkhead, " + (valueChanged ? "(user specified)" : "Mwt-LC(" + symbols[i] + ")"), user[i], "kNm", 0, 0);
                        LogFileNewLine(1);
                    }
                }
                else
                {
                    // The single target is compared with the calculated string as text, not as a
                    // number, so any textual difference is reported as user specified.
                    double target = ConvertStringToDouble(targetTMstr);
                    if (targetTMstr != calculated)
                        LogFileDouble("Target torsional moment (user specified)", target, "kNm", 0, 0);
                    else
                    {
                        var xPos = new List<double>();
                        // Only the first position returned is logged as Xtarg; when there is none,
                        // the moment is logged without a position.
                        GetTargetCalcPosTM(csisLc, xPos);
                        if (xPos.Count > 0)
                            LogFileText("Longitudinal position for calculation of target value, Xtarg", mToFrameNo(xPos[0]), "", 0);
                        LogFileDouble("Target torsional moment, Mwt-LC(Xtarg)", target, "kNm", 0, 0);
                    }
                }
            }
            else
                LogFileText("NA for this loading condition.", 0);
        }

        /// <summary>
        /// Logs calculated targets at their positions against the user's input: pairs of position
        /// and target when all web frame and bulkhead positions are used, else one maximum.
        /// Within 1 kNm of the calculated value a target counts as calculated.
        /// </summary>
        private void LogTargetsAtPositions(TargetCalculationPositionEnum calcPos, string targetStr, List<double> targets, List<double> positions,
            string what, string calculatedName, Action<int> logTermsAt)
        {
            // Only AtAllWFandBHDPositions reads the string as position and target pairs; every
            // other option reads it as one number.
            bool atPositions = calcPos == TargetCalculationPositionEnum.AtAllWFandBHDPositions;
            var userPos = new List<double>();
            var user = new List<double>();
            double userMax = 0;
            if (atPositions)
                ParsePositionsAndTargetsString(targetStr, userPos, user);
            else
                userMax = ConvertStringToDouble(targetStr);

            // Loops over the calculated positions, not the user's, and logTermsAt(j) lets the
            // caller log the terms behind the target at that index.
            for (int j = 0; j < positions.Count; j++)
            {
                LogFileText("Longitudinal position", mToFrameNo(positions[j]), "", 0);
                logTermsAt(j);
                // When the user gave fewer pairs than there are positions, the later positions get
                // no target line.
                if (atPositions && j < user.Count)
                {
                    // Pairs are matched by index, not by position. A user value within 1 kNm of
                    // targets[j], such as 1,300,000.4 against 1,300,000, gets the calculated
                    // label; anything further away is labelled user specified.
                    if (j < targets.Count && Math.Abs(targets[j] - user[j]) < 1.0)
                        LogFileDouble("Target bending moment (" + calculatedName + ")", targets[j], "kNm", 0, 0);
                    else
                        LogFileDouble("Target bending moment (user specified)", user[j], "kNm", 0, 0);
                }
                LogFileNewLine(1);
            }

            // An empty position list counts as an error only in per-position mode. Otherwise
            // targets[0] is taken as the calculated maximum, and with an empty targets list the
            // user value is labelled user specified.
            if (atPositions)
            {
                if (positions.Count <= 0)
                {
                    LogFileText("ERROR: No webframe or bulkhead positions are specified for target " + what + "s!", 0);
                    LogFileText("Please specify longitudinal positions and target values for the loading condition.", 0);
                }
            }
            else if (targets.Count > 0 && Math.Abs(targets[0] - userMax) < 1.0)
                LogFileDouble("Target bending moment (max " + calculatedName + ")", targets[0], "kNm", 0, 0);
            else
                LogFileDouble("Target bending moment (user specified)", userMax, "kNm", 0, 0);
        }

        /// <summary>
        /// Logs one bulkhead's shear force terms from entry i of the lists, 0 for aft and 1 for
        /// forward; the caller has already checked the counts. The targets are logged as they are
        /// passed in, and the formula text only names the terms: the positive one adds dQsw, the
        /// negative one subtracts it.
        /// </summary>
        private void LogShearForceTargetAtBulkhead(string side, double xBhd, int i, double CSF, List<double> qswPos, List<double> qswNeg,
            List<double> qwvPos, List<double> qwvNeg, List<double> cqw, double dQsw, string dQswName, double fBeta,
            double targetPos, double calculatedPos, double targetNeg, double calculatedNeg)
        {
            LogFileText(side + " transverse bulkhead", mToFrameNo(xBhd), "", 1);
            LogFileDouble("Fraction of permissible still water shear force, CSF-LC", CSF, "", 2, 0);
            LogFileDouble("Positive permissible still water shear force, Qsw-pos", qswPos[i], "kN", 0, 0);
            LogFileDouble("Negative permissible still water shear force, Qsw-neg", qswNeg[i], "kN", 0, 0);
            LogFileDouble("Shear force correction, " + dQswName, dQsw, "kN", 0, 0);
            LogFileDouble("Heading correction factor, fBeta", fBeta, "", 2, 0);
            LogFileDouble("Load combination factor, CQW", cqw[i], "", 2, 0);
            LogFileDouble("Positive vertical wave shear force, Qwv-pos", qwvPos[i], "kN", 0, 0);
            LogFileDouble("Negative vertical wave shear force, Qwv-neg", qwvNeg[i], "kN", 0, 0);
            // More than 1 kN away from the calculated default counts as user specified.
            if (Math.Abs(targetPos - calculatedPos) > 1.0)
                LogFileDouble("Target positive vertical shear force (user specified)", targetPos, "kN", 0, 0);
            else
                LogFileDouble("Target positive vertical shear force, CSF-LC*Qsw-pos + " + dQswName + " + fBeta*|CQW|*Qwv-pos", targetPos, "kN", 0, 0);
            if (Math.Abs(targetNeg - calculatedNeg) > 1.0)
                LogFileDouble("Target negative vertical shear force (user specified)", targetNeg, "kN", 0, 0);
            else
                LogFileDouble("Target negative vertical shear force, CSF-LC*Qsw-neg - " + dQswName + " + fBeta*|CQW|*Qwv-neg", targetNeg, "kN", 0, 0);
            LogFileNewLine(1);
        }

        /// <summary>
        /// Returns false when an input of the green sea loads on the exposed deck is missing:
        /// freeboard length, its forward end or the freeboard type. Checked only for the extreme
        /// sea scenario, the one that gets deck pressures.
        /// </summary>
        private bool CheckFreeboardData(CLoadCondition csisLC, bool writeToLog)
        {
            // There is nothing to check without a condition or outside the extreme sea scenario,
            // so true is returned.
            if (csisLC == null || GetCSISLoadConditionLoadScenario(csisLC) != HSRLoadScenarioEnum.Seagoing_Ex)
                return true;

            var missing = new List<string>();
            // Values under 0.1 m count as not given; a freeboard length of 0.05 m, for example, is
            // reported as missing.
            if (ShipHM.MainDimensions.Lll < 0.1)
                missing.Add("ERROR: Freeboard length is less or equal to zero. This may result in incorrect green sea loads. Please specify freeboard length in the Edit Ship Data activity");
            if (ShipHM.MainDimensions.FwdEndFreeboardLength < 0.1)
                missing.Add("ERROR: Distance from AP to forward end of freeboard length is less or equal to zero. This may result in incorrect green sea loads. Please specify x-position for forward end of waterline for freeboard length in the Edit Ship Data activity");
            var attr = _csisShip.ShipData.CVesselShipDataAttr;
            // The null test runs first, so mBFreeboard is read only when a value is stored; a zero
            // or negative code counts as not specified.
            if (attr.IsmBFreeboardNull() || attr.mBFreeboard <= 0)
                missing.Add("ERROR: Freeboard type (A, B, B-60 or B-100) is not specified. This may result in incorrect green sea loads. Please specify freeboard type in the Edit Ship Data activity");

            // Messages are collected even when they are not logged, so the result does not depend
            // on writeToLog.
            if (writeToLog)
                foreach (string message in missing)
                {
                    LogFileNewLine(1);
                    LogFileText(message, 0);
                }
            return missing.Count == 0;
        }

        /// <summary>
        /// For dynamic load cases of units whose sea pressures are to be given by the user
        /// (drilling, well intervention, production and storage units, special operations), warns
        /// when none are given, so the rule pressures are used.
        /// </summary>
        private void CheckIfUserDefinedDynamicPressureAreNotGivenIfRelevant(CLoadCondition csisLc)
        {
            // Static conditions return before the unit type is looked at.
            if (csisLc == null || !GetCSISLoadConditionIsDynamic(csisLc))
                return;
            var rules = ShipHM.ApplicableRules;
            // Only the four kinds of unit tested here are checked; for any other ship, no warning
            // is given.
            if (!rules.IsDrillingUnit && !rules.IsWellInterventionUnit && !rules.IsProductionAndStorageUnit && !rules.SpecialOperationsApplicable)
                return;
            var rows = csisLc.GetCDynamicSeaPressureRows();
            // A null array and an empty one are treated the same way.
            if (rows == null || rows.Length == 0)
            {
                LogFileNewLine(1);
                LogFileText("WARNING: Dynamic sea pressures are not specified for Load condition " + csisLc.mName + ". Will use rule dynamic sea pressure for this load case.", 1);
            }
        }

        /// <summary>
        /// Gravity of the current XML load condition in ship axes: straight down when upright; a
        /// heel of theta degrees (positive lifting the +y side, as the static sea pressure takes
        /// it) turns it to (0, -g sin theta, -g cos theta).
        /// </summary>
        private void AppendGravityLoad(double heelAngleInDegrees)
        {
            // Converts degrees to radians. A 10° heel with Gravity 9.81 gives y = −9.81 × 0.1736 =
            // −1.70 and z = −9.81 × 0.9848 = −9.66 before accelerationRULEtoXML is applied.
            double theta = heelAngleInDegrees * Math.PI / 180.0;
            // Each call appends a new gravity entry to _xmlCurrentLC, so a second call for the
            // same condition adds a second entry.
            var g = _xmlCurrentLC.GravityLoad.Append().g.Append();
            g.X.Value = 0.0;
            g.Y.Value = -accelerationRULEtoXML(Gravity * Math.Sin(theta));
            g.Z.Value = -accelerationRULEtoXML(Gravity * Math.Cos(theta));
        }

        /// <summary>
        /// Writes the side/bottom (or, for the extreme sea scenario, the exposed deck) sea
        /// pressure as a script function when GeniE 8.5 or newer is installed; returns false
        /// otherwise, so the caller writes a pressure grid. The side/bottom and deck scripts share
        /// one external sea pressure load, created on first use.
        /// </summary>
        private bool GetExternalSeaPressureAsJavaScript(bool isDeckPressure, HSRLoadScenarioEnum loadScenarioHsr, HSRLoadCaseEnum loadCase,
            DNVRV5LoadingCondition loadCondition, ref ExternalSeaPressureLoadType externalSeaPressureLoad)
        {
            // Below GeniE 8.5, nothing is appended and false is returned; isFileOlder only chooses
            // which hint is logged.
            if (!FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled("GeniE", "8.5", out string geniEVersion, out bool isFileOlder))
            {
                LogFileText("Info: Sea pressure loads exported as pressure points", 1);
                if (isFileOlder)
                    LogFileText("Please be aware that newest version of GeniE must be selected in Application Version Manager in order to get the newest java script sea pressure loads", 1);
                else
                    LogFileText("Please be aware that there are newer version of GeniE that support java script sea pressure loads. Current version on this Pc: " + geniEVersion, 1);
                return false;
            }

            // The cast keeps the numeric value, so the two enums must number their scenarios
            // alike.
            var loadScenario = (CSRHLoadScenarioEnum)loadScenarioHsr;
            bool isFatigue = loadScenarioHsr == HSRLoadScenarioEnum.Fatigue;
            // Green sea pressure on the exposed deck belongs to the extreme sea scenario only.
            if (isDeckPressure && loadScenario != CSRHLoadScenarioEnum.ExtremeSea_SD)
                return true;

            // The shared load is created only while the ref variable is null. Passing the same
            // variable to the side/bottom call and the deck call puts both scripts in one element.
            if (externalSeaPressureLoad == null)
                externalSeaPressureLoad = _xmlCurrentLC.ExternalSeaPressureLoad.Append();

            // The script class depends on the rule flag; the objects set on it here are passed
            // again as arguments in the calls below.
            CommonSeaPressureScript seaPressureScript = ShipHM.ApplicableRules.IsMelvenix_IACS
                ? new MELVENIX_IACSFEMCommands_SeaPressureScript()
                : new GALRETOFEMCommands_SeaPressureScript();
            seaPressureScript.ruleClient = RuleClient;
            seaPressureScript.rlsdef = Getrlsdef();
            seaPressureScript.HSRCommon = GetHSRCommon();
            seaPressureScript.HSRDesignLoads = GetHSRDesignLoads();
            var minPoint = new Vector();
            var maxPoint = new Vector();
            // Only the x extents of the model's bounding box are used by the script builders
            // below.
            GetXMLModelBoundingBox(minPoint, maxPoint);

            string script;
            GridPressurePointBasisType pressurePoints;
            if (!isDeckPressure)
            {
                script = seaPressureScript.GetScriptForExternalPressurePex(loadCase, loadScenario, this, ShipHM, loadCondition.HeelAngle, _rlsdef,
                    RuleClient, Getrlsdef(), GetHSRCommon(), GetHSRDesignLoads(), HgCmd, minPoint.x, maxPoint.x, isFatigue);
                pressurePoints = externalSeaPressureLoad.SideBottomPressure.Append();
            }
            else
            {
                script = new GALRETOFEMCommands_DeckPressureScript(seaPressureScript).GetScriptForGreenSeaLoadPd(loadCase, loadScenario, this, ShipHM,
                    _rlsdef, HgCmd, minPoint.x, maxPoint.x, isFatigue);
                pressurePoints = externalSeaPressureLoad.DeckPressure.Append();
            }

            // The script goes as base64 of its UTF-8 bytes in a CDATA section, with a readable
            // copy in a comment.
            var function = pressurePoints.JSFunction.Append();
            XmlDocument doc = pressurePoints.Node.OwnerDocument;
            function.Node.AppendChild(doc.CreateCDataSection(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(script))));
            function.Encoding.Value = "base64";

            // Static is renamed Harbour only in the title text; the script itself is unchanged.
            string loadCaseText = HSRLoadCase.ShortText(loadCase);
            if (loadCaseText == "Static")
                loadCaseText = "Harbour";
            string title = loadCaseText + (isDeckPressure ? " Green sea deck" : " sea") + " pressure for " + (isFatigue ? "fatigue" : "strength") + " assessment according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5";
            // The markers are added after the base64 has been encoded, so they appear only in the
            // readable comment, not in the encoded function.
            script = "// ++++++ begin of JS function for " + title + " ++++++ \n" + script + "// ++++++ end of JS function for " + title + " ++++++ \n";
            externalSeaPressureLoad.Node.AppendChild(doc.CreateComment(" This is readable text for the base64 Java script function above: \n" + script));
            return true;
        }

        /// <summary>
        /// The sea pressure grid of one kind (1: side and bottom, 2: exposed deck) with the
        /// pressure at every grid point, x outermost and z innermost. Deck pressures belong to the
        /// extreme sea scenario only.
        /// </summary>
        private void GetExternalSeaPressureMatrixWithLoads(int pos, HSRLoadScenarioEnum loadScenario, HSRLoadCaseEnum loadCase, DNVRV5LoadingCondition loadCondition,
            double xAft, double xFwd, out List<double> xPositions, out List<double> yPositions, out List<double> zPositions, out List<double> pressures)
        {
            xPositions = new List<double>();
            yPositions = new List<double>();
            zPositions = new List<double>();
            pressures = new List<double>();

            // pos 1 builds the side and bottom grid. Any other pos builds the exposed deck grid,
            // but only in the extreme sea scenario; otherwise every list stays empty and the
            // caller sees zero pressure.
            if (pos == 1)
                GetExternalSeaPressureMatrix(xPositions, yPositions, zPositions, GetCSISLoadConditionIsDynamic((int)loadCase), loadCondition.HeelAngle, xAft, xFwd);
            else if (loadScenario == HSRLoadScenarioEnum.Seagoing_Ex)
                GetExternalSeaPressureOnExposedDeckMatrix(xPositions, yPositions, zPositions, xAft, xFwd);

            var wlBreadthAtX = new List<double>();
            var yDCAtX = new List<double>();
            var zDCAtX = new List<double>();
            // Waterline breadth and deck corner y and z are looked up once per x position, at the
            // condition's draught.
            GetWaterlineAndDeckCornerData(xPositions, GetDraught(), wlBreadthAtX, yDCAtX, zDCAtX);

            var xs = new List<double>();
            var ys = new List<double>();
            var zs = new List<double>();
            var wlBreadth = new List<double>();
            var yDC = new List<double>();
            var zDC = new List<double>();
            // Expands the axes into every grid point. For 3 x, 2 y and 4 z values there are 24
            // points, with point (i, j, k) at index (i × 2 + j) × 4 + k, and the per-x values
            // repeat for all 8 points of each x.
            for (int i = 0; i < xPositions.Count; i++)
                foreach (double y in yPositions)
                    foreach (double z in zPositions)
                    {
                        xs.Add(xPositions[i]);
                        ys.Add(y);
                        zs.Add(z);
                        wlBreadth.Add(wlBreadthAtX[i]);
                        yDC.Add(yDCAtX[i]);
                        zDC.Add(zDCAtX[i]);
                    }

            // Side and bottom pressures use only the waterline breadth; deck pressures also use
            // the deck corner position.
            if (pos == 1)
                GetExternalSeaPressures(xs, ys, zs, wlBreadth, pressures);
            else
                GetExternalSeaPressuresOnExposedDeck(xs, ys, zs, wlBreadth, yDC, zDC, pressures);
        }

        /// <summary>The distinct x, y and z values of a pressure grid, in XML units.</summary>
        private void AppendXmlGridPositions(GridPressurePointBasisType gridPressurePointBasis, List<double> x, List<double> y, List<double> z)
        {
            // Writes one Grid element with the three axes, each converted from global to XML
            // coordinates by its own function.
            var grid = gridPressurePointBasis.Grid.Append();
            AppendGridValues(grid.XValues.Append(), x, xGLOBALtoXML);
            AppendGridValues(grid.YValues.Append(), y, yGLOBALtoXML);
            AppendGridValues(grid.ZValues.Append(), z, zGLOBALtoXML);
        }

        private static void AppendGridValues(GridValuesType values, List<double> globals, Func<double, double> toXml)
        {
            // The count written equals the number of values that follow, which are written in list
            // order without sorting or removing duplicates.
            values.NumberOfValues.Value = globals.Count;
            foreach (double value in globals)
                values.Val.Append().Val.Value = toXml(value);
        }

        /// <summary>
        /// Patran session of one load condition: a load case with the external sea pressure and
        /// green sea pressure fields, and the liquid loads of its compartments. Bulk cargo and
        /// container loads are not exported to Patran, and equipment spaces carry none.
        /// </summary>
        private void CreatePatranLoadCondition(StreamWriter sessionFile, CLoadCondition csisLC, double xAft, double xFwd)
        {
            // Writes nothing when the session or the condition is null.
            if (sessionFile == null || csisLC == null)
                return;

            var loadCondition = new DNVRV5LoadingCondition(csisLC, ShipHM);
            string name = GetCSISLoadConditionName(csisLC);
            HSRLoadScenarioEnum loadScenario = GetCSISLoadConditionLoadScenario(csisLC);
            var loadCase = (HSRLoadCaseEnum)GetCSISLoadConditionLoadCase(csisLC);
            // The loading condition data is set before any of the pressures below are computed.
            SetLoadingConditionData(csisLC);

            WritePatranRegionCommentLine(sessionFile);
            sessionFile.WriteLine("$ Loading condition: " + name);
            WritePatranRegionCommentLine(sessionFile);
            sessionFile.WriteLine("");
            // The command is split over two lines, the first ending with the @ continuation mark.
            sessionFile.WriteLine("loadcase_create2(\"" + name + "\", \"Static\", \"NH loadcase\", 1.0,[\"\"] @");
            sessionFile.WriteLine(",[0],[0.], \"\", 0.0, TRUE)");

            // i = 1 writes the sea pressure field, tagged SP, and i = 2 writes the green sea
            // field, tagged GS.
            for (int i = 1; i <= 2; i++)
            {
                GetExternalSeaPressureMatrixWithLoads(i, loadScenario, loadCase, loadCondition, xAft, xFwd,
                    out List<double> x, out List<double> y, out List<double> z, out List<double> p);
                // An empty grid, or one whose pressures are all zero, is skipped, so conditions
                // outside the extreme sea scenario get no green sea field.
                if (p.Sum(value => Math.Abs(value)) <= 0.0)
                    continue;
                string loadType = i == 1 ? "SP" : "GS";
                sessionFile.WriteLine("");
                WritePatranRegionCommentLine(sessionFile);
                sessionFile.WriteLine(i == 1 ? "$ External sea pressure" : "$ Green sea loads");
                WritePatranRegionCommentLine(sessionFile);
                Write3DTableFieldToPatran(sessionFile, CreatePatranPressureFieldName(name, loadType), x, y, z, p);
                WritePatranPressureLoad(sessionFile, name, loadType);
            }

            // A null row array is treated as having no compartment loads.
            foreach (CCompLoad compLoad in csisLC.GetCCompLoadRows() ?? new CCompLoad[0])
            {
                // The listed types only break; every load type not listed goes to the liquid
                // export.
                switch ((CompLoadTypeEnum)GetCSISCompartmentLoadType(compLoad))
                {
                    case CompLoadTypeEnum.Undefined:
                    case CompLoadTypeEnum.Void:
                    case CompLoadTypeEnum.Bulk:
                    case CompLoadTypeEnum.Ore:
                    case CompLoadTypeEnum.HeavyBulk:
                    case CompLoadTypeEnum.ContainerLoad:
                    case CompLoadTypeEnum.Equipment:
                        break;
                    default:
                        CreatePatranLiquidLoad(sessionFile, compLoad, csisLC);
                        break;
                }
            }
            sessionFile.WriteLine("");
        }

        /// <summary>
        /// The liquid pressure of one compartment load in the current XML load condition, as a
        /// script function: vapour loads get their valve pressure, flooded compartments the damage
        /// waterline head, fatigue conditions the fatigue pressure; strength conditions the
        /// static head to the filling height with the constant term of the scenario (valve
        /// setting, design pressure, air pipe head at overfilling, test head) and, in dynamic
        /// conditions, the acceleration term about the reference point.
        /// </summary>
        internal void CreateXMLLiquidLoad(CCompLoad csisCompLoad, CLoadCondition csisLoadCondition)
        {
            // Returns without writing anything when the load, its compartment or the compartment's
            // XML counterpart is missing or invalid.
            if (csisCompLoad == null)
                return;
            CCompartment csisComp = GetCSISCompartmentLoadCompartment(csisCompLoad);
            if (!IsCsisCompartmentValid(csisComp))
                return;
            CompartmentType xmlComp = CompCmd.GetXMLCompartment(csisComp);
            if (!IsXmlCompartmentValid(xmlComp, csisComp))
                return;

            string compName = FEMCommands_Compartments.GetCSISCompartmentName(csisComp);
            var loadType = (CompLoadTypeEnum)GetCSISCompartmentLoadType(csisCompLoad);
            HSRLoadScenarioEnum scenario = GetCSISLoadConditionLoadScenario(csisLoadCondition);
            bool isFatigue = scenario == HSRLoadScenarioEnum.Fatigue;
            // Runs before the branches, so the acceleration check applies to every load type,
            // vapour and flooded included.
            CheckIfUserDefinedAccelerationsAreNotGivenIfRelevant(csisCompLoad);

            // Vapour and flooded loads are tested before the fatigue branch, so a flooded load in
            // a fatigue condition still gets the flooded head.
            if (loadType == CompLoadTypeEnum.Vapour)
            {
                CreateXmlVapourLoad(csisCompLoad, csisLoadCondition, xmlComp, compName, isFatigue);
                return;
            }
            if (loadType == CompLoadTypeEnum.Flooded || loadType == CompLoadTypeEnum.GasCarrierFlooded)
            {
                CreateXmlFloodedLiquidLoad(csisCompLoad, csisLoadCondition, xmlComp, compName);
                return;
            }
            var compData = new DNVRV5CompartmentData(ShipHM, csisComp, false);
            if (isFatigue)
            {
                CreateXMLFatigueLiquidLoad(csisCompLoad, csisComp, xmlComp, loadType, compData, csisLoadCondition);
                return;
            }

            var compType = (CSRCompartmentTypeEnum)FEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp);
            bool isDynamic = GetCSISLoadConditionIsDynamic(csisLoadCondition);
            double density = GetCSISCompartmentLoadDensity(csisCompLoad);
            double densityFactor = GetCSISCompartmentLoadDensityFactor(csisCompLoad);
            // A zero or negative density factor is replaced by 1, which leaves the pressure
            // unscaled.
            if (densityFactor <= 0.0)
                densityFactor = 1.0;

            // Filling height: the top of the compartment, except where the load gives its own for
            // partly filled holds and liquefied bulk cargo (and IGC cargo tanks).
            double zTop = CompCmd.GetXMLCompartmentFillHeightFromBoundingBox(xmlComp);
            double specifiedHeight = GetCSISCompartmentLoadFillingHeight(csisCompLoad);
            bool partlyFilledHold = loadType == CompLoadTypeEnum.BALLAST_WATER_IN_HOLDS || loadType == CompLoadTypeEnum.Ore ||
                loadType == CompLoadTypeEnum.BCLIQ1 || loadType == CompLoadTypeEnum.BCLIQ2 || loadType == CompLoadTypeEnum.BCLIQ2_R;
            bool igcCargo = ShipHM.ApplicableRules.IsIgcLoadsToBeIncluded && (loadType == CompLoadTypeEnum.CHEMICAL_CARGO || loadType == CompLoadTypeEnum.Oil);
            // The given height counts only when it is positive: an ore load given 12.5 m uses
            // z_top = 12.5, while one given 0 keeps the bounding box top.
            if ((partlyFilledHold || igcCargo) && specifiedHeight > 0.0)
                zTop = specifiedHeight;

            // The valve counts only when it both applies and is enabled; without it, ppv is 0.
            bool valve = compData.IsPressureValveApplicable && compData.IsPressureValveEnabled;
            double ppv = valve ? GetCSISCompartmentLoadPressureValveSettingS(csisCompLoad) : 0.0;
            // The warning appears only when the valve counts and its setting is below 25 kN/m2.
            if (valve && ppv < 25.0)
                LogFileText("Warning: vapour pressure might be below rule value, Please see Pt.3 Ch.4, Sec.6 [1.2.3] and specific rules for ship type. Ppv specified ", ppv.ToString(CultureInfo.CurrentCulture), "kN/m2", 1);

            // The constant pressure of the scenario, as in the Patran export.
            double p0 = 0.0;
            string p0Source = "";
            double zST = 0.0;
            // Testing sets z_ST and leaves p0 at zero, so no P0 term is written for it.
            switch (scenario)
            {
                case HSRLoadScenarioEnum.Testing:
                    zST = GetzST(csisComp, csisCompLoad);
                    break;
                case HSRLoadScenarioEnum.Harbour_S:
                case HSRLoadScenarioEnum.Flooding_S:
                case HSRLoadScenarioEnum.SpecialOperation_S:
                    p0 = valve ? ppv : GetP0(compData);
                    p0Source = valve ? "Pressure valve setting" : "Design pressure";
                    break;
                case HSRLoadScenarioEnum.Overfilling:
                    if (compType == CSRCompartmentTypeEnum.DoubleBottom || compType == CSRCompartmentTypeEnum.DoubleSide)
                    {
                        // Takes the head from z_top up to the air pipe top, never negative, plus
                        // the overpumping pressure. With density 1.025 t/m3, Gravity 9.81, air
                        // pipe top 25 m and z_top 20 m, the head gives 1.025 × 9.81 × 5 = 50.3
                        // kN/m2 before the overpumping term is added.
                        p0 = density * Gravity * Math.Max(compData.TopOfAirPipe - zTop, 0.0) + compData.OverpumpingPressure;
                        p0Source = "Head to top of air pipe and overpumping pressure";
                    }
                    else
                    {
                        p0 = valve ? ppv : GetP0(compData);
                        p0Source = valve ? "Pressure valve setting" : "Design pressure";
                    }
                    break;
                default:
                    // Every other scenario takes the valve setting, which is 0 without a valve, so
                    // no P0 term is written in that case.
                    p0 = ppv;
                    p0Source = "Pressure valve setting";
                    break;
            }

            // Accelerations at the centre of gravity and the reference point of the dynamic term.
            GetCentreOfGravityOfCompartment(csisComp, xmlComp, out double xCog, out double yCog, out double zCog);
            double ax = 0.0, ay = 0.0, az = 0.0;
            // Accelerations are computed only for dynamic conditions and stay zero otherwise.
            if (isDynamic)
                GetAccelerationsRuleLoad(csisLoadCondition, xCog, yCog, zCog, ref ax, ref ay, ref az);
            GetCsisReferencePointSettings(csisCompLoad.GetCCompLoadAttrRows().FirstOrDefault(), out HsrReferencePointCalcEnum refOption,
                out double refX, out double refY, out double refZ);
            var refPoint = new Vector(refX, refY, refZ);
            string errorDescription = "";
            // Specified keeps the point from the settings, and GenieCalc leaves the point to
            // GeniE. Every other option computes it here, and only in dynamic conditions.
            if (isDynamic && refOption != HsrReferencePointCalcEnum.GenieCalc && refOption != HsrReferencePointCalcEnum.Specified)
            {
                if (refOption == HsrReferencePointCalcEnum.CalculateFlameArrestorReferencePoint)
                {
                    refPoint = CalculateReferencePoint(xmlComp, ax, ay, az, zTop, ref errorDescription);
                    // When no point is found, a default point from the bounding box and z_top is
                    // used, and an error is noted for the log.
                    if (refPoint == null)
                    {
                        var bbMin = new Vector();
                        var bbMax = new Vector();
                        CompCmd.GetXMLCompartmentBoundingBox(xmlComp, bbMin, bbMax);
                        refPoint = DefaultRefPoint(bbMin, bbMax, zTop);
                        errorDescription = "ERROR: Was not able to calculate reference point for compartment " + compName + " properly";
                    }
                }
                else
                {
                    compData.ReferencePoint(ax, ay, az, out double x0, out double y0, out double z0);
                    // The rule point is moved in x by Lbp − L: x0 = 100 m with Lbp 200 m and L 198
                    // m gives 102 m. Oil cargo tanks and cargo holds take z_top as z.
                    refPoint = new Vector(x0 + (ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L), y0,
                        compType == CSRCompartmentTypeEnum.OilCargoTank || compType == CSRCompartmentTypeEnum.CargoHold ? zTop : z0);
                }
            }

            // The XML compartment load and liquid load are appended before the script is built,
            // and the script is then placed under liquidLoad.
            CompartmentLoadType xmlCompLoad = AppendAndReturnXmlCompartmentLoad(xmlComp);
            LiquidCargoLoadType liquidLoad = AppendAndReturnXmlLiquidCargoLoad(xmlCompLoad, density, loadType);

            string xPos = "x", yPos = "y", zPos = "z";
            string js = "";
            // With GeniE's reference point, the script is a function whose arguments supply the
            // coordinates, the reference point and the accelerations; otherwise it is a bare body
            // using x, y and z.
            bool genieReferencePoint = isDynamic && refOption == HsrReferencePointCalcEnum.GenieCalc;
            if (genieReferencePoint)
            {
                // GeniE finds the reference point and passes it with the accelerations.
                AppendAccelerationVectorToLiquidLoad(liquidLoad, ax, ay, az);
                js += "function(x,y,z,x0,y0,z0,aX,aY,aZ) \n{\n";
            }
            else
            {
                // When the global origin is not at the XML origin, coordinates are measured from
                // it: XGlobalToXmlInMeter(0.0) = 5 makes the script use (x - 5 m). When the offset
                // is below 1e-6, the plain axis name is kept.
                xPos = ShiftedCoordinate("x", XGlobalToXmlInMeter(0.0));
                yPos = ShiftedCoordinate("y", YGlobalToXmlInMeter(0.0));
                zPos = ShiftedCoordinate("z", ZGlobalToXmlInMeter(0.0));
            }
            js += "// Gravity acceleration according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 1:\n";
            js += "g = " + Js(Gravity) + " m/s2;\n";
            js += "// Density of liquid according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 Symbols:\n";
            // Density is held in t/m3 and written in kg/m3, so 1.025 becomes 1025.
            js += "rho = " + Js(density * 1000) + " kg/m3;\n";
            js += "// Highest point of the liquid according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 Symbols:\n";
            js += "z_top = " + Js(zTop) + " m;\n";
            if (scenario == HSRLoadScenarioEnum.Testing)
            {
                js += "// Test head to the top of the air pipe or overflow according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.2.4]:\n";
                js += "z_ST = " + Js(zST) + " m;\n";
                // The test head uses a fixed 10 kN/m3 instead of rho × g.
                js += "Pls = 10 kN/m3 * (z_ST - " + zPos + ");\n";
            }
            else
            {
                js += "// Static liquid pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.2]:\n";
                // The density factor scales the static term only in dynamic conditions with a
                // valve; f_dens is always applied in the dynamic term.
                js += "Pls = " + (isDynamic && valve ? Js(densityFactor) + " * " : "") + "rho * g * (z_top - " + zPos + ");\n";
            }
            string total = "Pls";
            // P0 enters the sum only when it is nonzero.
            if (Math.Abs(p0) > 0.0)
            {
                js += "// " + p0Source + ":\n";
                js += "P0 = " + Js(p0) + " kN/m2;\n";
                total += " + P0";
            }
            if (isDynamic)
            {
                // With GeniE's point, the accelerations and reference point arrive as function
                // arguments, so they are not declared in the script.
                if (!genieReferencePoint)
                {
                    js += "// Accelerations according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 [3.2]:\n";
                    js += "aX = " + Js(ax) + " m/s2;\naY = " + Js(ay) + " m/s2;\naZ = " + Js(az) + " m/s2;\n";
                    js += "// Reference point according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.3.1]:\n";
                    js += "x0 = " + Js(refPoint.x) + " m;\ny0 = " + Js(refPoint.y) + " m;\nz0 = " + Js(refPoint.z) + " m;\n";
                }
                js += "// Density factor and ullage factors:\n";
                js += "f_dens = " + Js(densityFactor) + ";\n";
                js += "f_ull_l = " + Js(GetUllageFactorLongitudinal(compType)) + ";\n";
                js += "f_ull_t = " + Js(GetUllageFactorTransverse(compType)) + ";\n";
                js += "// Dynamic liquid pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.3.1]:\n";
                js += "Pld = f_dens * rho * (f_ull_l * aX * (x0 - " + xPos + ") + f_ull_t * aY * (y0 - " + yPos + ") + aZ * (z0 - " + zPos + "));\n";
                total += " + Pld";
            }
            else
            {
                // Static conditions add at most one more term: collision takes precedence, and the
                // heel term is added only when there is no collision and the heel is nonzero.
                var lc = new DNVRV5LoadingCondition(csisLoadCondition, ShipHM);
                if (lc.AdditionalLoadingConditionType == AdditionalDesignLoadTypeEnum.Collision)
                {
                    var bbMin = new Vector();
                    var bbMax = new Vector();
                    CompCmd.GetXMLCompartmentBoundingBox(xmlComp, bbMin, bbMax);
                    js += "// Collision: the liquid is pressed forward from the aft end of the compartment:\n";
                    js += "a_coll = " + Js(lc.CollisionLongitudinalAccelerationFactor) + " * g;\n";
                    js += "x_aft = " + Js(bbMin.x) + " m;\n";
                    // The collision pressure is zero at the compartment's aft end, bbMin.x, and
                    // grows linearly forward from there.
                    js += "Pcoll = rho * a_coll * (" + xPos + " - x_aft);\n";
                    total += " + Pcoll";
                }
                else if (Math.Abs(lc.HeelAngle) > 0)
                {
                    js += "// Static heel:\n";
                    js += "theta = " + Js(lc.HeelAngle) + " * Math.PI / 180.0;\n";
                    // With a positive heel, this term is positive for negative y and negative for
                    // positive y.
                    js += "Pheel = -rho * g * " + yPos + " * Math.sin(theta);\n";
                    total += " + Pheel";
                }
            }
            js += "// Total liquid pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.1.1]:\n";
            js += "P = " + total + ";\n";
            // Negative totals are cut to zero, so the function never returns a negative pressure.
            js += "if( P < 0.0 MPa)\n   return 0.0 MPa;\nelse\n   return P;\n";
            // Closes the brace, which is opened only in the function form.
            if (genieReferencePoint)
                js += "}\n";

            LoadFunctionType normalPressure = liquidLoad.NormalPressure.Append();
            var function = normalPressure.JSFunction.Append();
            XmlDocument doc = normalPressure.Node.OwnerDocument;
            // The script is encoded as base64 of its UTF-8 bytes, like the sea pressure script,
            // with the readable copy added after it as a comment.
            function.Node.AppendChild(doc.CreateCDataSection(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(js))));
            function.Encoding.Value = "base64";
            string title = "Compartment " + compName + ": JS function for liquid pressure for strength assessment according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1]";
            liquidLoad.Node.AppendChild(doc.CreateComment(" This is readable text for the base64 Java script function above: \n// ++++++ begin of " + title + " ++++++ \n" + js + "// ++++++ end of " + title + " ++++++ \n"));
            SetXmlReferencePointToOriginForJavaScriptLoads(liquidLoad);
            // Only cargo holds have their pressure loads at the hatch covers excluded.
            if (compType == CSRCompartmentTypeEnum.CargoHold)
                ExcludePressureLoadsAtHatchCovers(xmlComp, liquidLoad);
            CreateXmlCargoTemperatureLoad(csisCompLoad, xmlCompLoad);

            LogFileNewLine(2);
            LogFileHeader2("Compartment load", 1);
            LogFileText("Compartment", compName, "", 0);
            LogFileText("Load type", CompLoadType.ShortText(loadType), "", 0);
            LogFileDouble("Density", density, "t/m^3", 3, 0);
            LogFileDouble("Filling height, Ztop", zTop, "m", 3, 0);
            if (Math.Abs(p0) > 0.0)
                LogFileDouble(p0Source, p0, "kN/m2", 3, 0);
            if (isDynamic)
            {
                LogFileText("Accelerations in COG of compartment", "", "", 0);
                LogFileDouble("   ax", ax, "m/s^2", 4, 0);
                LogFileDouble("   ay", ay, "m/s^2", 4, 0);
                LogFileDouble("   az", az, "m/s^2", 4, 0);
                // errorDescription is set only when the reference point search above fails.
                if (errorDescription != "")
                    LogFileText(errorDescription, 1);
                if (!genieReferencePoint)
                {
                    LogFileText("Reference point for calculation of dynamic pressure", 0);
                    LogFileText("   x0", mToFrameNo(refPoint.x), "", 0);
                    LogFileDouble("   y0", refPoint.y, "m", 3, 0);
                    LogFileDouble("   z0", refPoint.z, "m", 3, 0);
                }
            }
        }

        /// <summary>
        /// Invariant culture keeps a dot as the decimal separator whatever the machine's culture.
        /// The format allows up to 15 decimals, drops trailing zeros and uses no grouping, so
        /// 1025.0 gives 1025 and 0.1 gives 0.1.
        /// </summary>
        private static string Js(double value) => value.ToString("0.###############", CultureInfo.InvariantCulture);

        /// <summary>A script coordinate measured from the global origin where the XML origin lies elsewhere.</summary>
        private static string ShiftedCoordinate(string axis, double xmlOfGlobalOrigin) =>
            Math.Abs(xmlOfGlobalOrigin) > 1.0E-06 ? "(" + axis + " - " + Js(xmlOfGlobalOrigin) + " m)" : axis;
    }
}
