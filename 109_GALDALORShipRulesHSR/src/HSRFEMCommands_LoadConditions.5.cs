/*
 * Turns CSIS load conditions into Patran session-file commands, and sets up default
 * loading-condition data in the CSIS data set. For each condition, CreatePatranLoadCondition
 * writes a load case. It then makes two passes, one for external sea pressure and one for green
 * sea loads. Each pass asks GetExternalSeapressureMatrixWithLoads for a grid of points with a
 * pressure at each point, and writes a pressure field and load only when some pressure is
 * non-zero. Liquid loads for the condition's compartments are written last. CheckFreeboardData
 * validates the ship data the exposed-deck load cases depend on, SetDefaultLoadingConditionData
 * fills a condition with default adjustment settings, and CreateCSISLiquidLoad adds a liquid
 * compartment load when the compartment has none yet.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    /// <summary>
    /// Creates Patran load conditions based on load conditions defined in HSR data set
    /// </summary>
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        #region Properties


        #endregion

        #region Private methods

        /// <summary>
        /// Create Patran load condition
        /// </summary>
        /// <param name="sessionFile"></param>
        /// <param name="csisLC"></param>
        private void CreatePatranLoadCondition(StreamWriter sessionFile, CLoadCondition csisLC,
            double xAft, double xFwd)
        {
            // A null writer or condition writes nothing, so the session file is left as it was.
            if (sessionFile == null || csisLC == null)
                return;

            // The wrapped condition is passed to the matrix builder, which reads its TlcMid value
            // when building waterline and deck-corner data.
            CSRHLoadingCondition csrhLC = new CSRHLoadingCondition(csisLC, ShipHM);

            string loadConditionName = GetCSISLoadConditionName(csisLC);
            HSRLoadScenarioEnum loadScenario = GetCSISLoadConditionLoadScenario(csisLC);
            // The load case is read as an int and cast, so a stored value outside the enum passes
            // through unchanged.
            HSRLoadCaseEnum loadCase = (HSRLoadCaseEnum)GetCSISLoadConditionLoadCase(csisLC);

            // Runs before any pressure or liquid load is built, so the condition's data is set
            // before the writing below starts.
            SetLoadingConditionData(csisLC);

            //Write line of comments
            WritePatranRegionCommentLine(sessionFile);
            sessionFile.WriteLine("$ Loading condition: " + loadConditionName);
            WritePatranRegionCommentLine(sessionFile);
            sessionFile.WriteLine("");

            // Emits the Patran loadcase_create2 call as two lines joined by the @ continuation.
            // The condition name becomes the load case name, and the fields and loads written
            // below are named from it.
            sessionFile.WriteLine("loadcase_create2(\"" + loadConditionName + "\", \"Static\", \"NH loadcase\", 1.0,[\"\"] @");
            sessionFile.WriteLine(",[0],[0.], \"\", 0.0, TRUE)");

            //Loop all load types := sea pressure, GS pressure for HSR
            for (int i = 1; i <= 2; i++)
            {
                // The loop makes two passes: pass 1 is external sea pressure (SP) and pass 2 is
                // green sea loads (GS). The pass number is handed to the matrix builder as pos and
                // picks the branch there.
                List<double> pressureXPositions;
                List<double> pressureYPositions;
                List<double> pressureZPositions;
                List<double> pressures;

                //Get data depend on Load type
                GetExternalSeapressureMatrixWithLoads(i, loadScenario, loadCase, csrhLC, xAft, xFwd, out pressureXPositions,
                            out pressureYPositions, out pressureZPositions, out pressures);

                //Check if any pressures loads are applied - if not skip field/pressure load
                double pressureSum = 0;
                // Summing absolute values keeps positive and negative pressures from cancelling,
                // so +5 and -5 give 10 and the load is still written. An empty list sums to 0, so
                // the pass is skipped when the scenario excludes that load type.
                foreach (double pressure in pressures)
                    pressureSum += Math.Abs(pressure);

                if (pressureSum > 0)
                {
                    string pressureFieldName = "";
                    string loadCaseType = "";
                    sessionFile.WriteLine("");
                    WritePatranRegionCommentLine(sessionFile);
                    if (i == 1)
                    {
                        sessionFile.WriteLine("$ External sea pressure"); //i == 1
                        // The SP or GS suffix gives the two passes of one condition distinct field
                        // names.
                        pressureFieldName = CreatePatranPressureFieldName(loadConditionName, "SP"); //i == 1
                        loadCaseType = "SP";
                    }
                    else
                    {
                        sessionFile.WriteLine("$ Green sea loads");
                        pressureFieldName = CreatePatranPressureFieldName(loadConditionName, "GS"); //i == 2
                        loadCaseType = "GS";
                    }
                    WritePatranRegionCommentLine(sessionFile);

                    //Create 3D region field containing pressure loads
                    Write3DTableFieldToPatran(sessionFile, pressureFieldName, pressureXPositions,
                          pressureYPositions, pressureZPositions, pressures);

                    //Create Pressure load
                    WritePatranPressureLoad(sessionFile, loadConditionName, loadCaseType);
                }
            }

            // Compartment loads are handled after both pressure passes. A null or empty array adds
            // nothing.
            CCompLoad[] compLoads = csisLC.GetCCompLoadRows();
            if (compLoads != null && compLoads.Length > 0)
            {
                foreach (CCompLoad compLoad in compLoads)
                {
                    if (compLoad != null)
                    {
                        // Void and Undefined compartments are skipped, and every other load type
                        // produces a liquid load.
                        CompLoadTypeEnum loadType = (CompLoadTypeEnum)GetCSISCompartmentLoadType(compLoad);
                        if (loadType == CompLoadTypeEnum.Void || loadType == CompLoadTypeEnum.Undefined)
                            continue;

                        if (loadType != CompLoadTypeEnum.Undefined)
                        {
                            CreatePatranLiquidLoad(sessionFile, compLoad, csisLC);
                        }
                    }
                }
            }
            // The trailing blank line separates this condition from the next one in the session
            // file.
            sessionFile.WriteLine("");
        }

        /// <summary>
        /// Get pressure matrix with sea pressure loads
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="loadScenario"></param>
        /// <param name="loadCase"></param>
        /// <param name="loadCondition"></param>
        /// <param name="xAft"></param>
        /// <param name="xFwd"></param>
        /// <param name="xPositions"></param>
        /// <param name="yPositions"></param>
        /// <param name="zPositions"></param>
        /// <param name="pressures"></param>
        private void GetExternalSeapressureMatrixWithLoads(int pos, HSRLoadScenarioEnum loadScenario, HSRLoadCaseEnum loadCase, CSRHLoadingCondition loadCondition, double xAft, double xFwd, 
                           out List<double> xPositions, out List<double> yPositions, 
                           out List<double> zPositions, out List<double> pressures)
        {
            // The position lists start empty. When the scenario excludes this load type, no helper
            // fills them, so every list returned, pressures included, is empty.
            xPositions = new List<double>();
            yPositions = new List<double>();
            zPositions = new List<double>();

            //Sea press positions
            if (pos == 1)
            {
                //No external sea press for local loads
                if (loadScenario != HSRLoadScenarioEnum.LocalLoad)
                {
                    // Pass 1 fills the grid for every scenario except LocalLoad.
                    GetExternalSeaPressureMatrix(xPositions, yPositions, zPositions, xAft, xFwd);
                }
            }
            else
            {
                //Exposed deck loads only for hull girder loads
                if (loadScenario == HSRLoadScenarioEnum.Seagoing_Ex)
                {
                    // Pass 2 fills the grid only for Seagoing_Ex.
                    GetExternalSeaPressureOnExposedDeckMatrix(xPositions, yPositions, zPositions, xAft, xFwd);
                }
            }

            List<double> waterlinePressuresAtY = new List<double>();
            List<double> pressuresAtY = new List<double>();
            List<double> fdkpressuresAtY = new List<double>();

            // The three lists are read by x-station index i below, so this call must give at least
            // one entry per x position.
            GetWaterlineAndDeckCornerData(xPositions, loadCondition.TlcMid, waterlinePressuresAtY, pressuresAtY, fdkpressuresAtY);

            List<double> sea_xPositions = new List<double>();
            List<double> sea_yPositions = new List<double>();
            List<double> sea_zPositions = new List<double>();

            List<double> zWaterlineTemp = new List<double>();
            List<double> posYFdkTemp = new List<double>();
            List<double> posZFdkTemp = new List<double>();
            // Flattens the grid into one point per (x, y, z) combination, with x outermost, then
            // y, then z. For example, 3 x, 2 y and 4 z positions give 24 points. Each station's
            // waterline and deck-corner values are repeated for its 8 (y, z) points, so all six
            // lists keep the same length.
            for (int i = 0; i < xPositions.Count; i++)
            {
                double Xvalue = xPositions[i];
                double zWaterline = waterlinePressuresAtY[i];
                double zFdk = pressuresAtY[i];
                foreach (double yValue in yPositions)
                {
                    foreach (double zValue in zPositions)
                    {
                        sea_xPositions.Add(Xvalue);
                        sea_yPositions.Add(yValue);
                        sea_zPositions.Add(zValue);

                        zWaterlineTemp.Add(zWaterline);

                        // The value read from pressuresAtY at this x station is stored in the y
                        // list for the deck corner, while the value read from fdkpressuresAtY at
                        // this x station is stored in the z list.
                        posYFdkTemp.Add(zFdk);
                        posZFdkTemp.Add(fdkpressuresAtY[i]);
                    }
                }
            }

            // Pressures are computed from the flattened point lists. Pass 1 uses the waterline
            // heights only, while pass 2 also passes the deck-corner lists.
            pressures = new List<double>();
            if (pos == 1)
            {
                GetExternalSeaPressures(sea_xPositions, sea_yPositions, sea_zPositions, zWaterlineTemp, pressures);
            }
            else
            {
                GetExternalSeaPressuresOnExposedDeck(sea_xPositions, sea_yPositions, sea_zPositions, zWaterlineTemp, posYFdkTemp, posZFdkTemp, pressures);
            }
        }

        /// <summary>
        /// Returns false when any freeboard input needed by the exposed-deck load cases is missing.
        /// A null condition, or any other load case, returns true. All three checks run even after
        /// one fails, so with writeToLog every missing item gets its own error line.
        /// </summary>
        private bool CheckFreeboardData(CLoadCondition csisLC, bool writeToLog)
        {
            if (csisLC == null)
                return true;

            bool status = true;
            int loadCase = GetCSISLoadConditionLoadCase(csisLC);

            if (loadCase == (int)HSRLoadCaseEnum.ExDeckLoad0 ||
                loadCase == (int)HSRLoadCaseEnum.ExDeckLoad15 ||
                loadCase == (int)HSRLoadCaseEnum.ExDeckLoad30 ||
                loadCase == (int)HSRLoadCaseEnum.ExDeckLoad45 ||
                loadCase == (int)HSRLoadCaseEnum.ExDeckLoad60 ||
                loadCase == (int)HSRLoadCaseEnum.ExDeckLoad75)
            {
                // Values below 0.1 are treated as not set.
                if (ShipHM.MainDimensions.Lll < 0.1)
                {
                    status = false;
                    if (writeToLog)
                    {
                        LogFileNewLine(1);
                        LogFileText("ERROR: Freeboard length is less or equal to zero. This may result in incorrect green sea loads. Please specify freeboard length in the Edit Ship Data activity", 0);
                    }
                }

                if (ShipHM.MainDimensions.FwdEndFreeboardLength < 0.1)
                {
                    status = false;
                    if (writeToLog)
                    {
                        LogFileNewLine(1);
                        LogFileText("ERROR: Distance from AP to forward end of freeboard length is less or equal to zero. This may result in incorrect green sea loads. Please specify x-position for forward end of waterline for freeboard length in the Edit Ship Data activity", 0);
                    }
                }

                // A null freeboard field leaves -1, so it fails the <= 0 test just as a stored
                // zero does.
                int freeboardType = -1;
                if (!_csisShip.ShipData.CVesselShipDataAttr.IsmBFreeboardNull())
                {
                    freeboardType = _csisShip.ShipData.CVesselShipDataAttr.mBFreeboard;
                }

                if (freeboardType <= 0)
                {
                    status = false;
                    if (writeToLog)
                    {
                        LogFileNewLine(1);
                        LogFileText("ERROR: Freeboard type (A, B, B-60 or B-100) is not specified. This may result in incorrect green sea loads. Please specify freeboard type in the Edit Ship Data activity", 0);
                    }
                }
            }

            return status;
        }

        /// <summary>
        /// Fills a loading condition with default settings. A negative midHoldNo means the hold is
        /// looked up by x position.
        /// </summary>
        public void SetDefaultLoadingConditionData(CLoadCondition loadingCondition, 
                                            int midHoldNo, bool fatigue)
        {
            if (loadingCondition == null)
                return;

            //Find hold close to ship midships
            if (midHoldNo < 0)
            {
                //Find x-position for midships
                double Lpp = ShipHM.MainDimensions.L;
                // For example, with Lbp 200 and L 190 this gives 200 - 190 + 95 = 105, and the
                // hold at that x is used.
                double L = ShipHM.MainDimensions.Lbp - Lpp + 0.5 * Lpp;
                
                //Find hold close to this position
                midHoldNo = CompCmd.GetCSISTankHoldNoAtX(L);
            }

            // If the lookup also gives a negative number, mMidHoldNo keeps its previous value.
            if (midHoldNo >= 0)
                loadingCondition.mMidHoldNo = midHoldNo;

            if (fatigue)
            {
                loadingCondition.mAnalysisType = (int)HSRLoadScenarioEnum.Fatigue;
            }
            else
            {
                loadingCondition.mAnalysisType = (int)HSRLoadScenarioEnum.Seagoing_Ex;
            }

            // The loading type is set only for fatigue. A non-fatigue condition keeps whatever
            // loading type it already had.
            if (fatigue)
            {
                if (IsBulkCarrier)
                {
                    loadingCondition.mLoadingType = (int)LoadingTypeEnum.BulkCargoHold;
                }
                else
                {
                    loadingCondition.mLoadingType = (int)LoadingTypeEnum.Homogenous;
                }
            }

            // ExDeckLoad0 is one of the cases CheckFreeboardData validates, so a defaulted
            // condition needs freeboard data to pass that check.
            loadingCondition.mLoadCase = (int)HSRLoadCaseEnum.ExDeckLoad0;

            loadingCondition.mSaggingCondition = true;
            loadingCondition.mBendingMomentAdjustment = (int)HSRMomentCorrectionEnum.Yes;
            loadingCondition.mTargetCalcPosVBM = (int)TargetCalculationPositionEnum.MaxWithinMidHold;
            loadingCondition.mFactorSWVBM = 1;
            // Targets are stored as text ("0" here, "0.0" for torsion), not as numbers.
            loadingCondition.mTargetVBMstr = "0";

            // The shear-force adjustment is on, with the bulkhead target calculated and all
            // aft/forward corrections and targets zeroed.
            loadingCondition.mShearForceAdjustment = (int)HSRShearForceCorrectionEnum.Yes;
            loadingCondition.mTargetSFBulkhead = (int)TargetSFBulkheadEnum.Calculate;
            loadingCondition.mAftBhdForAdjustmentOfSF = 0;
            loadingCondition.mFactorSWVSF = 1;

            loadingCondition.mSFCorrectionAft = 0;
            loadingCondition.mSFCorrectionFwd = 0;

            loadingCondition.mTargetVSFAftPos = 0;
            loadingCondition.mTargetVSFAftNeg = 0;
            loadingCondition.mTargetVSFFwdPos = 0;
            loadingCondition.mTargetVSFFwdNeg = 0;

            // Horizontal bending and torsional adjustments are also on, each with a zero target.
            loadingCondition.mHBendingMomentAdjustment = (int)HSRMomentCorrectionEnum.Yes;
            loadingCondition.mTargetCalcPosHBM = (int)TargetCalculationPositionEnum.AtMiddleOfHold;
            loadingCondition.mTargetHBMstr = "0";

            loadingCondition.mTorsionalMomentAdjustment = (int)HSRMomentCorrectionEnum.Yes;
            loadingCondition.mTargetCalcPosTM = (int)TargetTMPositionEnum.AftBhd;
            loadingCondition.mTargetTMstr = "0.0";
            loadingCondition.mTargetAppPosTM = 0;
        }

        /// <summary>
        /// Adds a liquid load only when the condition has no load for this compartment yet. If one
        /// already exists, or either input is null, it returns null rather than the existing load,
        /// so callers must handle null.
        /// </summary>
        public CCompLoad CreateCSISLiquidLoad(CLoadCondition csisLC, CCompartment csisComp, int tankContent,
                                               double density, double pressureValveSetting, double fillHeight)
        {
            if (csisLC == null || csisComp == null)
                return null;

            CCompLoad load = null;

            List<CCompLoad> compLoads = new List<CCompLoad>();
            GetCompartmentLoads(csisLC, csisComp, compLoads);
            if (compLoads.Count <= 0)
            {
                // Density is passed twice with a zero between, and fillHeight is multiplied by
                // 1000 before storing, so 2.5 becomes 2500.
                load = csisCompAndLoadsDSF.CreateLiquidCompLoad(_csisCompAndLoadsDS, Guid.NewGuid(),
                              new Guid(csisLC.C_OID), new Guid(csisComp.C_OID), tankContent,
                              density, density, 0, pressureValveSetting, fillHeight * 1000);

                //Update data for Ship Rules
                CCompLoadAttr[] loadAttrs = load.GetCCompLoadAttrRows();
                if (loadAttrs != null && loadAttrs.Length > 0)
                {
                    // The density factor comes from the compartment's CSR type, the tank content
                    // and the density. Only the first attribute row is updated.
                    int csrCompType = CompartmentsDSF.GetCSISCompartmentCSRType(csisComp);
                    loadAttrs[0].mDensityFactor = GetDensityFactor(csrCompType, tankContent, density);
                }

                //Update datasets
                if (loadAttrs != null && loadAttrs.Length > 0)
                {
                    loadAttrs[0].mBulkCargoMass = 0;
                    loadAttrs[0].mAngleOfRepose = 0;
                    // IsBDF chooses a specified filling-height calculation; otherwise the
                    // NhDefault calculation is used.
                    loadAttrs[0].mPressureType = IsBDF ? (int)HsrFillingHeightCalcEnum.Specified : (int)HsrFillingHeightCalcEnum.NhDefault;
                }
            }
            return load;
        }
        #endregion
    }
}
