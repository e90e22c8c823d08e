/*
 * Builds the folder and file paths for an analysis export and opens writers for a generated script
 * file and a geometry text file. It then writes grid definitions into the script: the X direction
 * from the ship's frame table, and the Y and Z directions from the girders-and-bulkheads grid.
 * ValidateWorkspacePath must run first, because it sets JsFileFullPath, _workspacePath and
 * _txtStream, which the other methods use. When IsModellingGridAvailable is true, one
 * ModellingGrid object is emitted: WriteJsFrameTable creates it and sets XSpacings, and
 * WriteJsYZGrid only assigns YSpacings and ZSpacings to it. Otherwise each axis becomes a separate
 * 1D grid point set. TxtStreamFinishCleaning flushes and closes the script writer when writing is
 * done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using Constants = GALDALOR.Commons.Plugin.Service.Model.Constants;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using YZGrid = GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.YZGrid;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public partial class ExportMain
    {
        /// <summary>
        /// Returns false if either output file exists and cannot be deleted. Otherwise it opens
        /// both output streams and returns true.
        /// </summary>
        public bool ValidateWorkspacePath()
        {
            //GeniE version earlier to 8.1.5 may cause wrong exporting of NON-Structure properties
            if (!IsGenieVersionLaterOrEqual("8.1.5"))
            {
                // This only logs a warning, and the export carries on.
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "It is recommended to use GeniE version v.8.1.37 or above for model exporting. Otherwise the exported GeniE model may have wrong NON-Structure properties.");
            }


            IPluginStorageService clientStorageService = GetPluginStorageService();
            PluginWorkspace pluginWorkspace = GetPluginWorkspace();

            //get absolute and relative address of model folder
            var trimmedRelativePath = _feAnalysis.FolderName;
            var workspacePath = Path.Combine(clientStorageService.ClientRoot, pluginWorkspace.RelativePath);
            var nodePath = "FEAnalyses";
            // For example, folder "A1" and workspace "Ws" give <ClientRoot>\<workspace
            // RelativePath>\FEAnalyses\A1, and the data folder below becomes ...\A1\Ws.
            var fullPath = Path.Combine(Path.Combine(workspacePath,  nodePath), trimmedRelativePath); //path to model folder

            //full path of the model
            _workspacePath = Path.Combine(fullPath, _genieWorkspaceName); // path to data
            //relative path of the model
            _workspaceRelativePath = Path.Combine("\\"+nodePath, trimmedRelativePath, _genieWorkspaceName);

            
            // The model file sits inside the folder of the same name, e.g. ...\Ws\Ws.gnx. The
            // extension check ignores case, so "Ws.GNX" is kept as it is.
            _gnxFilePath = Path.Combine(_workspacePath, _genieWorkspaceName);
            if (!_gnxFilePath.ToLower().EndsWith(".gnx"))
            {
                _gnxFilePath += ".gnx";
            }

            _jsFileName = _genieWorkspaceName + "_nhgenerated.js";
            JsFileFullPath = Path.Combine(_workspacePath, _jsFileName);
            var fileJs = new WorkspaceItemXml() { FileName = _jsFileName, RelativePath = _workspaceRelativePath };
            // The check deletes any existing file at this path, so a script left by an earlier
            // export is removed. Only a file that cannot be deleted stops the export.
            if (CheckIfFileLocked(JsFileFullPath))
            {
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Another exporting process is on-going. Please wait until it is completed.");
                return false;
            }
            // The stream is opened through the workspace item, by file name and relative path.
            // JsFileFullPath is used only for the check above and by IsGenieWorkspaceOpened.
            _jsFileStream = pluginWorkspace.GetOutputStream(fileJs);
            _txtStream = new StreamWriter(_jsFileStream);

            _txt_nh_FileName = _genieWorkspaceName + "_nhgeometry.txt";
            TxtNhFileFullPath = Path.Combine(_workspacePath, _txt_nh_FileName);
            var fileTxt_nh = new WorkspaceItemXml() { FileName = _txt_nh_FileName, RelativePath = _workspaceRelativePath };
            // Same probe-by-delete check as for the script file, applied to the geometry text
            // file.
            if (CheckIfFileLocked(TxtNhFileFullPath))
            {
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Another exporting process is on-going. Please wait until it is completed.");
                return false;
            }
            _txt_nh_FileStream = pluginWorkspace.GetOutputStream(fileTxt_nh);
            _txt_nh_stream = new StreamWriter(_txt_nh_FileStream);

            return true;
        }

        public bool IsGenieWorkspaceOpened()
        {
            string geniedataLockFileName = FeaConstants.GenieDataLockFileName;
            // The lock file is looked for in the same folder as the script file. JsFileFullPath
            // must already be set by ValidateWorkspacePath, or Directory.GetParent receives null.
            string geniedataLockFilePath = Path.Combine(Directory.GetParent(JsFileFullPath).FullName, geniedataLockFileName);
            if (CheckIfFileLocked(geniedataLockFilePath))
            {
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "GeniE workspace is already in use. Please close it and try again.");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check existence of the file and whether it is in use
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool CheckIfFileLocked(string filePath)
        {
            // The delete is the probe. A missing file counts as not locked, and any failure to
            // delete counts as locked. A file that is not locked is removed as a side effect.
            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch
                {
                    return true;
                }
            }
            return false;
        }

        internal void TxtStreamFinishCleaning()
        {
            // Flushing before Dispose pushes buffered script text into the stream. Only the script
            // writer is closed here; the geometry writer is not.
            _txtStream.Flush();
            _txtStream.Dispose();
        }

        internal void WriteJsFrameTable(double aftEnd, double fwdEnd)
        {
            // With the option off or no FrameTable child, nothing is written, not even the
            // try/catch wrapper.
            if (!_feAnalysis.Extrude.IncludeFrameTable)
            {
                return;
            }
            var pluginWorkspace = GetPluginWorkspace();
            GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable frameTable = 
                pluginWorkspace.Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            if (frameTable == null)
            {
                return;
            }
            WriteJs_TryCatch_Start();
            Point3DS startPoint = new Point3DS(0,0,0);
            Point3DS vectorPoint = new Point3DS(1000,0,0);
            const string prefix = "#";

            // Each FrameNo must be an integer string or "Stern", which maps to -9999. Any other
            // text, or a duplicate number, makes the dictionary build below throw.
            List<FrameSectionEntry> frameSections = frameTable.FrameSections.ToList();

            var xPositionStringHelper = new XPositionStringHelper();
            // The scaling by 1000 matches the millimetre value passed to the same converter at the
            // forward-extent check below.
            string frameAftEnd = xPositionStringHelper.ConvertFromDoubleToFrameNumber(aftEnd * 1000); 
            string frameFwdEnd = xPositionStringHelper.ConvertFromDoubleToFrameNumber(fwdEnd * 1000); 
            // The range is widened three frames past the frame just outside each extent. For
            // example, "#400-10" gives 399 and then 396, and "#700+3" gives 701 and then 704.
            int feaFrameNoAft = GetClosestOutsideFrameNo(frameAftEnd) - 3;
            int feaFrameNoFwd = GetClosestOutsideFrameNo(frameFwdEnd) + 3;
            // The grid starts at the widened aft frame. The vector of 1000 mm along X sets only
            // the grid direction.
            startPoint.X = xPositionStringHelper.ConvertFromFrameNoToDoubleInmm("#" + feaFrameNoAft);

            //if a frame number is "Stern" replace it with "-9999"
            //Create modelling grid from the FrameTable table 
            var frameDictionary = frameSections.ToDictionary(x => Convert.ToInt32(x.FrameNo.Replace("Stern", "-9999")), x => x.FrameSpacing);
            //sort by frame number
            frameDictionary = frameDictionary.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);
            
            // Both branches take Last() as the highest frame, which relies on the re-sort by key
            // above.
            var hasFixFEA = IsModellingGridAvailable();
            if (hasFixFEA)
            {
                //get the last frame and add xpos to it
                double posInMmFwd = xPositionStringHelper.ConvertFromFrameNoToDoubleInmm("#"+frameDictionary.Last().Key.ToString());
                // If the table stops aft of the forward model extent, one extra frame is added
                // with the last spacing. For example, last frame 700 and extent "#720+5" give 721
                // + 1 = 722.
                if (posInMmFwd < _fwdModelExtInmm)
                {
                    //create a frame number from this position
                    string fwdFrameStr = xPositionStringHelper.ConvertFromDoubleToFrameNumber(_fwdModelExtInmm);
                    //convert back to fea frame no
                    var feaFwdFrame = GetClosestOutsideFrameNo(fwdFrameStr)+1;
                    frameDictionary.Add(feaFwdFrame, frameDictionary.Last().Value);
                }
                WriteJsGeneral("// Modelling grid");
                // The grid is created with single placeholder tuples. XSpacings is replaced below,
                // and the Y and Z spacings are set later in WriteJsYZGrid.
                WriteJsGeneral(FeaConstants.ModellingGridName +" = ModellingGrid(0 m, Array(Tuple(0, 0 m)), 0 m, true, Array(Tuple(0, 0 m)), 0 m, Array(Tuple(0, 0 m)));");
                double posInMm = xPositionStringHelper.ConvertFromFrameNoToDoubleInmm("#0");
                // XBase is the position of frame 0, so the XSpacings tuple keys count frames from
                // frame 0.
                WriteJsGeneral(FeaConstants.ModellingGridName + ".XBase = " + posInMm + " mm;");
                string modellingGridString = GetModellingGridString(frameDictionary);
                WriteJsGeneral(FeaConstants.ModellingGridName + ".XSpacings = Array(" + modellingGridString + ");");
            }
            else
            {
                //add the last item so the highest frame structure spacing is included
                frameDictionary.Add(9999, frameDictionary.Last().Value);
                //find min and max frames to str
                var boundIndexAft = frameDictionary.Where(o => o.Key <= feaFrameNoAft).OrderBy(o => o.Key).Last().Key;
                // The aft bound is the highest table frame at or aft of feaFrameNoAft; the forward
                // bound is the lowest at or forward of feaFrameNoFwd. The 9999 sentinel gives a
                // forward bound for any feaFrameNoFwd up to 9999. If no frame lies aft of
                // feaFrameNoAft, Last() throws.
                var boundIndexFwd = frameDictionary.Where(o => o.Key >= feaFrameNoFwd)
                    .OrderBy(o => o.Key)
                    .First()
                    .Key;

                //Create frame table extended to service end limit we gathered before
                var XList = frameDictionary.Where(o => o.Key >= boundIndexAft && o.Key <= boundIndexFwd).OrderBy(o => o.Key);
                //convert to list of strings
                List<string> refList = XList.Select(o => o.Key.ToString()).ToList();
                // The end references are replaced by the widened frames, so the grid runs from,
                // say, 396 to 704. The spacings still come from the table entries at the bound
                // frames.
                refList[0] = feaFrameNoAft.ToString();
                refList[refList.Count - 1] = feaFrameNoFwd.ToString();

                List<string> valList = XList.Select(o => o.Value + "mm").ToList();
                // N reference frames bound N-1 intervals, and each interval takes the spacing of
                // its aft entry.
                valList = valList.Take(valList.Count() - 1).ToList(); //skip the last item

                WriteJsGeneral("// Frame table from ship model");
                WriteJsGeneral(Get1DGridPointStr("FrameTable", vectorPoint, startPoint, refList, valList, prefix));
            }

            WriteJs_TryCatch_End();
        }

        /// <summary>
        /// Produces "Tuple(key, spacing mm)" text: first a key-0 tuple, then every entry with a
        /// positive key. For example, {-9999:600, 0:700, 50:800} gives "Tuple(0, 700 mm),Tuple(50,
        /// 800 mm)". First() throws if no spacing is positive, and Last() throws if no key is 0 or
        /// below.
        /// </summary>
        private string GetModellingGridString(Dictionary<int, double> gridDict)
        {
            //add very first item which is duplicate of the the second item
            var rep = gridDict.Values.Where(x => x > 0).First();
            //if the frame 0 is not present in the frame table InfoList, use the frame table subdivision
            var centerMax = gridDict.Where(x => x.Key <= 0).ToList().Last().Value;
            // A zero spacing at or before frame 0 is replaced by the first positive spacing, so
            // the key-0 tuple never holds 0.
            if (centerMax == 0)
                centerMax = rep;


            var aftItem = new KeyValuePair<int, double>(0, centerMax);
            
            //now we can remove the actual first item at frame 0
            var modelingGridDict = new List<KeyValuePair<int, double>> { aftItem };
            modelingGridDict.AddRange(gridDict.Where(x => x.Key > 0).ToList());

            var valList = new List<string>();
            foreach (var item in modelingGridDict)
            {
                // The "0.##" format rounds values to at most two decimals and drops trailing
                // zeros.
                valList.Add("Tuple(" + item.Key.ToString("0.##") + ", " + item.Value.ToString("0.##") + " mm)");
            }

            return String.Join(",", valList);
        }

        /// <summary>
        /// Convert from string representation of frame_no based on xPositionStringHelper.ConvertFromDoubleToFrameNumber
        /// into the frame number that coverts it just outside the hull and include it in FEA
        /// </summary>
        /// <param name="posStr"></param>
        /// <returns></returns>
        private int GetClosestOutsideFrameNo(string posStr)
        {
            //e.g. #400-10 => 399, #700+3 => 701

            var normalizedString = posStr.Replace("#", "").Replace(" ", "");
            // The sign is removed first, so that the '-' split below sees only an offset
            // separator. A negative frame such as "#-5+2" becomes "5+2", then 5 with +1, giving 1
            // - 5 = -4.
            bool isNegativeFrame = normalizedString.StartsWith("-");
            if (isNegativeFrame)
            {
                normalizedString = normalizedString.Substring(1);
            }

            int appendExtraFrame = 0;
            if (normalizedString.Contains("+"))
            {
                normalizedString = normalizedString.Split('+')[0];
                appendExtraFrame = 1;
            }
            if (normalizedString.Contains("-"))
            {
                // A leading minus sign was removed above, so splitting on '-' only strips the
                // offset and the frame sign is applied again below.
                normalizedString = normalizedString.Split('-')[0];
                appendExtraFrame = -1;
            }
            // Input with no frame digits, such as "+3", is read as frame 0, giving 0 + 1 = 1.
            if (string.IsNullOrEmpty(normalizedString))
            {
                normalizedString = "0";
            }
            // The one-frame step goes outward in the direction of the offset, independent of the
            // frame's sign.
            appendExtraFrame = appendExtraFrame + (isNegativeFrame ? -1 : 1) * Convert.ToInt32(normalizedString);
            return appendExtraFrame;
        }

        /// <summary>
        /// refList entries are written unquoted, as numbers, and valList entries are written as
        /// given. Only the prefix is quoted. Callers pass one fewer value than references.
        /// </summary>
        private string Get1DGridPointStr(string gridName, Point3DS vectorPoint, Point3DS startPoint, List<string> refList, List<string> valList, string prefix)
        {
            return gridName +" = " +
                   "Create1DGridPointSet(netNumeric, Vector3d("+vectorPoint.X+" mm" + "," + vectorPoint.Y + " mm" + "," + vectorPoint.Z + " mm" +
                   "), Point(" + startPoint.X + " mm" + ", " + startPoint.Y + "mm" + ", " + startPoint.Z + "mm" + "), " +
                   "Array(" + String.Join(",", refList) + ")" + ", " + "Array(" + String.Join(",", valList) + ")" + ", " + "'" + prefix + "');"
                ;
        }

        internal void WriteJsYZGrid()
        {
            if (!_feAnalysis.Extrude.IncludeYZGrid)
            {
                return;
            }
            try
            {
                var pluginWorkspace = GetPluginWorkspace();
                // Single() throws unless there is exactly one GirdersAndBulkheads item. The catch
                // below turns that, and any other failure in this method, into a warning.
                YZGrid gridModelOriginal = pluginWorkspace.Items.OfType<GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().Single().YZGrid;
                if (gridModelOriginal.GridLinesY.Count == 0 || gridModelOriginal.GridLinesZ.Count == 0)
                {
                    LogService.WarningMessage(GALDALOR.Commons.Plugin.Service.Model.Constants.LogServiceFEManagerCategory, "Warning: Y or Z grid is not defined hence not exported.");
                    return;
                }

                GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData gridShipData = pluginWorkspace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();

                if (gridShipData == null)
                {
                    return;
                }

                // The half breadth is only passed to PrepareYZGridInfo in the point-set branch.
                double gridHalfBreadth = gridShipData.MainDimensions.B.ValueInMillimeter / 2;

                //modeling grid info obtained from above from YZGrid
                if (IsModellingGridAvailable())
                {
                    //modeling grid info
                    WriteJsGeneral("");
                    WriteJsGeneral("// Modeling grid");
                    // These spacings attach to the ModellingGrid object that WriteJsFrameTable
                    // creates.
                    var yModellingGridString = GetYZModellingGridString(gridModelOriginal, "y");
                    var zModellingGridString = GetYZModellingGridString(gridModelOriginal, "z");

                    WriteJsGeneral(FeaConstants.ModellingGridName + ".YSpacings = Array(" + yModellingGridString + ");");
                    WriteJsGeneral(FeaConstants.ModellingGridName + ".ZSpacings = Array(" + zModellingGridString + ");");
                }
                else
                {
                    //model grid info
                    WriteJsGeneral("");
                    WriteJsGeneral("// YZGrid from ship model");
                    // Both Y and Z point sets are placed at the aft model extent in X.
                    Point3DS startPoint = new Point3DS(_aftModelExtInmm, 0, 0);

                    Point3DS yVectorPoint = new Point3DS(0, 1000, 0);
                    Point3DS zVectorPoint = new Point3DS(0, 0, 1000);

                    const string gridNameY = "Ygrid";
                    const string gridNameZ = "Zgrid";

                    var gridYCalc = PrepareYZGridInfo(gridModelOriginal, axisName: "y", gridHalfBreadth);
                    var gridYRefList = gridYCalc.Item1;
                    var gridYValList = gridYCalc.Item2;
                    var gridYNameInfo = gridYCalc.Item3;

                    WriteJsGeneral(Get1DGridPointStr(gridNameY, yVectorPoint, startPoint, gridYRefList, gridYValList, "_y"));
                    // The Y and Z name info is handed to Rename1DGridPoint together with the
                    // script writer.
                    Rename1DGridPoint(gridYNameInfo, _txtStream, gridNameY);

                    var gridZCalc = PrepareYZGridInfo(gridModelOriginal, axisName: "z", gridHalfBreadth);
                    var gridZRefList = gridZCalc.Item1;
                    var gridZValList = gridZCalc.Item2;

                    WriteJsGeneral(Get1DGridPointStr(gridNameZ, zVectorPoint, startPoint, gridZRefList, gridZValList, "_z"));
                    var gridZNameInfo = gridZCalc.Item3;
                    Rename1DGridPoint(gridZNameInfo, _txtStream, gridNameZ);

                    //Example: Grid2d = Create2DGridPointSet(Ygrid, Zgrid)
                    //generate grid 2d for the boundary conditions
                    WriteJsGeneral("Grid2d = Create2DGridPointSet(" + gridNameY + ", " + gridNameZ + ");");
                }
            }
            catch (Exception e)
            {
                LogService.WarningMessage(GALDALOR.Commons.Plugin.Service.Model.Constants.LogServiceFEManagerCategory, "Warning: YZ grid is not properly defined hence not exported.", true, false, e);
            }
        }

        /// <summary>
        /// Keeps only positive grid coordinates and encodes them as run-length spacings for
        /// GetModellingGridString. For example, Y lines at -1000, 0, 1000, 2000, 3000 and 4500 give
        /// {0:1000, 3:1500, 4:0}, which becomes "Tuple(0, 1000 mm),Tuple(3, 1500 mm),Tuple(4, 0
        /// mm)".
        /// </summary>
        private string GetYZModellingGridString(YZGrid yzGrid, string gridInfo)
        {
            List<double> gridInfoList = new List<double>();
            Dictionary<int, double> grid_refs = new Dictionary<int, double>();
            int addAtEndCount = 0;
            switch (gridInfo.ToLower())
            {
                case "y":
                    
                    //condition to pick the first grid value that considers negative symmetric grid value
                    Func<GridLineY, bool> yComparer = x => x.GetValueInMillimeter() > 0;
                    //collect the positive Y grid values
                    gridInfoList = yzGrid.GridLinesY.Where(yComparer).Select(x => x.GetValueInMillimeter()).ToList();
                    //suppress any no-symm value (like 0) at the centerline
                    addAtEndCount = Math.Max(yzGrid.GridLinesY.Where(x => Math.Abs(x.GetValueInMillimeter()) < Tolerance.Snap).ToList().Count-1, 0);
                    // Each extra line within Tolerance.Snap of zero, beyond the first, raises the
                    // final index by one.
                    break;
                case "z":
                    //condition to pick the first grid value that considers negative symmetric grid value
                    Func<GridLineZ, bool> zComparer = x => x.GetValueInMillimeter() > 0;
                    //collect the positive Z grid values
                    gridInfoList = yzGrid.GridLinesZ.Where(zComparer).Select(x => x.GetValueInMillimeter()).ToList();
                    //suppress any no-symm value (like 0) at the centerline 
                    addAtEndCount = Math.Max(yzGrid.GridLinesZ.Where(x => Math.Abs(x.GetValueInMillimeter()) < Tolerance.Snap).ToList().Count-1, 0);
                    break;
                default:
                    // An unknown axis yields null, and an axis with no positive lines yields an
                    // empty string, which the caller writes as "Array()".
                    return null;
            }
            if (gridInfoList.Count == 0)
                return string.Empty;
            
            //create grid from distances
            grid_refs = new Dictionary<int, double>();
            grid_refs.Add(0, gridInfoList[0]); //start point
            int pop = 0;
            //create modeling grid from grid info
            for (int i = 0; i < gridInfoList.Count - 1; i++)
            {
                double gap = gridInfoList[i+1] - gridInfoList[i]; 
                // Gaps below Tolerance.Snap, including repeated or decreasing coordinates, are
                // skipped. pop counts them so that later indices shift back.
                if (gap < (Tolerance.Snap))
                {//supress very small grid values
                    pop += 1;
                    continue;
                }
                var lastgap = grid_refs.Last().Value;
                // A new entry is added only when the spacing changes. Its key is the index of the
                // line where the new spacing starts.
                if (Math.Abs(gap - lastgap) > Tolerance.Snap)//only append if there is a change in subsequent spacing
                    grid_refs.Add(i + 1 - pop ,gap);//i+1 saved in the index for easier iteration
            }
            // The closing entry has spacing 0, and its key is the number of kept lines plus the
            // extra centreline count.
            grid_refs.Add(gridInfoList.Count - pop + addAtEndCount, 0); //end point

            var gridExportString = GetModellingGridString(grid_refs);
            return gridExportString;
        }

    }
}
