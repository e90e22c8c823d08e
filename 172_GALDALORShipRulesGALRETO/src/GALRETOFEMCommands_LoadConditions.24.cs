using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.GALRETO;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using CompType = GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum;


// ********************************************************************
// *****************************  FEMCommands_LoadConditions *******
// ********************************************************************
namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    /// These are Ship Rules Approved FEM Commands
    ///
    /// Do not made any changes to this file
    /// </summary>
    ///
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        #region Functions related to pressure matrix and Ice Load

        /// <summary>
        /// Collects the x positions at which the sea pressure matrix is evaluated for the current
        /// load case. The list always gets xAft and xFwd, then interval ends inside that range,
        /// then dense points over the static waterline intervals. It comes back sorted, with
        /// near-duplicates removed. Existing entries in xPositions are kept and take part in the
        /// final sort and merge.
        /// </summary>
        private void GetSeaPressureXPositions(double xAft, double xFwd, List<double> xPositions)
        {
            if (xPositions == null) return;

            xPositions.Add(xAft);
            xPositions.Add(xFwd);

            int lc = GetLoadCase();
            double NormalizedOneHundredYearWaveHeight = GetfT();

            double L = ShipHM.MainDimensions.L;
            // The fractions of L below are measured from xRefAft, not from the aft perpendicular.
            // For example, with Lbp = 200 and L = 196, xRefAft = 4, so 0.3 * L maps to x = 62.8.
            double xRefAft = ShipHM.MainDimensions.Lbp - L;

            // Is there anything going on in the bow area?
            bool flareImmersed = HgCmd.HasVaryingHullGeometry(xAft, xFwd, GetDraught());

            List<double> xSbfStart = new List<double>();
            List<double> xSbfEnd = new List<double>();
            List<double> xStaticStart = new List<double>();
            List<double> xStaticEnd = new List<double>();

            // Load cases come in pairs or groups that share one layout. A load case number not
            // listed here adds no interval ends and no static intervals, so only xAft and xFwd are
            // returned.
            switch (lc)
            {
                case 1:
                case 2: // z_fwd
                    xSbfStart.Add(0.3 * L + xRefAft);
                    xSbfEnd.Add(0.7 * L + xRefAft);
                    xSbfStart.Add(0.15 * L + xRefAft);
                    xSbfEnd.Add(0.7 * L + xRefAft);
                    // These bounds move aft as the value from GetfT grows. For example, with a
                    // value of 0.8 the band becomes 0.22 L to 0.27 L from xRefAft.
                    xSbfStart.Add((0.3 - 0.1 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    xSbfEnd.Add((0.35 - 0.1 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    xSbfStart.Add((0.8 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    xSbfEnd.Add((0.9 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    if (flareImmersed)
                    {
                        xStaticStart.Add((0) * L + xRefAft);
                        xStaticEnd.Add((1) * L + xRefAft);
                    }
                    else
                    {
                        xStaticStart.Add((0.3 - 0.1 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                        xStaticEnd.Add((0.35 - 0.1 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                        xStaticStart.Add((0.8 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                        xStaticEnd.Add((0.9 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    }
                    break;
                case 3:
                case 4: //z_sea
                    xSbfStart.Add(0.15 * L + xRefAft);
                    xSbfEnd.Add(0.7 * L + xRefAft);
                    xSbfStart.Add((0.3 - 0.1 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    xSbfEnd.Add((0.5 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    xSbfStart.Add((0.8 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    xSbfEnd.Add((0.9 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    if (flareImmersed)
                    {
                        xStaticStart.Add((0) * L + xRefAft);
                        xStaticEnd.Add((1) * L + xRefAft);
                    }
                    else
                    {
                        xStaticStart.Add((0.3 - 0.1 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                        xStaticEnd.Add((0.5 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                        xStaticStart.Add((0.8 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                        xStaticEnd.Add((0.9 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    }
                    break;
                case 5:
                case 6://x
                    xSbfStart.Add(0.2 * L + xRefAft);
                    xSbfEnd.Add(0.9 * L + xRefAft);
                    xSbfStart.Add((0.35 - 0.1 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    xSbfEnd.Add((0.5 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    xSbfStart.Add((0.75) * L + xRefAft);
                    xSbfEnd.Add((0.8) * L + xRefAft);
                    if (flareImmersed)
                    {
                        xStaticStart.Add((0) * L + xRefAft);
                        xStaticEnd.Add((1) * L + xRefAft);
                    }
                    else
                    {
                        xStaticStart.Add((0.35 - 0.1 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                        xStaticEnd.Add((0.5 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                        xStaticStart.Add((0.75) * L + xRefAft);
                        xStaticEnd.Add((0.8) * L + xRefAft);
                    }
                    break;
                case 11:
                case 12:
                case 13:
                case 14: // seaway
                    xSbfStart.Add(0.3 * L + xRefAft);
                    xSbfEnd.Add(0.7 * L + xRefAft);
                    break;
                case 15:
                case 16:
                case 17:
                case 18: // seaway
                    xSbfStart.Add(0.2 * L + xRefAft);
                    xSbfEnd.Add(0.4 * L + xRefAft);
                    xSbfStart.Add(0.5 * L + xRefAft);
                    xSbfEnd.Add(0.7 * L + xRefAft);
                    xSbfStart.Add(0.8 * L + xRefAft);
                    xSbfEnd.Add(0.9 * L + xRefAft);
                    if (flareImmersed)
                    {
                        xStaticStart.Add((0) * L + xRefAft);
                        xStaticEnd.Add((1) * L + xRefAft);
                    }
                    else
                    {
                        xStaticStart.Add((0) * L + xRefAft);
                        xStaticEnd.Add((0.4) * L + xRefAft);
                        xStaticStart.Add((0.5) * L + xRefAft);
                        xStaticEnd.Add((1) * L + xRefAft);
                    }
                    break;
                case 19:
                case 20:
                case 21:
                case 22: // -10 deg
                    xSbfStart.Add(0.3 * L + xRefAft);
                    xSbfEnd.Add(0.7 * L + xRefAft);
                    xSbfStart.Add(0.1 * L + xRefAft);
                    xSbfEnd.Add(0.2 * L + xRefAft);
                    xSbfStart.Add(0.35 * L + xRefAft);
                    xSbfEnd.Add(0.4 * L + xRefAft);
                    xSbfStart.Add(0.5 * L + xRefAft);
                    xSbfEnd.Add(0.55 * L + xRefAft);
                    xSbfStart.Add(0.6 * L + xRefAft);
                    xSbfEnd.Add(0.8 * L + xRefAft);
                    // This start has no matching end, so the start and end lists differ in length
                    // in this case. Only the static lists are paired by index further down.
                    xSbfStart.Add(0.85 * L + xRefAft);
                    xStaticStart.Add((0) * L + xRefAft);
                    xStaticEnd.Add((1) * L + xRefAft);
                    break;
            }


            // Add refinement positions along internal seaway wall.
            foreach (double xRelativeToAft in xSbfStart)
            {
                // The strict comparison leaves out points equal to xAft or xFwd, because both are
                // already in the list. Points outside the section are dropped.
                if ((xRelativeToAft > xAft) && (xRelativeToAft < xFwd))
                    xPositions.Add(xRelativeToAft);
            }
            foreach (double xRelativeToAft in xSbfEnd)
            {
                if ((xRelativeToAft > xAft) && (xRelativeToAft < xFwd))
                    xPositions.Add(xRelativeToAft);
            }

            // Add refinement positions along static waterline area.
            double distanceStep = 3;
            if (IsPatranExport)
                distanceStep = 15; // Dramatically reduced number of matrix points in order to avoid limitation in Patran interface of FEM software.
            // xStaticStart and xStaticEnd are always filled in pairs, so the same index gives one
            // interval.
            for (int i = 0; i < xStaticStart.Count; i++)
            {
                RefineSeaPressureMatrixPositions(xPositions, xStaticStart[i], xStaticEnd[i], distanceStep);
            }

            //clean up
            DoubleListSort(true, xPositions);
            DoubleListDeleteIdentical(0.1, xPositions);
        }


        /// <summary>
        /// This is the fatigue counterpart of GetSeaPressureXPositions, with its own interval
        /// layout per load case. The refinement step is always 3.0, whatever the export target.
        /// Only load cases 1, 2, 5, 6 and 15 to 18 add intervals; any other case returns just xAft
        /// and xFwd.
        /// </summary>
        private void GetSeaPressureXPositionsFatigue(double xAft, double xFwd, List<double> xPositions)
        {
            if (xPositions == null) return;

            xPositions.Add(xAft);
            xPositions.Add(xFwd);

            int lc = GetLoadCase();
            double NormalizedOneHundredYearWaveHeight = GetfT();

            double L = ShipHM.MainDimensions.L;
            double xRefAft = ShipHM.MainDimensions.Lbp - L;

            // Is there anything going on in the bow area?
            bool flareImmersed = HgCmd.HasVaryingHullGeometry(xAft, xFwd, GetDraught());

            List<double> xSbfStart = new List<double>();
            List<double> xSbfEnd = new List<double>();
            List<double> xStaticStart = new List<double>();
            List<double> xStaticEnd = new List<double>();
            switch (lc)
            {
                case 1:
                case 2:
                {
                    xSbfStart.Add(0.2 * L + xRefAft);
                    xSbfEnd.Add(0.6 * L + xRefAft);
                    xSbfStart.Add((0.3 - 0.1 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    xSbfEnd.Add((0.5 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    // Here the start moves aft twice as fast as the end as the value from GetfT
                    // grows. For example, with a value of 0.5 the band is 0.7 L to 0.8 L from
                    // xRefAft.
                    xSbfStart.Add((0.9 - 0.4 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    xSbfEnd.Add((0.9 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    if (flareImmersed)
                    {
                        xStaticStart.Add((0) * L + xRefAft);
                        xStaticEnd.Add((1) * L + xRefAft);
                    }
                    else
                    {
                        xStaticStart.Add((0) * L + xRefAft);
                        xStaticEnd.Add((0.5 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                        xStaticStart.Add((0.9 - 0.4 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                        xStaticEnd.Add((0.9 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    }
                } break;
                case 5:
                case 6:
                {
                    xSbfStart.Add(0.2 * L + xRefAft);
                    xSbfEnd.Add(0.9 * L + xRefAft);
                    xSbfStart.Add((0.35 - 0.1 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    xSbfEnd.Add((0.5 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    xSbfStart.Add((0.75) * L + xRefAft);
                    xSbfEnd.Add((0.9 - 0.1 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                    if (flareImmersed)
                    {
                        xStaticStart.Add((0) * L + xRefAft);
                        xStaticEnd.Add((1) * L + xRefAft);
                    }
                    else
                    {
                        xStaticStart.Add((0) * L + xRefAft);
                        xStaticEnd.Add((0.5 - 0.2 * NormalizedOneHundredYearWaveHeight) * L + xRefAft);
                        xStaticStart.Add((0.75) * L + xRefAft);
                        xStaticEnd.Add((1) * L + xRefAft);
                    }
                } break;
                case 15:
                case 16:
                case 17:
                case 18: // seaway
                {
                    xSbfStart.Add(0.2 * L + xRefAft);
                    xSbfEnd.Add(0.4 * L + xRefAft);
                    xSbfStart.Add(0.5 * L + xRefAft);
                    xSbfEnd.Add(0.7 * L + xRefAft);
                    xSbfStart.Add(0.8 * L + xRefAft);
                    xSbfEnd.Add(0.9 * L + xRefAft);
                    xStaticStart.Add((0) * L + xRefAft);
                    xStaticEnd.Add((1) * L + xRefAft);
                } break;
            }


            // Add refinement positions along internal seaway wall.
            foreach (double xRelativeToAft in xSbfStart)
            {
                if ((xRelativeToAft > xAft) && (xRelativeToAft < xFwd))
                    xPositions.Add(xRelativeToAft);
            }
            foreach (double xRelativeToAft in xSbfEnd)
            {
                if ((xRelativeToAft > xAft) && (xRelativeToAft < xFwd))
                    xPositions.Add(xRelativeToAft);
            }

            // Add refinement positions along static waterline area.
            for (int i = 0; i < xStaticStart.Count; i++)
            {
                RefineSeaPressureMatrixPositions(xPositions, xStaticStart[i], xStaticEnd[i], 3.0);
            }

            //clean up
            DoubleListSort(true, xPositions);
            DoubleListDeleteIdentical(0.1, xPositions);
        }

        /// <summary>
        /// For each entry of xPos, this appends exactly one value to each of wlBreadth, yDC and
        /// zDC. The three output lists therefore stay parallel to xPos, provided they start empty.
        /// If any list is null, nothing is added.
        /// </summary>
        private void GetWaterlineAndDeckCornerData(List<double> xPos, double draught, List<double> wlBreadth, List<double> yDC, List<double> zDC)
        {

            if (xPos == null || wlBreadth == null || yDC == null || zDC == null) return;

            foreach (double cur_xPos in xPos)
            {
                Vector p = HgCmd.GetWaterlineCurvePoint(cur_xPos, draught, 0.01);
                // The waterline point gives a half-breadth on one side, so the full breadth is
                // twice its absolute y. If no point is found, the moulded breadth B is used.
                if (p != null)
                    wlBreadth.Add(2 * Math.Abs(p.y));
                else
                    wlBreadth.Add(ShipHM.MainDimensions.B);

                Vector p2 = HgCmd.GetDeckCornerCurvePoint(cur_xPos);
                // If no deck corner is found, the fallback is the deck corner of a box section:
                // half of B at depth D.
                if (p2 != null)
                {
                    yDC.Add(Math.Abs(p2.y));
                    zDC.Add(p2.z);
                }
                else
                {
                    yDC.Add(ShipHM.MainDimensions.B / 2);
                    zDC.Add(ShipHM.MainDimensions.D);
                }
            }
        }

        #endregion

        #region Copy Load Conditions to XML Report

        /// <summary>
        /// Exports every valid selected loading condition, then the heavy unit loads. Nothing is
        /// done when no condition IDs are selected.
        /// </summary>
        public override void CopyLoadConditionsToXML()
        {
            if (_csisLoadConditionIDs.Count <= 0)
                return;

            GetVesselData();
            // The vessel data and common data must be loaded before any condition is written.
            GetCommonData(); // This has to be done before any other stuff
            LogFileFlush();

            // First, we get all the valid csis loading conditions
            List<CLoadCondition> cs_LoadingConds = new List<CLoadCondition>();
            for (int i = 0; i < _csisLoadConditionIDs.Count; i++)
            {
                string loadingCondOID = _csisLoadConditionIDs[i];
                CLoadCondition csLoadingCond = LoadConditionDSF.GetLoadConditionByOID(_csisCompAndLoadsDS.CLoadConditionTable, loadingCondOID);
                if (csLoadingCond != null)
                {
                    //make sure the csis loading condition is valid and has the needed data
                    if (csLoadingCond.RowState != DataRowState.Deleted && csLoadingCond.RowState != DataRowState.Detached &&
                        !csLoadingCond.IsC_OIDNull() && !csLoadingCond.IsmMidHoldNoNull() &&
                        !csLoadingCond.IsmNameNull())
                        cs_LoadingConds.Add(csLoadingCond);
                }
            }

            // The progress maximum counts one step per compartment load and per hatch cover load,
            // plus one step per condition and two final steps. This keeps the bar at or below its
            // maximum for the increments made below.
            int maxValue = 0;
            foreach (CLoadCondition csLoadingCond in cs_LoadingConds)
            {
                CCompLoad[] csCompLoadRows = csLoadingCond.GetCCompLoadRows();
                if (csCompLoadRows != null)
                    maxValue += csCompLoadRows.Length;

                CHatchCoverLoad[] csHCLoadRows = csLoadingCond.GetCHatchCoverLoadRows();
                if (csHCLoadRows != null)
                    maxValue += csHCLoadRows.Length;

                maxValue++;// for load condition incrementation
            }
            maxValue += 2; // Heavy Unit + Write XML + initial incrementation
            SetProgressBarMaximum(maxValue);

            List<string> loadCondNamesCopied = new List<string>();
            foreach (CLoadCondition csLL in cs_LoadingConds)
            {

                // Names must be unique in the XML report. Spaces become underscores, and a
                // repeated name gets the condition OID appended. For example, a second "Full Load"
                // becomes "Full_Load_ID_" followed by its OID. A null or empty name becomes
                // "Unnamed".
                string xmlLoadCondName = GetXMLLoadCondName(loadCondNamesCopied, csLL.mName, csLL.C_OID);
                IncrementProgressBar();
                CreateXmlLoadCondition(csLL, xmlLoadCondName);

            }

            IncrementProgressBar();
            CopyHeavyUnitLoadsToXml();
            IncrementProgressBar();
            LogFileSaveContent();
            ResetProgressBar();
        }

        /// <summary>
        /// loadCondNamesCopied is updated on each call, so the same list must be passed for every
        /// condition of one export.
        /// </summary>
        private static string GetXMLLoadCondName(List<string> loadCondNamesCopied, string loadCondName, string loadCondId)
        {
            if (string.IsNullOrEmpty(loadCondName))
                loadCondName = "Unnamed";

            loadCondName = loadCondName.Replace(" ", "_");
            if (loadCondNamesCopied.Contains(loadCondName))
                loadCondName = loadCondName + "_ID_" + loadCondId;

            loadCondNamesCopied.Add(loadCondName);

            return loadCondName;
        }

        #endregion

        #region Copy Load Conditions to Patran Report

        /// <summary>
        /// Creates the necessary sections in the patran xml file for loading conditions
        /// </summary>
        /// <param name="sessionFileName"></param>
        public override void CopyLoadConditionsToPatran(string sessionFileName, LengthUnit lengthUnit, ForceUnit forceUnit, double xAft, double xFwd)
        {
            if (_csisLoadConditionIDs.Count <= 0)
                return;

            //Need to set units before anything else is done since bounding boxes for the compartments are calculated who needs the info
            SetXMLLengthUnit(lengthUnit);
            SetXMLForceUnit(forceUnit);
            SetXMLAngleUnit(AngleUnit.deg);
            SetXMLTimeUnit(TimeUnit.s);

            GetVesselData();
            GetCommonData();

            //first get the loading conditions we want to export
            List<CLoadCondition> csLoadingConds = new List<CLoadCondition>();
            // Unlike the XML export, the only filter here is whether the OID resolves to a row.
            // The row state and required fields are not checked.
            for (int i = 0; i < _csisLoadConditionIDs.Count; i++)
            {
                string loadingCondOID = _csisLoadConditionIDs[i];
                CLoadCondition csLoadingCond = LoadConditionDSF.GetLoadConditionByOID(_csisCompAndLoadsDS.CLoadConditionTable, loadingCondOID);
                if (csLoadingCond != null)
                    csLoadingConds.Add(csLoadingCond);
            }

            // Now check for the moment whether we have loading conditions with bulk cargo loads. These are not yet implemented
            // in the patran export. Bulk cargo compartment will be written as seasurface eventually. If any bulk cargo loads found
            // we give a warning
            try
            {
                bool isBulkLoadCase = false;
                // The loop stops as soon as one Dry or DryAccOrHold load is found. The warning is
                // shown at most once per export.
                for (int i = 0; i < csLoadingConds.Count && !isBulkLoadCase; i++)
                {
                    CCompLoad[] csCompLoadRows = csLoadingConds[i].GetCCompLoadRows();
                    if (csCompLoadRows != null && csCompLoadRows.Length > 0)
                    {
                        foreach (CCompLoad csCompLoad in csCompLoadRows)
                        {
                            if (csCompLoad == null)
                                continue;

                            CompLoadTypeEnum loadType = (CompLoadTypeEnum)GetCSISCompartmentLoadType(csCompLoad);
                            if ((loadType == CompLoadTypeEnum.Bulk) || (loadType == CompLoadTypeEnum.HeavyBulk))
                                isBulkLoadCase = true;
                        }
                    }
                }

                if (isBulkLoadCase)
                {
                    MessageBox.Show("Please note that bulk cargo loads are not yet\nimpemented in the Patran export.\nHence, these loads will be ignored.", "Bulk cargo loads not implemented", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                SetProgressBarMaximum(csLoadingConds.Count);

                // The second argument is false, so an existing session file is overwritten. The
                // load application regions are written before any condition, and the conditions
                // follow in selection order.
                StreamWriter tempWrite = new StreamWriter(sessionFileName, false);
                if (tempWrite != null)
                {
                    WriteLoadApplicationRegionsToPatran(tempWrite, csLoadingConds);
                    foreach (CLoadCondition csLL in csLoadingConds)
                    {
                        IncrementProgressBar();
                        CreatePatranLoadCondition(tempWrite, csLL, xAft, xFwd);
                    }
                    tempWrite.Close();
                    ResetProgressBar();
                }
            }
            catch (System.Exception ex)
            {
                ResetProgressBar();
                MessageBox.Show("The Patran session file could not be written.\n" + ex.Message, "Patran export failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        /// <summary>
        /// Creates a new set of csis loads for the loading condition based on the modelled compartments. This can be used
        /// by Hull and Machinery module for example if compartments where modelled and the loading conditions are updated
        /// This procedure should be used in combination with an undo/redo data snapshot. Make sure after calling this procedure
        /// that there is a procedure implented which removes already existing loads in case this procedure is called twice
        /// </summary>
        /// <param name="loadingConditions"></param>
        /// <param name="fatigue"></param>
        /// <param name="compartments"></param>
        /// <param name="compartmentLoads"></param>
        public void CreateNewCompartmentLoadsForMultiSelectedLoadConditions(List<CLoadCondition> loadingConditions, bool fatigue, List<CCompartment> compartments, List<CCompLoad> compartmentLoads)
        {
            // Each condition is processed on its own with the same compartments. All new loads are
            // appended to the one compartmentLoads list.
            foreach (CLoadCondition cl in loadingConditions)
            {
                CreateNewCompartmentLoads(cl, fatigue, compartments, compartmentLoads);
            }
        }

        /// <summary>
        /// Creates a new set of csis loads for the loading condition based on the modelled compartments. This can be used
        /// by Hull and Machinery module for example if compartments where modelled and the loading conditions are updated
        /// This procedure should be used in combination with an undo/redo data snapshot. Make sure after calling this procedure
        /// that there is a procedure implented which removes already existing loads in case this procedure is called twice
        /// </summary>
        /// <param name="loadingCondition"></param>
        /// <param name="fatigue"></param>
        /// <param name="compartments"></param>
        /// <param name="compartmentLoads"></param>
        public void CreateNewCompartmentLoads(CLoadCondition loadingCondition, bool fatigue, List<CCompartment> compartments, List<CCompLoad> compartmentLoads)
        {
            // This returns without adding anything when the condition is null or no longer in its
            // table, when there are no compartments, or when there is no output list. The new
            // loads are only collected into compartmentLoads here; the caller adds them to the
            // data set.
            if (loadingCondition == null || (loadingCondition.RowState == DataRowState.Detached || loadingCondition.RowState == DataRowState.Deleted))
                return;

            if (compartments == null || compartments.Count <= 0)
                return;

            if (compartmentLoads == null)
                return;

            // Get the scenario for the loading condition ( some loads like LNG tank loads are not applicable for all scenarios )
            HSRLoadScenarioEnum loadScenario = FEMCommands_LoadConditions.GetCSISLoadConditionLoadScenario(loadingCondition);

            // Go for each compartment
            foreach (CCompartment comp in compartments)
            {
                // Is new compartment load allowed
                if (!NewCompartmentLoadAllowed(loadingCondition, comp))
                    continue;

                // Get the csr type
                int csrType = FEMCommands_Compartments.GetCSISCompartmentCSRType(comp);

                //
                // Get the bounding box of the compartment
                //
                double xmin = 0.0, ymin = 0.0, zmin = 0.0, xmax = 0.0, ymax = 0.0, zmax = 0.0;
                CompCmd.GetCSISCompartmentMaxBoundingBox(comp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);

                CCompLoad csCompLoad = null;

                switch ((CompType)csrType)
                {
                    //
                    // Create Specialized (BC not liquid) loads with typical values
                    //
                    case CompType.DryBulkCargoHold:
                        {
                            // Mh
                            double Mh = FEMCommands_Compartments.GetCSISCompartmentMh(comp); //get in t
                            // Mhd
                            double Mhd = FEMCommands_Compartments.GetCSISCompartmentMhd(comp); //get in t
                            // Mfull
                            double Mfull = GALRETOFEMCommands_Compartments.GetCSISCompartmentMFull(comp); //get in t
                            // compartment volume
                            double compVolume = FEMCommands_Compartments.GetCSISCompartmentVolume(comp);
                            // hatch volume
                            double compHatchVolume = CompCmd.GetCSISCompartmentHatchVolume(comp);
                            // compartment net volume
                            double compNetVol = compVolume - compHatchVolume;
                            // set the default values for mass cargo and loaded density in case this is not for fatigue
                            double massCargo = 0.0;
                            double cargoDensity = _rho_seawater;
                            LoadingTypeEnum loadType = FEMCommands_LoadConditions.GetCSISLoadConditionCondition(loadingCondition);

                            // Based on loading condition type set mass cargo, loaded density and create the load
                            if (fatigue) // We have more freedom in a fatigue analysis, use loading condition type to determine actual load condition
                            {
                                switch (loadType)
                                {
                                    case LoadingTypeEnum.Homogenous:
                                        massCargo = Mh;
                                        // The first argument is 5 for homogeneous and default
                                        // cases and 7 for the Hold case. The third-to-last value
                                        // passed to the dry cargo load is 30.0 or 35.0 to match.
                                        cargoDensity = GetBulkCargoDensity(5, fatigue, loadType, Mh, Mhd, compNetVol, Mfull, compVolume, 0.0);
                                        csCompLoad = CreateCSISDryCargoLoad(loadingCondition, comp, CompLoadTypeEnum.Bulk, massCargo, cargoDensity, 30.0);
                                        break;
                                    case LoadingTypeEnum.BulkCargoDoubleDensityHold:
                                        massCargo = Mhd;
                                        cargoDensity = GetBulkCargoDensity(7, fatigue, loadType, Mh, Mhd, compNetVol, Mfull, compVolume, 0.0);
                                        csCompLoad = CreateCSISDryCargoLoad(loadingCondition, comp, CompLoadTypeEnum.HeavyBulk, massCargo, cargoDensity, 35.0);
                                        break;
                                    case LoadingTypeEnum.Ballast:
                                    case LoadingTypeEnum.NoCargo:
                                        // With no cargo or ballast only, the hold is loaded as sea
                                        // pressure filled up to the top of its bounding box.
                                        csCompLoad = CreateCSISLiquidLoad(loadingCondition, comp, CompLoadTypeEnum.Sea, cargoDensity, 0.0, zmax);
                                        break;
                                    default: // Just take homogenous as the default
                                        massCargo = Mh;
                                        cargoDensity = GetBulkCargoDensity(5, fatigue, loadType, Mh, Mhd, compNetVol, Mfull, compVolume, 0.0);
                                        csCompLoad = CreateCSISDryCargoLoad(loadingCondition, comp, CompLoadTypeEnum.Bulk, massCargo, cargoDensity, 30.0);
                                        break;
                                }
                            }
                            else // Non-Fatigue
                            {
                                // Take the full capacity load here, it is not about the actually maximum load from the full capacity load cases
                                // but rather about assigning one constant dry cargo density to the compartment. We use the densitiy from
                                // the full capacity load scenario.
                                massCargo = Mfull;
                                // The load is the same whatever the condition type, so every
                                // non-fatigue condition gets one constant density per hold.
                                cargoDensity = GetBulkCargoDensity(5, fatigue, loadType, Mh, Mhd, compNetVol, Mfull, compVolume, Mfull);
                                csCompLoad = CreateCSISDryCargoLoad(loadingCondition, comp, CompLoadTypeEnum.Bulk, massCargo, cargoDensity, 30.0);
                            }
                            break;
                        }
                    //
                    // Container Loads
                    //
                    case CompType.CellularContainerHold:
                        {
                            List<CContainerBay> csEmptyBays = new List<CContainerBay>();
                            GetEmptyContainerBays(loadingCondition, comp, csEmptyBays);
                            if (csEmptyBays.Count > 0)
                            {
                                // Get the first csis empty bay, we do not consider container arrangements for the time being
                                CContainerBay csEmptyBay = csEmptyBays[0];
                                CContainerArr csContainerArr = null;
                                // Create a csis load type container
                                csCompLoad = CreateCSISContainerLoad(loadingCondition, comp, csEmptyBay, csContainerArr, fatigue);
                            }
                            else // We still need to create some load for the container compartment, so we go with seawater
                                csCompLoad = CreateCSISLiquidLoad(loadingCondition, comp, CompLoadTypeEnum.Sea, _rho_seawater, 0.0, zmax);
                            break;
                        }
                    default:
                        {
                            double pressureValeSetting = 0.0;

                            // Get default loaded density based on the compartment csr type
                            CompLoadTypeEnum liquidLoadType = CompLoadTypeEnum.Sea;
                            // CSR types that are not handled here, and the RefCargo types, keep
                            // the SeaPressure load type.
                            switch ((CompType)csrType)
                            {
                                case CompType.BallastWaterTank:
                                    liquidLoadType = CompLoadTypeEnum.WB;
                                    break;
                                case CompType.FuelOilTank:
                                case CompType.LubricationOilTank:
                                case CompType.DrySpace:
                                case CompType.Blank:
                                    liquidLoadType = CompLoadTypeEnum.Homogenous;
                                    break;
                                case CompType.FreshWaterTank:
                                case CompType.LiquidMud:
                                case CompType.StorageTanks:
                                case CompType.MachinerySpace:
                                    liquidLoadType = CompLoadTypeEnum.Homogenous2;
                                    break;
                                case CompType.LiquefiedGasTank:
                                    // Only applicable when IGC loads are to be included
                                    if (ShipHM?.ApplicableRules?.IsIgcLoadsToBeIncluded == true)
                                        liquidLoadType = CompLoadTypeEnum.IGCCargo;
                                    else
                                        liquidLoadType = CompLoadTypeEnum.Homogenous2; // Set to homogenous
                                    break;
                                case CompType.RefCargoI:
                                    break;
                                case CompType.RefCargoO1:
                                    break;
                                case CompType.RefCargoO2:
                                    break;
                                case CompType.VoidSpace:
                                case CompType.Cofferdam:
                                case CompType.NotFilled:
                                    liquidLoadType = CompLoadTypeEnum.Sea;
                                    break;
                                default:
                                    break;
                            }
                            double csiLoadDensity = GetDefaultLiquidDensity(loadingCondition, liquidLoadType);
                            double fillingHeight = GetCSISCompartmentDefaultFillingHeight(comp);
                            // Dry cargo ships take the valve setting from the compartment
                            // overpressure. Other ships take it from the defaults for each load
                            // type.
                            if (IsDryCargoShip)
                                pressureValeSetting = FEMCommands_Compartments.GetCSISCompartmentOverpressure(comp);
                            else
                                pressureValeSetting = GetDefaultPressureValveSetting(loadingCondition, liquidLoadType);
                            csCompLoad = CreateCSISLiquidLoad(loadingCondition, comp, liquidLoadType, csiLoadDensity, pressureValeSetting, fillingHeight);
                            break;
                        }
                }

                //
                // Finally add the load to the load collection for this comp
                //
                if (csCompLoad != null)
                    compartmentLoads.Add(csCompLoad);
            }
        }


        /// <summary>
        /// Returns a default density for the load type. The density of the first existing load of
        /// the same type in the condition overrides it, so new loads match loads that are already
        /// there.
        /// </summary>
        private double GetDefaultLiquidDensity(CLoadCondition csisLC, CompLoadTypeEnum loadType)
        {
            double density = _rho_seawater;
            //chemical cargo
            if (loadType == CompLoadTypeEnum.WB && csisLC.IsmTypeNull() == false && csisLC.mType == 26)
                density = 0.9;

            if (loadType == CompLoadTypeEnum.IGCCargo)// BulkCargo LNG
                density = 0.5;
            if (loadType == CompLoadTypeEnum.GasCargo)// BulkCargo GAS
                density = 0.8;

            bool densityFound = false;
            //first find if any of the comps have this load type
            CCompLoad[] csCompLoadRows = csisLC.GetCCompLoadRows();
            if (csCompLoadRows != null && csCompLoadRows.Length > 0)
            {
                for (int i = 0; i < csCompLoadRows.Length && !densityFound; i++)
                {
                    CCompLoad csCompLoad = csCompLoadRows[i];
                    if (csCompLoad != null)
                    {
                        if (GetCSISCompartmentLoadType(csCompLoad) == (int)loadType)
                        {
                            densityFound = true;
                            density = GetCSISCompartmentLoadDensity(csCompLoad);
                        }
                    }
                }
            }

            return density;
        }

        /// <summary>
        /// The result is the top of the bounding box or the higher heeled maximum point, whichever
        /// is larger. It is in millimetres, rounded to whole millimetres, then divided by 1000. For
        /// example, 12345.6 mm becomes 12346, which returns 12.346.
        /// </summary>
        protected double GetCSISCompartmentDefaultFillingHeight(CCompartment csisComp)
        {
            if (csisComp == null)
                return 0.0;

            // first get the max height at center line, and then at com symmetry plane, take the larger one as z0
            // when middle or min is 0.2517, max 1.005
            double xmin = 0;
            double xmax = 0;
            double ymin = 0;
            double zmin = 0;
            double ymax = 0;
            double zmax = 0;
            GetCSISCompartmentBoundingBox(csisComp, ref xmin, ref ymin, ref zmin, ref xmax,
                ref ymax, ref zmax);
            double value = zmax;
            double yPo = 0.0;
            double zPo = 0.0;
            double ySb = 0.0;
            double zSb = 0.0;
            // When the heeled points are unavailable, the top of the bounding box alone is used.
            if (GetCSISCompartmentMaxPointsInHeel(csisComp, ref yPo, ref zPo, ref ySb, ref zSb) == true)
                value = Math.Max(value, Math.Max(zPo, zSb));
            return (Math.Round(value, 0, MidpointRounding.AwayFromZero) / 1000);
        }

        protected double GetCSISCompartmentDefaultFillingHeight(CCompartment csisComp, double fillingRatio)//volume fract ratio
        {
            if (csisComp == null)
                return 0.0;
            // first get the max height at center line, and then at com symmetry plane, take the larger one as z0
            // when middle or min is 0.2517, max 1.005
            double xmin = 0;
            double xmax = 0;
            double ymin = 0;
            double zmin = 0;
            double ymax = 0;
            double zmax = 0;

            // maxHeight comes back already divided by 1000. zmin, from the bounding box below, is
            // in millimetres.
            double maxHeight = GetCSISCompartmentDefaultFillingHeight(csisComp);

            GetCSISCompartmentBoundingBox(csisComp, ref xmin, ref ymin, ref zmin, ref xmax,
                ref ymax, ref zmax);
            
            return (Math.Round(zmin + fillingRatio * (maxHeight * 1000 - zmin), 0, MidpointRounding.AwayFromZero) / 1000);
        }

        /// <summary>
        /// Originally returned values are in meters.
        /// We multiply it by milimeters to by compatible with rest of ShipRules
        /// </summary>
        /// <param name="csisComp"></param>
        /// <param name="yPo"></param>
        /// <param name="zPo"></param>
        /// <param name="ySb"></param>
        /// <param name="zSb"></param>
        /// <returns></returns>
        private static bool GetCSISCompartmentMaxPointsInHeel(CCompartment csisComp,
            ref double yPo, ref double zPo, ref double ySb, ref double zSb)
        {
            if (csisComp == null)
                return false;

            if (CompartmentsDSF.GetCSISCompartmentMaxPointsInHeel(csisComp, ref yPo,
                ref zPo, ref ySb, ref zSb) == false)
                return false;

            yPo *= 1000; zPo *= 1000; ySb *= 1000; zSb *= 1000;
            return true;
        }

        /// <summary>
        /// The bounds are converted to millimetres after the lookup. Callers must not scale the
        /// results again.
        /// </summary>
        public static void GetCSISCompartmentBoundingBox(CCompartment csisComp, ref double xmin, ref double ymin, ref double zmin,
            ref double xmax, ref double ymax, ref double zmax)
        {
            CompartmentsDSF.GetCSISCompartmentBoundingBox(csisComp, ref xmin, ref ymin, ref zmin, ref xmax,
                ref ymax, ref zmax);
            //convert to milimeters for consistency in rest of shiprules
            xmin *= 1000; ymin *= 1000; zmin *= 1000;
            xmax *= 1000; ymax *= 1000; zmax *= 1000;
        }

        /// <summary>
        /// The default is 25.0, except 0.0 for Homogenous and Hydrostatic. The setting of the first
        /// existing load of the same type in the condition overrides it.
        /// </summary>
        private double GetDefaultPressureValveSetting(CLoadCondition csisLC, CompLoadTypeEnum loadType)
        {
            double horPressure = 25.0;
            if (loadType == CompLoadTypeEnum.GasCargo)
                horPressure = 25.0;
            else if (loadType == CompLoadTypeEnum.Homogenous || loadType == CompLoadTypeEnum.Hydrostatic)
                horPressure = 0.0;

            bool pressureValveFound = false;
            //first find if any of the comps have this load type
            CCompLoad[] csCompLoadRows = csisLC.GetCCompLoadRows();
            if (csCompLoadRows != null && csCompLoadRows.Length > 0)
            {
                for (int i = 0; i < csCompLoadRows.Length && !pressureValveFound; i++)
                {
                    CCompLoad csCompLoad = csCompLoadRows[i];
                    if (csCompLoad != null)
                    {
                        if (GetCSISCompartmentLoadType(csCompLoad) == (int)loadType)
                        {
                            pressureValveFound = true;
                            horPressure = GetCSISCompartmentLoadPressureValveSettingS(csCompLoad);
                        }
                    }
                }
            }

            return horPressure;
        }

        /// <summary>
        /// Test if a new compartment load can be added to the loading condition.
        /// A compartment without loads can always get one; a container compartment holding only
        /// container loads can get one as long as it still has empty container bays
        /// </summary>
        /// <param name="loadingCondition"></param>
        /// <param name="comp"></param>
        /// <returns></returns>
        public bool NewCompartmentLoadAllowed(CLoadCondition loadingCondition, CCompartment comp)
        {
            if (comp == null)
                return false;

            if (loadingCondition == null)
                return false;

            bool AddNewLoad = false;
            List<CCompLoad> compLoadsOfCompartment = new List<CCompLoad>();
            GetCompartmentLoads(loadingCondition, comp, compLoadsOfCompartment);
            // A compartment with no load in this condition can always take one. For a
            // non-container compartment that already has a load, nothing more is added.
            if (compLoadsOfCompartment.Count <= 0)
                AddNewLoad = true;
            else
            {
                int csrType = FEMCommands_Compartments.GetCSISCompartmentCSRType(comp);
                if ((CompType)csrType == CompType.CellularContainerHold)
                {
                    bool hasNonContainerLoad = false;
                    foreach (CCompLoad compLoad in compLoadsOfCompartment)
                    {
                        // A single non-container load blocks any further loads, even when empty
                        // bays remain.
                        if (GetCSISCompartmentLoadType(compLoad) != (int)CompLoadTypeEnum.ContainerLoad)
                            hasNonContainerLoad = true;
                    }

                    if (!hasNonContainerLoad)
                    {
                        List<CContainerBay> emptyBays = new List<CContainerBay>();
                        GetEmptyContainerBays(loadingCondition, comp, emptyBays);
                        if (emptyBays.Count > 0)
                            AddNewLoad = true;
                    }
                }
            }

            return AddNewLoad;
        }

        /// <summary>
        /// Returns 0.0 for a null load and 1.0 when no attribute row or factor is set. Only the
        /// first attribute row is read.
        /// </summary>
        public static double GetCSISCompartmentLoadDensityFactor(CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return 0.0;

            double adjustedLoadDensity = 1.0;
            //find the density factor for this csisCompLoad
            CCompLoadAttr[] attrRow = csisCompLoad.GetCCompLoadAttrRows();
            if (attrRow != null && attrRow.Length != 0 && !attrRow[0].IsmDensityFactorNull())
                adjustedLoadDensity = attrRow[0].mDensityFactor;
            return adjustedLoadDensity;
        }
    }
}
