/*
 * Sorts the model's inner FEA faces into the FEA sets by surface function type, then splits each
 * non-empty set into named subsets by position along the hull. AddFeaFacesToFeaSets fills each
 * set's FeaFaces, which RefineFeaSets later reads. RefineFeaSets then replaces FeaSets with a new
 * list built by the grouping helpers. Subset names are the parent JsName plus a position string,
 * so two subsets can share a name if their positions format alike. The web frame and bulkhead X
 * positions come from GetShipWebBhdPositionList, and the cargo hold bounding boxes come from the
 * CSIS ship.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;
using Newtonsoft.Json;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Commons.StructuralModel;
using DynamicGeometry;
using System.Windows;
using System.Windows.Forms.VisualStyles;
using System.Data;
using System.Linq.Expressions;
using System.Xaml;
using System.Windows.Forms;
using GALDALOR.Commons.SurfaceGeometry.Extensions;
using System.Collections.Concurrent;
using Math = System.Math;
using GALDALOR.Nauticus.Libraries.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using static System.Windows.Forms.MenuStrip;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands {
    public partial class ExportMain {
        #region Private methods

        
        private void AddFeaFacesToFeaSets()
        {
            // The ship is fetched once here, because the hatch-width check for diaphragm plates
            // needs it for every face.
            var csisShip = GetCsisShip();

            /* Grouping by surface function type */
            foreach (var face in GeoModel.GlobalInnerFaces)
            {
                // Faces still typed Default are never put in any set.
                if (face.FeaFaceType == EnumFeaFaceType.Default)
                {
                    /* Skipping unknown faces */
                    continue;
                }

                var surface = face.RefFaces.First().Faces.First().Surface;

                var functionType = GetFunctionType(face);
                var functionTypeLv2 = GetFunctionTypeLevel2(face);
                // A face is tested against every set, not only the first match, so one face can
                // end up in several sets.
                foreach (var feaSet in FeaSets)
                {
                    if (feaSet.FunctionTypes.Contains(functionType)
                        || feaSet.FunctionTypesLevel2.Contains(functionTypeLv2))
                    {
                        // A face that matches an Hgla set only through its level-1 type is
                        // excluded if it has a defined level-2 type the set does not list, because
                        // that face belongs to a more specific level-2 set. A diaphragm plate
                        // whose bounding-box centre lies in the hatch width region is also
                        // excluded.
                        if ((feaSet.JsName == FeaConstants.FeaSetName_Hgla_Hgbe || feaSet.JsName == FeaConstants.FeaSetName_Hgla_Hgse) &&
                            (functionTypeLv2 != GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionTypeLevel2.UNDEFINED && !feaSet.FunctionTypesLevel2.Contains(functionTypeLv2) ||
                            functionType == GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.DiaphragmPlate && IsAtHatchWidthRegion(face.BoundingBox.GetCentre(), csisShip)))
                        {
                            /* Skipping Hgla, which are Hgse or Hgbe */
                            continue;
                        }
                        // The transverse bulkhead set keeps only faces whose level-2 type is
                        // UNDEFINED, so faces with a specific level-2 type go to their own sets
                        // instead.
                        if (feaSet.JsName == FeaConstants.FeaSetName_TransverseBulkhead
                            && functionTypeLv2 != GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionTypeLevel2.UNDEFINED)
                        {
                            /* Skipping Hgla, which are bulkheads */
                            continue;
                        }

                        feaSet.FeaFaces.Add(face);
                    }
                    else if (feaSet.JsName == FeaConstants.FeaSetName_TransverseWebFrame
                        && functionType == GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.UNDEFINED
                        && !feaSet.FeaFaces.Contains(face))
                    {
                        // A face with no function type is taken as a web frame only if it is flat
                        // in X (its X extent is below Tolerance.Snap) and its normal lies near the
                        // X axis. The Contains check stops the same face from being added to the
                        // set twice.
                        if (Math.Abs(face.BoundingBox.MaxPoint.X - face.BoundingBox.MinPoint.X) < Tolerance.Snap
                            && IsFaceNormalToX(face))
                        {
                            feaSet.FeaFaces.Add(face);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// tol is an angle in degrees, as the comparison against 180 shows. With the default of 9,
        /// a normal counts as along X if it is under 9° from +X or over 171° from +X, which means
        /// within 9° of −X.
        /// </summary>
        private bool IsFaceNormalToX(FeaFace face, double tol = 9)
        {
            var vecX = new Vector3D(1, 0, 0);
            var faceNormal = face.PlaneNormal;
            return Vector3D.AngleBetween(face.PlaneNormal, vecX) < tol ||
                Vector3D.AngleBetween(face.PlaneNormal, vecX) > 180 - tol;
        }
        /// <summary>
        /// Sets with a grouping mode are replaced by their subsets, and the parent set itself is
        /// not kept. Sets with no grouping mode pass through unchanged, and empty sets are dropped
        /// entirely. tol is passed on to the X/Y/Z, hold, web-frame, TBHD and longitudinal stool
        /// groupings.
        /// </summary>
        private void RefineFeaSets(double tol)
        {
            var csisShip = GetCsisShip();
            var cargoHoldList = GetCargoHoldList(csisShip);

            var newSets = new List<FeaSet>();
            foreach (var set in FeaSets)
            {
                // Skipping empty sets here also protects the transverse stool split, which calls
                // First() on the face list.
                if (set.FeaFaces.Count == 0)
                {
                    continue;
                }

                switch (set.FeaSetGroupBy)
                {
                    case EnumFeaSetGroupBy.X:
                    case EnumFeaSetGroupBy.Y:
                    case EnumFeaSetGroupBy.Z:
                        CreateSubSetsByXYZ(newSets, set, tol);
                        break;
                    case EnumFeaSetGroupBy.HoldNo:
                        CreateSubSetsByCargoHoldName(newSets, cargoHoldList, set, tol);
                        break;
                    case EnumFeaSetGroupBy.WebFrame:
                        CreateSubSetsByWebFrame(newSets, set, tol);
                        break;
                    case EnumFeaSetGroupBy.TBHD:
                        CreateSubSetsByTbhdPosition(newSets, set, tol);
                        break;
                    case EnumFeaSetGroupBy.Stool_Long:
                        CreateSubSetsByStool_Long(newSets, cargoHoldList, set, tol);
                        break;
                    case EnumFeaSetGroupBy.Stool_Trvs:
                        CreateSubSetsByStool_Trvs(newSets, cargoHoldList, set);
                        break;
                    default:
                        newSets.Add(set);
                        break;
                }
            }

            // The list is replaced only after the loop, so FeaSets is never changed while it is
            // being enumerated.
            FeaSets = newSets;
        }

        /// <summary>
        /// Each web position that has no bulkhead gets its own subset. A face joins a subset if its
        /// normal is within 15° of the X axis and its X range, widened by tol on each side,
        /// strictly contains the position. For example, a face spanning X 20.00–20.00 with tol 0.01
        /// is kept for a web at 20.00, because 19.99 &lt; 20.00 &lt; 20.01. A face whose range
        /// spans several positions goes into each of those subsets.
        /// </summary>
        private void CreateSubSetsByWebFrame(List<FeaSet> newSets, FeaSet set, double tol)
        {
            var webBhdPosList = GetShipWebBhdPositionList(true, false);
            var vecX = new Vector3D(1,0,0);
            var maxAngleDiff = 15;
            foreach (var webBhdPos in webBhdPosList)
            {
                var newFeaFaces = new List<FeaFace>();
                foreach (var feaFace in set.FeaFaces)
                {
                    var angle = Vector3D.AngleBetween(vecX, feaFace.PlaneNormal);
                    if (angle > maxAngleDiff && angle < 180 - maxAngleDiff)
                    {
                        continue;
                    }
                    if (feaFace.BoundingBox.MinPoint.X - tol >= webBhdPos)
                    {
                        continue;
                    }
                    if (feaFace.BoundingBox.MaxPoint.X + tol <= webBhdPos)
                    {
                        continue;
                    }
                    newFeaFaces.Add(feaFace);
                }
                
                if (newFeaFaces.Count > 0)
                {
                    var newSet = new FeaSet(set.JsName + GetStringFromLongigudinalPosition(webBhdPos)) { FeaFaces = newFeaFaces };
                    newSets.Add(newSet);
                }
            }
        }

        /// <summary>
        /// Splits the set in X at the cargo hold centres, so each stool between two holds gets its
        /// own group.
        /// </summary>
        private void CreateSubSetsByStool_Trvs(List<FeaSet> newSets, List<CCompartment> cargoHoldList, FeaSet set)
        {
            var cargoHoldCenterTol = 3d;
            var cargoHoldCenterXs = new List<double>();
            foreach (var cargoHold in cargoHoldList)
            {
                var bb = cargoHold.GetCBoundingBoxRows().First();
                var centerX = (bb.mBBoxMaxX + bb.mBBoxMinX) / (2 * 1000);
                // Centres closer than 3 to one already stored are treated as duplicates. For
                // example, holds centred at 10.0, 11.5 and 40.0 give only the centres 10.0 and
                // 40.0.
                if (cargoHoldCenterXs.Where(ccx => Math.Abs(ccx - centerX) < cargoHoldCenterTol).ToList().Count == 0)
                {
                    cargoHoldCenterXs.Add(centerX);
                }
            }
            cargoHoldCenterXs = cargoHoldCenterXs.OrderBy(cs => cs).ToList();

            // Sentinel bounds are added so the space before the first centre and after the last
            // centre also form intervals. Continuing the example, the list becomes [-1e9, 10, 40,
            // 1e9], which gives three intervals.
            cargoHoldCenterXs.Insert(0, -1000000000);
            cargoHoldCenterXs.Add(1000000000);

            var faceListOrderedByX = set.FeaFaces.OrderBy(f => f.BoundingBox.GetCentre().X).ToList();
            var newFaceLists = new List<List<FeaFace>>();
            for (int i = 0; i < cargoHoldCenterXs.Count - 1; i++)
            {
                var lastFaceCenterX = newFaceLists.Count > 0 ? newFaceLists.Last().GetBoundingBox().GetCentre().X : faceListOrderedByX.First().BoundingBox.GetCentre().X;
                // A face is kept only if it lies strictly inside an interval. A face that crosses
                // a hold centre falls into no interval and is dropped from the refined sets.
                var newFaceList = set.FeaFaces.Where(x => x.BoundingBox.MinPoint.X > cargoHoldCenterXs[i] && x.BoundingBox.MaxPoint.X < cargoHoldCenterXs[i + 1]).ToList();
                
                if (newFaceList.Count > 0)
                {
                    newFaceLists.Add(newFaceList);
                }
            }

            foreach (var newFaceList in newFaceLists)
            {
                // Each group is named by a bulkhead or web position found inside its X extent.
                var trvsPos = GetWebOrBhdPositionInBb(newFaceList.GetBoundingBox());
                var newSet = new FeaSet(set.JsName + GetStringFromLongigudinalPosition(trvsPos)) { FeaFaces = newFaceList };
                newSets.Add(newSet);
            }
        }

        /// <summary>
        /// Looks for a position inside the box's X range, widened by Tolerance.Snap on each side.
        /// The four fixed bulkhead and model-end positions are checked first, in the order listed.
        /// If none matches, all web and bulkhead positions are checked. If still none matches, the
        /// centre X of the box is used.
        /// </summary>
        private double GetWebOrBhdPositionInBb(BoundingBox bb)
        {
            var bhdList = new List<double>();
            bhdList.Add(_aftMostBhdXInM);
            bhdList.Add(_aftTargetBhdXInM);
            bhdList.Add(_fwdTargetBhdXInM);
            bhdList.Add(_fwdModelExtInM);
            foreach (var bhdX in bhdList)
            {
                if (bhdX <= bb.MinPoint.X - Tolerance.Snap)
                {
                    continue;
                }
                if (bhdX >= bb.MaxPoint.X + Tolerance.Snap)
                {
                    continue;
                }
                return bhdX;
            }

            var webBhdPosList = GetShipWebBhdPositionList(false, false);
            foreach (var webBhdPos in webBhdPosList)
            {
                if (webBhdPos <= bb.MinPoint.X - Tolerance.Snap)
                {
                    continue;
                }
                if (webBhdPos >= bb.MaxPoint.X + Tolerance.Snap)
                {
                    continue;
                }

                return webBhdPos;
            }

            return bb.GetCentre().X;
        }

        /// <summary>
        /// The flags filter locations by whether they carry a bulkhead. onlyWeb keeps only
        /// locations without one, onlyBhd keeps only locations with one, and both false keeps all.
        /// Both true gives an empty list. If the girder data or its locations are null or empty, an
        /// empty list is returned. The order of the source locations is kept.
        /// </summary>
        private List<double> GetShipWebBhdPositionList(bool onlyWeb, bool onlyBhd)
        {
            var relationalList = GetGirderAndBhds()?.GirderPositions?.Locations;
            var bhdPosList = new List<double>();
            if (relationalList != null && relationalList.Count > 0)
            {
                foreach (GirderPosition loc in relationalList)
                {
                    if (onlyWeb && loc.HasBulkhead)
                    {
                        continue;
                    }
                    if (onlyBhd && !loc.HasBulkhead)
                    {
                        continue;
                    }
                    bhdPosList.Add(loc.Meter);
                }
            }

            return bhdPosList;
        }

        /// <summary>
        /// Works like the transverse stool split, but in Y: hold centres in Y that are at least 3
        /// apart, plus sentinel bounds, define the intervals that faces must lie strictly inside.
        /// </summary>
        private void CreateSubSetsByStool_Long(List<FeaSet> newSets, List<CCompartment> cargoHoldList, FeaSet set, double tol)
        {
            var cargoHoldCenterTol = 3d;
            var cargoHoldCenterYs = new List<double>();
            foreach (var cargoHold in cargoHoldList)
            {
                var bb = cargoHold.GetCBoundingBoxRows().First();
                var centerY = (bb.mBBoxMaxY + bb.mBBoxMinY) / (2 * 1000);
                if (cargoHoldCenterYs.Where(ccy => Math.Abs(ccy - centerY) < cargoHoldCenterTol).ToList().Count == 0)
                {
                    cargoHoldCenterYs.Add(centerY);
                }
            }
            cargoHoldCenterYs = cargoHoldCenterYs.OrderBy(cs => cs).ToList();

            cargoHoldCenterYs.Insert(0, -1000000000);
            cargoHoldCenterYs.Add(1000000000);

            var faceListOrderedByY = set.FeaFaces.OrderBy(f => f.BoundingBox.GetCentre().Y).ToList();
            var newFaceLists = new List<List<FeaFace>>();
            for (int i = 0; i < cargoHoldCenterYs.Count - 1; i++)
            {
                var lastFaceCenterY = newFaceLists.Count > 0 ? newFaceLists.Last().GetBoundingBox().GetCentre().Y : faceListOrderedByY.First().BoundingBox.GetCentre().Y;
                var newFaceList = set.FeaFaces.Where(x => x.BoundingBox.MinPoint.Y > cargoHoldCenterYs[i] && x.BoundingBox.MaxPoint.Y < cargoHoldCenterYs[i + 1]).ToList();

                if (newFaceList.Count > 0)
                {
                    newFaceLists.Add(newFaceList);
                }
            }

            foreach (var newFaceList in newFaceLists)
            {
                var bb = newFaceList.GetBoundingBox();
                var longPos = bb.GetCentre().Y;
                // Each longitudinal group is named from the Y centre of its bounding box,
                // formatted with tol.
                var newSet = new FeaSet(set.JsName + TransPositionToName(longPos, tol)) { FeaFaces = newFaceList };
                newSets.Add(newSet);
            }
        }

        /// <summary>
        /// Groups faces into clusters along X, then names each cluster after the bulkhead position
        /// it contains.
        /// </summary>
        private void CreateSubSetsByTbhdPosition(List<FeaSet> newSets, FeaSet set, double tol)
        {
            // The faces are sorted by minimum X, so each face only needs to be compared with the
            // last cluster built so far.
            var faceListOrderedByX = set.FeaFaces.OrderBy(f => f.BoundingBox.MinPoint.X).ToList();
            var newFaceLists = new List<List<FeaFace>>();
            foreach (var feaFace in faceListOrderedByX)
            {
                if (newFaceLists.Count == 0)
                {
                    newFaceLists.Add(new List<FeaFace> { feaFace });
                    continue;
                }

                var lastBb = newFaceLists.Last().GetBoundingBox();
                var FeaFaceBb = feaFace.BoundingBox.CreateCopy();
                // The face box is stretched to ±1e9 in Y and Z. This means only its X range
                // decides the overlap with the last cluster's box. The overlap test is given -tol
                // as its margin.
                var minPoint = new Point3D(FeaFaceBb.MinPoint.X, -1000000000, -1000000000);
                var maxPoint = new Point3D(FeaFaceBb.MaxPoint.X, 1000000000, 1000000000);
                FeaFaceBb.Update(minPoint);
                FeaFaceBb.Update(maxPoint);
                
                if (FeaFaceBb.IsOverlapping(lastBb, -tol))
                {
                    newFaceLists.Last().Add(feaFace);
                } else
                {
                    newFaceLists.Add(new List<FeaFace> { feaFace });
                }
            }

            
            var webBhdPosList = GetShipWebBhdPositionList(false, true);
            foreach (var newFaceList in newFaceLists)
            {
                var fgBb = newFaceList.GetBoundingBox();
                // A cluster is kept only if a bulkhead position lies strictly inside its X range,
                // widened by Tolerance.Snap. Clusters with no bulkhead are dropped. If several
                // positions match, the first one in the location order names the subset.
                var matchingPosList = webBhdPosList.Where(bp => fgBb.MinPoint.X - Tolerance.Snap < bp && fgBb.MaxPoint.X + Tolerance.Snap > bp).ToList();
                if (matchingPosList.Count > 0)
                {
                    var pos = matchingPosList.First();
                    var newSet = new FeaSet(set.JsName + GetStringFromLongigudinalPosition(pos)) { FeaFaces = newFaceList };
                    newSets.Add(newSet);
                }
            }            
        }
        #endregion
    }

}
