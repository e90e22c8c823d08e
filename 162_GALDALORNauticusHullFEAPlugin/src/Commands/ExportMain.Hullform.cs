/*
 * Builds the hull-form parts of an FEA script export. It turns Y or Z grid lines into spacing runs
 * and point renames, writes the hull-form faces script with a face method chosen by target version
 * and model coverage, and builds the middle hull-form face from station sections cut through the
 * hull surfaces. SetGeoModel_HullformSurfaces fills _hullFormSurfaces and SetHullFormCurveControl
 * sets the point count and station spacing; GetMiddleHullFormFeaFace reads both, so both must run
 * first. GetMidHullFormLimits and GetHullFromCurveXPositionList choose the X range and stations,
 * snapping to girder and bulkhead positions where possible.
 */
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using YZGrid = GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.YZGrid;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using OBBEBEX.One.Geometry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public partial class ExportMain
    {
        /// <summary>
        /// Packs a grid axis into run-length spacing. Item1 holds the point index where each new
        /// spacing starts, plus the last index; Item2 holds each spacing; Item3 maps point indices
        /// to labels to apply. Example: Y values 0, 700, 1400, 2100, 2900 give indices [0, 3, 4]
        /// and spacings [700, 800]. Returns null for an axis other than y or z. It needs at least
        /// one grid line at or above zero, because the first value is read unchecked.
        /// </summary>
        private Tuple<List<string>, List<string>, Dictionary<int, string>> PrepareYZGridInfo(YZGrid yzGrid, string axisName, double halfB)
        {
            List<string> changedGridLineIndexList = new List<string>();
            List<string> gridLineValueDiffList = new List<string>();
            List<string> gridLabelList = new List<string>();
            List<string> gridLineRealValueList = new List<string>();
            Dictionary<int, string> renameDict = new Dictionary<int, string>();
            // Becomes 1 when a baseline point is inserted before the first grid line, shifting
            // every later point index by one.
            int labelFromIndex = 0;

            switch (axisName.ToLower())
            {
                case "y":
                    // Lines below zero are dropped, so only the non-negative side is described,
                    // starting from the smallest kept value.
                    var usedYGridList = yzGrid.GridLinesY.Where(x => x.GetValueInMillimeter() >= 0.0);
                    gridLineRealValueList = usedYGridList.Select(x => x.GetValueInMillimeter().ToString()).ToList();
                    gridLabelList = usedYGridList.Select(x => x.Label).ToList();
                    break;
                case "z":
                    var usedZGridList = yzGrid.GridLinesZ.Where(x => x.GetValueInMillimeter() >= 0.0);
                    gridLineRealValueList = usedZGridList.Select(x => x.GetValueInMillimeter().ToString()).ToList();
                    gridLabelList = usedZGridList.Select(x => x.Label).ToList();
                    break;
                default:
                    return null;
            }
            // always add baseline.
            if (gridLineRealValueList[0] != "0")
            {
                // Example: a first value of 300 adds point 0 with a first spacing of 300, and the
                // first real grid line becomes point 1.
                changedGridLineIndexList.Add("0");
                gridLineValueDiffList.Add(gridLineRealValueList[0]);
                renameDict.Add(0, "0");
                labelFromIndex = 1;
            }

            // Stops one short of the end because each pass reads the next value; the last line's
            // index and label are added after the loop.
            for (int i = 0; i < gridLineRealValueList.Count - 1; i++)
            {
                // special point such as B/2/0 will be replace if it is not fixed point.
                if (gridLabelList[i] != "0" && gridLabelList[i] != "B/2" && gridLabelList[i][0] != '_')
                    renameDict.Add(i + labelFromIndex, gridLabelList[i]);
                // get grid line distance
                var thisGridDiff = Convert.ToDouble(gridLineRealValueList[i + 1]) - Convert.ToDouble(gridLineRealValueList[i]);
                // same as before and after, remove it.
                if (gridLineValueDiffList.Count == 0 || thisGridDiff != Convert.ToDouble(gridLineValueDiffList.Last()))
                {
                    // Records only where the spacing changes. Equal consecutive spacings merge
                    // into one run, and comparing against the last stored spacing means exact
                    // double equality decides the merge.
                    changedGridLineIndexList.Add((i + labelFromIndex).ToString());
                    gridLineValueDiffList.Add(thisGridDiff.ToString());
                }
            }
            // manually add last gridline.
            changedGridLineIndexList.Add((gridLineRealValueList.Count - 1 + labelFromIndex).ToString());
            // refersh based Labels, add last part's point to B/2, here only focus at last point. 
            // special point such as B/2/0 will be replace if it is not fixed point.
            if (gridLabelList.Last() != "0" && gridLabelList.Last() != "B/2" && gridLabelList.Last()[0] != '_')
                renameDict.Add(gridLabelList.Count - 1 + labelFromIndex, gridLabelList.Last());

            // Add B/2 at model only have portside
            var lastGridLine = Math.Abs(yzGrid.GridLinesY.Last().AxisValue);
            // The lastGridLine value always comes from the Y grid but is used only here. This
            // exact-case check skips the step for an upper-case "Y", even though the switch
            // accepted it. The added point closes the gap up to halfB and is labelled B/2.
            if (lastGridLine < halfB && axisName == "y")
            {
                changedGridLineIndexList.Add((gridLineRealValueList.Count + labelFromIndex).ToString());
                gridLineValueDiffList.Add((halfB - lastGridLine).ToString());
                renameDict.Add(gridLabelList.Count + labelFromIndex, "B/2");
            }
            // Item1 holds one more entry than Item2 because it also carries the closing index.
            return new Tuple<List<string>, List<string>, Dictionary<int, string>>(changedGridLineIndexList, gridLineValueDiffList, renameDict);
        }
        /// <summary>
        /// Writes one ChangePointKeyByIndex script call per dictionary entry, in dictionary order,
        /// placing the label inside single quotes unchanged.
        /// </summary>
        private void Rename1DGridPoint(Dictionary<int, string> renameList, StreamWriter txtStream, string gridName)
        {
            foreach (var tag in renameList)
            {
                string jsLine = gridName + ".ChangePointKeyByIndex(" + tag.Key.ToString() + ",'" + tag.Value + "');";
                txtStream.WriteLine(jsLine);
            }
        }

        /// <summary>
        /// Write java script for hull form part.
        /// </summary>
        private void WriteJsHullform()
        {
            // A global model takes the whole hull form with only the mirror flag; local and other
            // models are limited to the aft and forward extents.
            string hullFormText;
            if (_isGlobalModel)
            {
                hullFormText = GeoModel.GetHullFormFacesCode(_isModelMirrored);
            }
            else if (_isLocalModel)
            {
                // A local model whose middle hull-form points all lie outside the model extent,
                // within snap tolerance, gets no hull-form text. The placeholder replacements
                // below then act on an empty string.
                if (GeoModel.MiddleHullForm.VCurves.All(vc => vc.FeaPoints.All(fp => !_modelExtent.Includes(fp.Point3D, Tolerance.Snap))))
                {
                    hullFormText = string.Empty;
                }
                else
                {
                    hullFormText = GeoModel.GetHullFormFacesCode(_isModelMirrored, _aftModelExtInM, _fwdModelExtInM);
                }
            }
            else
            {
                hullFormText = GeoModel.GetHullFormFacesCode(_isModelMirrored, _aftModelExtInM, _fwdModelExtInM);
            }

            // The generated text carries a reserved face-method token, and it must be replaced
            // before writing. Targets at or above the version constant get one of two newer
            // methods; older targets get the rectangular net.
            if (IsGenieVersionLaterOrEqual(FeaConstants.MinGenieVersion_HullG1CubicShapePreserving))
            {
                // Uses G1 cubic shape preserving unless the middle hull form spans the whole model
                // from aft extent to forward extent, within snap tolerance. The same method
                // applies to global, extruding and no-middle-hull-form cases.
                if (_isGlobalModel || _isExtruding || GeoModel.MiddleHullForm == null || 
                    GeoModel.MiddleHullForm.BoundingBox.MaxPoint.X < (_fwdModelExtInM - Tolerance.Snap) ||
                    GeoModel.MiddleHullForm.BoundingBox.MinPoint.X > (_aftModelExtInM + Tolerance.Snap))
                {
                    hullFormText = hullFormText.Replace(FeaGeoModelConstants.HullFormFaceMethodReserved, FeaConstants.HullFaceMethod_G1CubicShapePreserving);
                }
                else
                {
                    // Reached only when the middle hull form covers the full local X range, so the
                    // face is fitted to the curve net.
                    hullFormText = hullFormText.Replace(FeaGeoModelConstants.HullFormFaceMethodReserved, FeaConstants.HullFaceMethod_FitToNet);
                }
            }
            else
            {
                hullFormText = hullFormText.Replace(FeaGeoModelConstants.HullFormFaceMethodReserved, FeaConstants.HullFaceMethod_RectangularNet);
            }
            WriteJsGeneral(hullFormText);
        }

        /// <summary>
        /// Wraps any read failure in an exception with a fixed message and keeps the cause as the
        /// inner exception.
        /// </summary>
        internal void SetGeoModel_HullformSurfaces()
        {
            try
            {
                _hullFormSurfaces = GetHullFormSurfaces();
            }
            catch (Exception ex)
            {
                throw new Exception("Hull form surfaces are not read successfully.", ex);
            }
        }
        private void SetHullFormCurveControl()
        {
            // A zero or negative setting means unset. The count then falls back to 33 points per
            // curve, and the spacing below falls back to 5.
            if (_feAnalysis.GeneralSettings.HullFormCurvePointsNo > 0)
            {
                _hullFormCurvePointsNo = _feAnalysis.GeneralSettings.HullFormCurvePointsNo;
            }
            else
            {
                _hullFormCurvePointsNo = 33;
            }

            if (_feAnalysis.GeneralSettings.HullFormCurveDistance > 0)
            {
                _hullFormCurveDistance = _feAnalysis.GeneralSettings.HullFormCurveDistance;
            }
            else
            {
                _hullFormCurveDistance = 5;
            }
        }
        /// <summary>
        /// Cuts the hull surfaces at station X positions between the limits, samples each section
        /// into a point grid, and flattens each curve's top run to one level. Returns null when no
        /// surfaces were read, and wraps any failure in a single general message.
        /// </summary>
        internal FeaFace GetMiddleHullFormFeaFace(double aftLimit, double fwdLimit, bool onlyPortSide = true)
        {
            if (_hullFormSurfaces.Count == 0)
                return null;
            var gp = new GeometryPart { Name = FeaGeoModelConstants.HullFormName };
            List<List<CurvePoint>> curvePointsCol = new List<List<CurvePoint>>();
            GridOptions gridOption = new GridOptions()
            {
                CutType = EnumCutType.zCut,
                ContinuityCriterion = EnumContinuityType.C1,
                Mirror = false,
                PointGridType = EnumPointGridType.QuadPointGrid
            };

            try
            {
                // Station spacing comes from _hullFormCurveDistance, so SetHullFormCurveControl
                // must have run.
                List<double> stationList = GetHullFromCurveXPositionList(aftLimit, fwdLimit, _hullFormCurveDistance);

                // Port side means a bounding box reaching above Y = snap tolerance. Surfaces lying
                // fully at or below it are left out.
                var doneSurfaces = onlyPortSide ?
                    _hullFormSurfaces.Where(s => s.BoundingBox.MaxPoint.Y > Tolerance.Snap).ToList() :
                    _hullFormSurfaces;
                var minPointsNo = _hullFormCurvePointsNo;
                List<Curve> curveList = new List<Curve>();
                // For a local model, each station keeps only the first intersection curve clipped
                // to the model's Z range, so curveList stays aligned one-to-one with stationList.
                if (_isLocalModel)
                {
                    foreach (var s in stationList)
                    {
                        var vCurves = FeaHullformHelper.IntersectSurfaceBtwLimits(doneSurfaces,
                            new PlaneObject(EnumCoordinate.X, s), EnumCoordinate.Z, _modelExtMinZ_InM - Tolerance.FeaHullFormSnap,
                            _modelExtMaxZ_InM + Tolerance.FeaHullFormSnap, true);

                        curveList.Add(vCurves.First().NHCurve);
                    }

                    curveList = TrimHullCurvesByBoundingBox(curveList);
                    // Gives one point per 0.6 of arc length on the first section. Example: a
                    // length of 12 gives 20, which is below the default 33, so 20 is used; a
                    // length of 2 gives 3, which is raised to the floor of 5.
                    var pt4m = (int)Math.Truncate(curveList.First().GetArcLength() / 0.6);

                    if (pt4m < _hullFormCurvePointsNo)
                    {
                        minPointsNo = Math.Max(pt4m, 5);
                    }
                }
                else
                {

                    NeoGeometryHelper.CreateIntersectionCurves(gp, doneSurfaces, stationList, gridOption, onlyPortSide);
                    curveList = gp.Curves;
                }


                // Pins every point of curve i to stationList[i] before rebuilding the segments.
                // This relies on curve order and count matching the station list.
                for (int i = 0; i < curveList.Count; i++)
                {
                    Curve crv = curveList[i];
                    foreach (var cp in crv.CurvePoints)
                    {
                        cp.X = stationList[i];
                    }
                    crv.CreateCurveSegments();
                }
                // Measures the spread of the section tops; a spread over 0.5 after rounding only
                // logs a warning and export continues.
                var Zdist = curveList.Max(c => c.BoundingBox.MaxPoint.Z) - curveList.Min(c => c.BoundingBox.MaxPoint.Z);
                Zdist = Math.Round(Zdist, 3);
                if (Zdist > 0.5)
                {
                    //there may be steep slanting at the upper portion of the hull, because the top of hull may be not at constant level
                    //continue, but the export and / or opening may fail. Please re-check the FEA model after the model is created.
                    LogService.WarningMessage(Constants.LogServiceFEManagerCategory,
                        $"The height of the midship outer shell varies by {Zdist} meters, which may cause the export process to fail.");
                }


                NeoGeometryHelper.ExtractPointsFromCurves(curveList, curvePointsCol, minPointsNo, gridOption.PointGridType);


                var feaCurves = GetFeaCurvesFromPointGrid(curvePointsCol);

                //trim the curves.
                foreach (var feaCurve in feaCurves)
                {
                    // Finds the trailing run of points whose rounded Y lies within 0.001 of the
                    // last point. zseed ends at the first index of that run, and the last point
                    // always counts, so tempZlist is never empty.
                    var zseed = feaCurve.FeaPoints.Count - 1;
                    var lastPointZ = Math.Round(feaCurve.FeaPoints.Last().Y, 5);
                    List<double> tempZlist = new List<double>();
                    for (int j = feaCurve.FeaPoints.Count - 1; j >= 0; j--)
                    {
                        var thisPointZ = Math.Round(feaCurve.FeaPoints[j].Y, 5);
                        if (Math.Abs(thisPointZ - lastPointZ) < 0.001)
                        {
                            zseed = j;
                            tempZlist.Add(thisPointZ);
                        }
                        else
                            break;
                    }

                    // The most frequent Y in the run becomes the deck level; ties keep the first
                    // value in backward order. Example: tail Y values 15.0, 15.0, 15.0004 give
                    // 15.0.
                    var gpLSit = tempZlist.GroupBy(x => x).ToList();
                    gpLSit = gpLSit.OrderByDescending(x => x.Count()).ToList();

                    var deck_lvl = gpLSit.First().First();


                    // Moves every point of the run onto the deck level so each section ends flat,
                    // resetting the curve's name and code after each change.
                    for (int j = zseed; j < feaCurve.FeaPoints.Count; j++)
                    {
                        feaCurve.FeaPoints[j].SetPoint3D(EnumCoordinate.Y, deck_lvl);
                        feaCurve.ResetNameAndCode();
                    }
                }

                return new FeaFace(FeaConstants.HullFormName, feaCurves, true, EnumFeaFaceType.InterpolateCurveNet);
            }
            catch (Exception ex)
            {
                throw new Exception("Hullform of the model is not exported sucessfully. " +
                    "The exporting function is limited to traditional hullform shape. " +
                    "Please contact MELVENIX software support for assistance.", ex);

            }
        }
        /// <summary>
        /// Cuts each curve at any model Y or Z limit lying inside its box by more than snap
        /// tolerance. It returns the same curves, one per input, in input order, so station
        /// alignment holds.
        /// </summary>
        private List<Curve> TrimHullCurvesByBoundingBox(List<Curve> curves)
        {
            List<Curve> resultCurves = new List<Curve>();
            foreach (var curve in curves)
            {
                if (_modelExtMaxY_InM > curve.BoundingBox.MinPoint.Y + Tolerance.Snap && _modelExtMaxY_InM < curve.BoundingBox.MaxPoint.Y - Tolerance.Snap)
                    NeoGeometryHelper.CutCurveAtY(curve, _modelExtMaxY_InM, false);
                if (_modelExtMinY_InM > curve.BoundingBox.MinPoint.Y + Tolerance.Snap && _modelExtMinY_InM < curve.BoundingBox.MaxPoint.Y - Tolerance.Snap)
                    NeoGeometryHelper.CutCurveAtY(curve, _modelExtMinY_InM, true);
                if (_modelExtMaxZ_InM > curve.BoundingBox.MinPoint.Z + Tolerance.Snap && _modelExtMaxZ_InM < curve.BoundingBox.MaxPoint.Z - Tolerance.Snap)
                    NeoGeometryHelper.CutCurveAtZ(curve, _modelExtMaxZ_InM, false);
                if (_modelExtMinZ_InM > curve.BoundingBox.MinPoint.Z + Tolerance.Snap && _modelExtMinZ_InM < curve.BoundingBox.MaxPoint.Z - Tolerance.Snap)
                    NeoGeometryHelper.CutCurveAtZ(curve, _modelExtMinZ_InM, true);
                resultCurves.Add(curve);
            }

            return resultCurves;
        }
        /// <summary>
        /// Builds ascending-from-aft station X positions: girder and bulkhead positions are kept
        /// where spacing allows, with evenly split stations between them. The spacing is capped at
        /// a third of the span, so at least three gaps are aimed for.
        /// </summary>
        private List<double> GetHullFromCurveXPositionList(double aftLimit, double fwdLimit, double interval)
        {
            var girdersAndBhds = GetGirderAndBhds();
            var girdersAndBhdsX = new List<double>();

            // Shorten names of variables
            var gps = girdersAndBhds?.GirderPositions?.Locations;

            var visibleGPs = new List<double>();

            // Collect a list of all bulkhead girder positions within the aft and fwd limits.
            if (gps != null && gps.Count > 0)
            {
                {
                    // Positions are rounded to 3 decimals and must lie strictly inside the limits,
                    // so a girder exactly at a limit is dropped.
                    visibleGPs.AddRange(gps.Select(x => Math.Round(x.Meter, 3)).ToList().Where(x => x > (aftLimit) && x < (fwdLimit)).ToList());
                }

                girdersAndBhdsX.AddRange(visibleGPs);

                // add a station at the end
            }
            // The forward limit is always the last candidate, so the list always ends on it.
            girdersAndBhdsX.Add(fwdLimit);

            // Example: aft 100, fwd 130, interval 5, girders 104, 112, 127. 104 is too close and
            // skipped, 112 adds 106 and 112, 127 is skipped as near fwd, and 130 adds 118, 124 and
            // 130.
            interval = Math.Min((fwdLimit - aftLimit) / 3, interval);
            // this means a station will be at each girder position
            var stationRange = new List<double>();
            stationRange.Add(aftLimit);

            foreach (var station in girdersAndBhdsX)
            {
                // if the distance is large, break it up so there are additional stations in-between
                var lastStation = stationRange[stationRange.Count - 1];
                var distance = station - lastStation;
                // we also only cut it down if we are not at the last station
                if ((distance > interval * 2 && fwdLimit - station > interval) || station == fwdLimit)
                {
                    // The count truncates, and the step is rounded to 2 decimals; the candidate
                    // itself is added after the loop, so rounding never moves it. Below one
                    // interval the count is zero and only the candidate is added.
                    int numOfStations = (int)(distance / interval);
                    var thisInterval = Math.Round(distance / numOfStations, 2);
                    for (int i = 1; i < numOfStations; i++)
                    {
                        stationRange.Add(lastStation + i * thisInterval);
                    }

                    stationRange.Add(station);
                }
            }

            return stationRange;
        }

        /// <summary>
        /// Narrows the X range to the middle part of the hull, walking out from the middle of the
        /// centre-line curve. Without surfaces or centre-line points it falls back to the model
        /// extents.
        /// </summary>
        internal void GetMidHullFormLimits(ref double aftLimit, ref double fwdLimit, List<Surface> surfaces, bool snapToWebPos = true)
        {
            var center = NeoGeometryHelper.GetCenterLineCurve(surfaces);
            if (!surfaces.Any() || center.CurvePoints.Count <= 0)
            {
                aftLimit = _aftModelExtInM;
                fwdLimit = _fwdModelExtInM;
                return;
            }
            aftLimit = center.BoundingBox.MinPoint.X;
            fwdLimit = center.BoundingBox.MaxPoint.X;

            Dictionary<int, CurvePoint> pointsDict = new Dictionary<int, CurvePoint>();

            // Samples 500 points at t = i/500 for i from 1, so t = 0 is never sampled. The index
            // walks below stay between 1 and 500.
            var pointsNumber = 500;
            for (int i = 1; i <= pointsNumber; i++)
            {
                pointsDict.Add(i, center.CreateCurvePointAtT((double)i / pointsNumber));
            }

            var import_vec = new Vector3D(1, 0, 0);
            var fwdLimitIndex = pointsNumber / 2;
            while (fwdLimitIndex <= pointsNumber)
            {
                var Tangent = pointsDict[fwdLimitIndex].Point3D - pointsDict[fwdLimitIndex - 1].Point3D;
                var angle = Vector3D.AngleBetween(import_vec, Tangent);

                // Stops moving forward where a later sample lies at or behind the current X, where
                // Z exceeds 3, or where the tangent is more than 30 from the X axis. An angle
                // between 30 and 150 means a steep segment in either direction.
                if(pointsDict.Any(x => x.Key > fwdLimitIndex && x.Value.X <= pointsDict[fwdLimitIndex].X)
                    ||pointsDict[fwdLimitIndex].Z > 3 ||
                    (angle > 30 && angle < 150))
                {
                    break;
                }

                fwdLimitIndex++;
            }
            var aftLimitIndex = pointsNumber / 2;
            while (aftLimitIndex >= 1)
            {
                // The aft tangent points backward, so flat parts give angles near 150 or more and
                // pass. The same 30 to 150 window marks a steep segment.
                var Tangent = pointsDict[aftLimitIndex].Point3D - pointsDict[aftLimitIndex + 1].Point3D;
                var angle = Vector3D.AngleBetween(import_vec, Tangent);

                if (pointsDict.Any(x => x.Key < aftLimitIndex && x.Value.X >= pointsDict[aftLimitIndex].X) || pointsDict[aftLimitIndex].Z > 3 ||
                    (angle > 30 && angle < 150))
                {
                    break;
                }

                aftLimitIndex--;
            }

            // Only a stop before the last sample moves the limit; reaching the end keeps the
            // bounding-box value.
            if (fwdLimitIndex < pointsNumber)
            {
                // Backs off three samples from the stop point and rounds to 0.1. With snapping, it
                // picks the girder position within 6 aft of that value nearest to it.
                var xlimitToTest = Math.Round(pointsDict[fwdLimitIndex - 3].X, 1);
                if (snapToWebPos)
                {
                    fwdLimit = GetFirstWebFrameTowardsCL(xlimitToTest - 6, xlimitToTest, xlimitToTest);
                }
                else
                {
                    fwdLimit = xlimitToTest;
                }
            }
            // Mirrors the forward case: three samples further forward, then a girder within 6
            // forward of it.
            if (aftLimitIndex > 1)
            {
                var xlimitToTest = Math.Round(pointsDict[aftLimitIndex + 3].X, 1);
                if (snapToWebPos)
                {
                    aftLimit = GetFirstWebFrameTowardsCL(xlimitToTest, xlimitToTest + 6, xlimitToTest);
                }
                else
                {
                    aftLimit = xlimitToTest;
                }
            }
        }

        /// <summary>
        /// Returns the girder or bulkhead position strictly between the bounds that is nearest
        /// refx, with positions rounded to 3 decimals.
        /// </summary>
        private double GetFirstWebFrameTowardsCL(double aftBound, double fwdBound, double refx)
        {
            var gps = GetGirderAndBhds()?.GirderPositions?.Locations?.Select(x => Math.Round(x.Meter, 3)).ToList();

            // With no position inside, the two bounds become the candidates. Since refx equals one
            // of them, that unsnapped value is returned.
            var bounded_frames = gps?.Where(x => x > aftBound && x < fwdBound).ToList() ?? new List<double>();
            if(bounded_frames.Count == 0)
            {
                bounded_frames.Add(aftBound);
                bounded_frames.Add(fwdBound);
            }

            // OrderBy is stable, so a tie in distance keeps the earlier position in the list.
            return bounded_frames.OrderBy(x => Math.Abs(x - refx)).First();
        }
    }
}
