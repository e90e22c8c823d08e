/*
 * Reads relative deflections for one stiffener hot spot from a finite-element result file, stores
 * them as FeaResult rows of an AnalysisModelDS, and later copies those rows into the stiffener's
 * hot-spot result table. LoadDeflections first clears earlier rows for the same cross-section
 * position, panel, stiffener and hot spot. It then builds a line of target nodes between the
 * bulkhead x and the aft or forward x. For each load condition and load case it looks up the
 * mapped result-case name in the model's load-case tables and reads the deflection from the file.
 * GetSifTool opens the file and GetResultCases lists its result-case names.
 * LoadDeflectionsFromDSToMTable runs afterwards and reads back the sea-state labels and
 * loading-condition numbers that the CSR_B branch writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.ComponentModel;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.CrossSection.OM;
using GALDALOR.Sesam.Commons.SifTool;
using DataTable = System.Data.DataTable;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Loads relative deflections from a SIF result file into the analysis model
    /// </summary>
    public class CreateDeflectionFile : GeometryBase
    {
        /// <summary>
        /// Component that supplies the instance methods with the result data set, the ship, the
        /// load data and the error list.
        /// </summary>
        private readonly CrossSectionComponent _csc;

        public CreateDeflectionFile(CrossSectionComponent csc)
        {
            _csc = csc;
        }

        #region Convenience access

        /// <summary>
        /// Instance overload that fills in the static version from the component: its FEA result
        /// data set, the ship's load data, the load-condition type derived from the ship, and its
        /// error list.
        /// </summary>
        public bool LoadDeflections(MStiffener stiffener, MPanel panel, string hotSpotPos, ICheckDeflection aSIF, AnalysisModelDS.CrossSectionPositionRow csRow, string unit)
        {
            return LoadDeflections( stiffener, panel, hotSpotPos, aSIF, _csc.FEAResultDS, csRow, unit, _csc.Ship.CompAndLoads,RelDeflUtil.GetLoadConditionType(_csc.Ship), _csc.Errors);
        }

        #endregion

        #region Inner Methods

        /// <summary>
        /// Returns true only when every expected case was found and written; rows for cases that
        /// did succeed are kept even when it returns false. Returns false without changes when the
        /// data set is null. It also returns false, after the old rows are deleted, when the file
        /// has no super element, no target nodes are found, or the load-condition type is none of
        /// the four handled.
        /// </summary>
        public static bool LoadDeflections(MStiffener stiffener, MPanel panel, string hotSpotPos, ICheckDeflection aSIF
            ,AnalysisModelDS analysisModel, AnalysisModelDS.CrossSectionPositionRow csRow, string unit, CsisCompAndLoads compAndLoads, LoadConditionTypeEnum loadConditionType, BindingList<Message> errorList)
        {
            if (analysisModel == null)
                return false;

            double yPos = stiffener.Position.Y;
            double zPos = stiffener.Position.Z;

            // Stiffener positions are converted from mm to m when the result file uses metres,
            // ignoring case; for example, Y = 12500 becomes 12.5.
            if(unit.ToLower() == "m")
            {
                yPos = yPos / 1000;
                zPos = zPos / 1000;
            }
           
            // A null tolerance or a null x coordinate becomes 0.
            double tolerance = (csRow.IsToleranceNull()!= true) ? csRow.Tolerance : 0; ;
            double d1a1XAft = (csRow.IsXAftNull()) != true ? csRow.XAft : 0;
            double csrXTbhd = (csRow.IsXTbhdNull()) != true ? csRow.XTbhd : 0;
            double d1a1XFwd = (csRow.IsXFwdNull()) != true ? csRow.XFwd : 0;

            // Remove existing rows
            List<AnalysisModelDS.FeaResultRow> listFeaResultRowsDelete = new List<AnalysisModelDS.FeaResultRow>();
            foreach (AnalysisModelDS.FeaResultRow fea in analysisModel.FeaResult.Rows)
            {
                if (fea.RowState != DataRowState.Deleted && fea.RowState != DataRowState.Detached)
                {
                    if (fea.rCrossSectionPosition.ToLower() == csRow.ScriptID.ToLower()
                        && fea.rPanel.ToLower() == panel.ScriptId.ToLower()
                        && fea.rStiffener.ToLower() == stiffener.ScriptId.ToLower()
                        && fea.rHotSpot.ToLower() == hotSpotPos.ToLower())
                    {
                        listFeaResultRowsDelete.Add(fea);
                    }
                }
            }
            // Rows are collected first and deleted afterwards because Delete on a newly added row
            // removes it from the Rows collection, which would break the enumeration above. Rows
            // that are already deleted or detached are skipped because their current values can't
            // be read.
            foreach (AnalysisModelDS.FeaResultRow fea in listFeaResultRowsDelete)
            {
                fea.Delete();
            }

            // Direction vector in the y-z plane built from the web angle, which Math.Cos and
            // Math.Sin take in radians; for example, an angle of 0 gives (0, 1, 0). The same
            // vector is used to select nodes and to read the deflections.
            var str1 = Math.Cos(stiffener.Properties.AngleWeb);
            var str2 = Math.Sin(stiffener.Properties.AngleWeb);
            var ssvector = new ComparableVector(0.0, str1, str2);

            // The search line runs along x at the stiffener's y and z. It goes from the bulkhead x
            // to the aft x when hotSpotPos is "aft" in any case, and to the forward x for any
            // other value.
            var startPoint = new ComparablePoint(csrXTbhd, yPos, zPos);
            ComparablePoint endPoint;

            if (hotSpotPos.ToLower() == "aft")
            {
                endPoint = new ComparablePoint(d1a1XAft, yPos, zPos);
            }
            else
            {
                endPoint = new ComparablePoint(d1a1XFwd, yPos, zPos);
            }

            // The tolerance follows the same mm-to-m rule as the positions.
            if (unit.ToLower() == "m")
            {
                tolerance = tolerance / 1000;
            }
  
                if (aSIF.SuperElementReferences.Count < 1)
                    return false;
                // Only the first super element is searched; its result cases are read once here
                // and reused for every lookup below.
                int superElementRef = aSIF.SuperElementReferences[0];
                List<ExternalResultData> resultCases = aSIF.GetResultCaseNames(superElementRef);

                // The node set built here is what each later GetDeflections call reads from.
                if (aSIF.BuildTargetNodeSet(superElementRef, startPoint, endPoint, ssvector, tolerance))
                {
                    if (loadConditionType == LoadConditionTypeEnum.CSR_B)
                    {

                        bool success = true;
                        // Four loading conditions, numbered 0 to 3. Each number is stored as text
                        // and matched again by LoadDeflectionsFromDSToMTable.
                        for (int i = 0; i < 4; i++)
                        {
                            var localSuccess = true;
                            // h1 and h2 hold the deflections of load cases 1 and 2 of the current
                            // loading condition, so that an "estimated" mapping later in the same
                            // condition can be computed from them; -1 means not yet read.
                            double h1 = -1;
                            double h2 = -1;
                            bool negative = false;
                            // The first pass covers load cases 1 to 9 with the flag false, and the
                            // second repeats cases 5 to 8 with the flag true, giving up to 13 rows
                            // per loading condition. localSuccess, h1 and h2 carry over from the
                            // first pass into the second.
                            for (int j = 1; j <= 2; j++)
                            {
                                int from = 0, to = 0;
                                if (j == 1)//For Hull Girder Loading 
                                {
                                    from = 1; to = 9;
                                }
                                else if (j == 2)//For Local Loading
                                {
                                    yPos = -yPos;
                                    from = 5; to = 8;
                                    negative = true;
                                }
                                for (int loadcase = from; loadcase <= to; loadcase++)
                                {
                                    bool localCaseSuccess = true;
                                    double value = 0.0;
                                    double result = 0.0;

                                    // Mapped result-case name for this loading condition and case
                                    // number; it is empty when no row or no value exists.
                                    string resultCaseFromDS = getLoadCaseFromDS(analysisModel, i, loadcase, csRow.ScriptID);

                                    // An empty or "none" mapping counts as a failed case: no row
                                    // is written and the method will return false, but the loops
                                    // continue.
                                    if (resultCaseFromDS != string.Empty && resultCaseFromDS.ToLower() != "none")
                                    {
                                        // For "estimated" no file lookup is made, and value stays
                                        // 0 until the average below replaces it.
                                        if (resultCaseFromDS != "estimated")
                                        {
                                            bool found = false;
                                            try
                                            {
                                                // The first result case whose name contains the
                                                // mapped text is used, so a short mapping can match
                                                // a longer name. If nothing matches, the case counts
                                                // as failed and no row is written for it.
                                                foreach (ExternalResultData resultData in resultCases)
                                                {
                                                    if (resultData.ResultCaseName.Contains(resultCaseFromDS))
                                                    {
                                                        aSIF.GetDeflections(superElementRef, resultData, ssvector, out result);
                                                        found = true;
                                                        break;
                                                    }
                                                }
                                                if (!found)
                                                    localCaseSuccess = false;
                                            }
                                            catch (Exception exception)
                                            {
                                                // A read error is added to the error list and
                                                // treated like a missing match, so the remaining
                                                // cases still run.
                                                errorList.Add(new Message(exception));
                                                localCaseSuccess = false;
                                            }
                                            if (localCaseSuccess)
                                                value = result;
                                            else
                                            {
                                                value = -1;
                                                localCaseSuccess = false;
                                                success = false;
                                            }
                                        }
                                        // Only cases 1 and 2 affect localSuccess. A failure of
                                        // either one makes every later "estimated" case of this
                                        // loading condition fail.
                                        if (loadcase == 1)
                                        {
                                            if (localCaseSuccess)
                                                h1 = value;
                                            else
                                                localSuccess = false;
                                        }

                                        if (loadcase == 2)
                                        {
                                            if (localCaseSuccess)
                                                h2 = value;
                                            else
                                                localSuccess = false;
                                        }
                                        if (resultCaseFromDS == "estimated")
                                        {
                                            if (localSuccess)
                                            {
                                                // Average of the two cases; for example, h1 = 2.0
                                                // and h2 = 4.0 give 3.0. Cases run in ascending
                                                // order, so an "estimated" mapping on case 3 or
                                                // higher sees both values already read.
                                                value = EstimatedStaticValue(h1, h2);
                                            }
                                            else
                                            {
                                                value = -1;
                                                localCaseSuccess = false;
                                                success = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        value = -1;
                                        localCaseSuccess = false;
                                        success = false;
                                    }
                                    if (localCaseSuccess)
                                    {
                                        // The case number becomes the sea-state label stored in
                                        // the row.
                                        string cName = LoadCaseNumberToSeaState(loadcase);
                                        // Values in mm are rounded to two decimals. For any other
                                        // unit the value is taken as metres and multiplied by 1000
                                        // first; for example, 0.0123456 becomes 12.3456 and then
                                        // 12.35.
                                        if (unit.ToLower() == "mm")
                                        {
                                            value = Convert.ToDouble(value.ToString("0.00"));
                                            analysisModel.FeaResult.AddFeaResultRow(value, i.ToString(), cName, hotSpotPos.ToLower(), panel.ScriptId, stiffener.ScriptId, csRow.ScriptID, negative, 1);
                                        }
                                        else
                                        {
                                            value = value * 1000;
                                            value = Convert.ToDouble(value.ToString("0.00"));
                                            analysisModel.FeaResult.AddFeaResultRow(value, i.ToString(), cName, hotSpotPos.ToLower(), panel.ScriptId, stiffener.ScriptId, csRow.ScriptID, negative, 1);
                                        }
                                    }
                                    else
                                    {
                                        success = false;
                                    }
                                }
                            }
                        }
                        return success;
                    }
                    else if (loadConditionType == LoadConditionTypeEnum.MELVENIX_1A1 ||
                        loadConditionType == LoadConditionTypeEnum.GALRETO || 
                        loadConditionType == LoadConditionTypeEnum.CSR_H)
                    {
                        // For the other three types, the loading conditions come from the ship's
                        // load data and the case names from the type. Each condition and case pair
                        // gives one row, stored with those names as text and the flag false.
                        List<string> conditionsFatigue = RelDeflUtil.GetLoadConditionsForFatigue(compAndLoads, loadConditionType);
                        List<string> caseFatigue = RelDeflUtil.GetLoadCasesForFatigue(loadConditionType);

                        bool success = true;
                        
                        foreach (string loadCondition in conditionsFatigue)
                        {
                            foreach (string loadCase in caseFatigue)
                            {
                                bool localCaseSuccess = true;
                                double value;
                                
                                double result = 0.0;
                                    
                                // Lookup keyed by condition name, case name and cross-section
                                // position; the table used depends on the type.
                                string resultCaseFromDS = getResultCaseFromDS(analysisModel, loadCondition, loadCase, 
                                    csRow.ScriptID,loadConditionType);

                                if (resultCaseFromDS != string.Empty && resultCaseFromDS.ToLower() != "none")
                                {
                                    bool found = false;
                                    try
                                    {
                                        // A mapping that matches no result case counts as failed.
                                        foreach (ExternalResultData resultData in resultCases)
                                        {
                                            if (resultData.ResultCaseName.Contains(resultCaseFromDS))
                                            {
                                                aSIF.GetDeflections(superElementRef, resultData, ssvector, out result);
                                                found = true;
                                                break;
                                            }
                                        }
                                        if (!found)
                                            localCaseSuccess = false;
                                    }
                                    catch (Exception exception)
                                    {
                                        errorList.Add(new Message(exception));
                                        localCaseSuccess = false;
                                    }
                                    if (localCaseSuccess)
                                        value = result;
                                    else
                                    {
                                        value = -1;
                                        success = false;
                                    }
                                }
                                else
                                {
                                    value = -1;
                                    localCaseSuccess = false;
                                    success = false;
                                }
                                if (localCaseSuccess)
                                {
                                    // Unlike the CSR_B branch, these values are not rounded; units
                                    // other than "mm" are multiplied by 1000 in the same way.
                                    if (unit.ToLower() == "mm")
                                    {
                                        analysisModel.FeaResult.AddFeaResultRow(value, loadCondition, 
                                            loadCase, hotSpotPos.ToLower(), panel.ScriptId, stiffener.ScriptId,
                                            csRow.ScriptID, false, 1);
                                    }
                                    else
                                    {
                                        value = value * 1000;
                                        analysisModel.FeaResult.AddFeaResultRow(value, loadCondition, 
                                            loadCase, hotSpotPos.ToLower(), panel.ScriptId, stiffener.ScriptId,
                                            csRow.ScriptID, false, 1);

                                    }
                                }
                            }
                        }
                        return success;
                    }
                }

            // Reached when the node set can't be built or the load-condition type is none of the
            // four handled.
            return false;
        }

        /// <summary>
        /// Instance wrapper around GetSifTool.
        /// </summary>
        public ARSSIFTool newICheckdeflection(string sinFilePathName)
        {
            return GetSifTool(sinFilePathName);
        }

        /// <summary>
        /// this static method returns an instance of ICheckDeflection interface
        /// and can be called from anywhere to open the sin file, compress and get deflection
        /// </summary>
        /// <param name="sinFilePathName">Filename of sin-file to open.</param>
        /// <returns></returns>
        public static ARSSIFTool GetSifTool(string sinFilePathName)
        {
            // The file is passed as a directory ending in a backslash plus a name without
            // extension. The system temp directory, also ending in a backslash, is given as the
            // working path. Any error while opening is rethrown with the cause as the inner
            // exception.
            string locpath = Path.GetDirectoryName(sinFilePathName);
            locpath += "\\";
            string fileName = Path.GetFileNameWithoutExtension(sinFilePathName);

            string compressPath = Path.GetTempPath();
            if (!compressPath.EndsWith(@"\"))
            {
                compressPath += @"\";
            }
            try
            {
                return new ARSSIFTool(locpath, fileName, compressPath);
            }
            catch (Exception e)
            {
                throw new Exception("Can not read SIF-file", e);
            }
        }

        /// <summary>
        /// Fills the caller's list. AddRange runs the iterator below to its end, so the file is
        /// closed afterwards.
        /// </summary>
        public void GetResultCases(string sinFilePathName, List<string> resultCases)
        {
            resultCases.AddRange(GetResultCases(sinFilePathName));
        }
        /// <summary>
        /// Runs lazily: the file is opened only when enumeration starts, and the using block
        /// disposes it when enumeration ends or stops early. The sequence is empty when the file
        /// has no super element or no result-case list. CloseDataBase runs only after all names
        /// have been read.
        /// </summary>
        public static IEnumerable<string> GetResultCases(string sinFilePathName)
        {
            using (var aSIF = GetSifTool(sinFilePathName))
            {
                var iCheckDef = aSIF;
                if (iCheckDef.SuperElementReferences.Count < 1)
                    yield break;
                int superElementRef = iCheckDef.SuperElementReferences[0];
                List<ExternalResultData> resultCases = iCheckDef.GetResultCaseNames(superElementRef);
                if (resultCases != null)
                {
                    foreach (ExternalResultData resultData in resultCases)
                    {
                        yield return resultData.ResultCaseName;
                    }
                }

                iCheckDef.CloseDataBase();
            }
        }
        /// <summary>
        /// Mean of the two case values.
        /// </summary>
        private static double EstimatedStaticValue(double h1, double h2)
        {
            return (h1 + h2)/ 2.0;
        }

        /// <summary>
        /// Case numbers 1 to 9 map to the labels that LoadDeflectionsFromDSToMTable reads back; any
        /// other number gives an empty string. The "static" label for case 9 has no cell in that
        /// table.
        /// </summary>
        private static string LoadCaseNumberToSeaState(int iLoadCase)
        {
            switch (iLoadCase)
            {
                case 1:
                    return "h1";
                case 2:
                    return "h2";
                case 3:
                    return "f1";
                case 4:
                    return "f2";
                case 5:
                    return "r1";
                case 6:
                    return "r2";
                case 7:
                    return "p1";
                case 8:
                    return "p2";
                case 9:
                    return "static";
                default:
                    return string.Empty;
            }
        }



        #endregion



        #region Load Deflections into Models

 

        /// <summary>
        /// Transfer deflections loaded from the database to the output tables 
        /// and adding the script id to the profile
        /// </summary>
        /// <returns>True if anything was transfered to the PRCAL model</returns>
        public bool LoadDeflectionsFromDSToMTable(MCrossSectionExtent cse, MPanel panel, MStiffener stiffener, string hotspotPos, MTableInfo TableDefInfo)
        {
            // Each call appends one new row, to the forward table when hotspotPos is "fwd" in any
            // case and to the aft table otherwise, with the panel and stiffener names in the first
            // two cells. Returns true whenever the data set exists, whether or not any result
            // matched.
            AnalysisModelDS ds = _csc.FEAResultDS;

            if (ds == null)
                return false;

            MTable rdeflRowTable = null;
            if (hotspotPos.ToLower() == "fwd")
                rdeflRowTable = stiffener.HotSpotFwd.FEAResult.Table;
            else
                rdeflRowTable = stiffener.HotSpotAft.FEAResult.Table;

            rdeflRowTable.TableInfo = TableDefInfo;
            MRow targetRow = rdeflRowTable.NewRow();
            rdeflRowTable.AddRow(targetRow);

            targetRow.Cells[0] = panel.Name;
            targetRow.Cells[1] = stiffener.Name;

            // Matching rows fill cells 2 to 13, and r1, r2, p1 and p2 each go to one of two cells
            // depending on the stored flag. Only loading conditions "0" to "3" are read. A later
            // matching row overwrites the same cell, so with several conditions the last one in
            // table order remains. An error on one row is logged and the scan continues.
            foreach (AnalysisModelDS.FeaResultRow fea in ds.FeaResult.Rows)
            {
                if (fea.RowState != DataRowState.Deleted && fea.RowState != DataRowState.Detached)
                {
                    if (fea.rCrossSectionPosition.ToLower() == cse.ScriptId.ToLower()
                        && fea.rPanel.ToLower() == panel.ScriptId.ToLower()
                        && fea.rStiffener.ToLower() == stiffener.ScriptId.ToLower()
                        && fea.rHotSpot.ToLower() == hotspotPos.ToLower())
                    {
                        try
                        {
                            for (int i = 0; i < 4; i++)
                            {
                                if (fea.LoadingCondition == i.ToString())
                                {
                                    if (fea.SeaState.ToLower() == "h1")
                                        targetRow.Cells[2] = fea.RelativeDeflection;
                                    if (fea.SeaState.ToLower() == "h2")
                                        targetRow.Cells[3] = fea.RelativeDeflection;
                                    if (fea.SeaState.ToLower() == "f1")
                                        targetRow.Cells[4] = fea.RelativeDeflection;
                                    if (fea.SeaState.ToLower() == "f2")
                                        targetRow.Cells[5] = fea.RelativeDeflection;
                                    if (fea.SeaState.ToLower() == "r1" && fea.isWeatherSide == false)
                                        targetRow.Cells[6] = fea.RelativeDeflection;
                                    if (fea.SeaState.ToLower() == "r1" && fea.isWeatherSide == true)
                                        targetRow.Cells[7] = fea.RelativeDeflection;
                                    if (fea.SeaState.ToLower() == "r2" && fea.isWeatherSide == false)
                                        targetRow.Cells[8] = fea.RelativeDeflection;
                                    if (fea.SeaState.ToLower() == "r2" && fea.isWeatherSide == true)
                                        targetRow.Cells[9] = fea.RelativeDeflection;
                                    if (fea.SeaState.ToLower() == "p1" && fea.isWeatherSide == false)
                                        targetRow.Cells[10] = fea.RelativeDeflection;
                                    if (fea.SeaState.ToLower() == "p1" && fea.isWeatherSide == true)
                                        targetRow.Cells[11] = fea.RelativeDeflection;
                                    if (fea.SeaState.ToLower() == "p2" && fea.isWeatherSide == false)
                                        targetRow.Cells[12] = fea.RelativeDeflection;
                                    if (fea.SeaState.ToLower() == "p2" && fea.isWeatherSide == true)
                                        targetRow.Cells[13] = fea.RelativeDeflection;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            _csc.Errors.Add(new Message(ex));
                        }
                    }
                }
            }
            
            return true;
        }

        /// <summary>
        /// Scans CSRBulkLoadCases for a row with the same cross-section script ID, ignoring case,
        /// and the same LCID, then returns the column for the case number; for example, case 3
        /// reads F1. Rows missing either key column are skipped. If the column is null, the scan
        /// continues to later rows. The result is empty when no row supplies a value or the number
        /// is outside 1 to 9.
        /// </summary>
        private static string getLoadCaseFromDS(AnalysisModelDS ds, int loadingCondition, int loadCase, string relDispl_scriptID)
        {
            foreach (AnalysisModelDS.CSRBulkLoadCasesRow row in ds.CSRBulkLoadCases.Rows)
            {
                if ((row.RowState != DataRowState.Deleted) && (row.RowState != DataRowState.Detached))
                {
                    if (!row.IsNull("CrossSectionPosition_ScriptID") && !row.IsNull("LCID"))
                    {
                        if (row.CrossSectionPosition_ScriptID.ToLower() == relDispl_scriptID.ToLower()
                            && row.LCID == loadingCondition)
                        {
                            if (loadCase == 1)
                            {
                                if (!row.IsH1Null())
                                    return row.H1;
                            }
                            else if (loadCase == 2)
                            {
                                if (!row.IsH2Null())
                                    return row.H2;
                            }
                            else if (loadCase == 3)
                            {
                                if (!row.IsF1Null())
                                    return row.F1;
                            }
                            else if (loadCase == 4)
                            {
                                if (!row.IsF2Null())
                                    return row.F2;
                            }
                            else if (loadCase == 5)
                            {
                                if (!row.IsR1Null())
                                    return row.R1;
                            }
                            else if (loadCase == 6)
                            {
                                if (!row.IsR2Null())
                                    return row.R2;
                            }
                            else if (loadCase == 7)
                            {
                                if (!row.IsP1Null())
                                    return row.P1;
                            }
                            else if (loadCase == 8)
                            {
                                if (!row.IsP2Null())
                                    return row.P2;
                            }
                            else if (loadCase == 9)
                            {
                                if (!row.IsStaticNull())
                                    return row.Static;
                            }
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// In the first branch the primary-key lookup uses (script ID, condition); in the second it
        /// uses (condition, script ID). Each order must match that table's primary key, because
        /// Rows.Contains and Find need one. In the second table, '-' in the case name is replaced
        /// by '_', and the method returns the first non-null column, in column order, whose name
        /// contains that text. A missing row or any other type gives an empty string.
        /// </summary>
        private static string getResultCaseFromDS(AnalysisModelDS ds, string loadCondition, string loadCase,
            string relDispl_scriptID, LoadConditionTypeEnum loadConditionType)
        {
            if (loadConditionType == LoadConditionTypeEnum.MELVENIX_1A1)
            {
                object[] searchTerms = { relDispl_scriptID, loadCondition };
                if (ds.MELVENIX1A1LoadCases.Rows.Contains(searchTerms))
                {
                    var row = ds.MELVENIX1A1LoadCases.Rows.Find(searchTerms) as AnalysisModelDS.MELVENIX1A1LoadCasesRow;
                    if (row != null)
                    {
                        if (loadCase == "External" && !row.IsExternalNull())
                            return row.External;
                        if (loadCase == "Internal" && !row.IsInternalNull())
                            return row.Internal;
                        if (loadCase == "Static" && !row.IsStaticNull())
                            return row.Static;
                    }
                }
            }
            else if (loadConditionType == LoadConditionTypeEnum.CSR_H ||
                loadConditionType == LoadConditionTypeEnum.GALRETO)
            {
                object[] searchTerms = { loadCondition, relDispl_scriptID };
                if (ds.CSRH_LoadCases.Rows.Contains(searchTerms))
                {
                    var row = ds.CSRH_LoadCases.Rows.Find(searchTerms) as AnalysisModelDS.CSRH_LoadCasesRow;
                    if (row != null)
                    {
                        string searchtext = loadCase.Replace('-', '_');
                        foreach (DataColumn col in ds.CSRH_LoadCases.Columns)
                        {
                            if (col.ColumnName.Contains(searchtext) && (!row.IsNull(col)))
                                return row[col].ToString();
                        }
                    }
                }
            }
            return string.Empty;
        }
        #endregion


    }
}
