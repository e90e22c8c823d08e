/*
 * Creates plate-stiffener panels and flat-bar stiffeners on a cross-section part from plates in a
 * 3D global model. Both public entry points run the same way. They pick global surfaces at the
 * section position and copy them into the part through the shared panel helper. Each copy then
 * gets a scantlings panel that takes its scantlings from the source panel. Stiffeners are then
 * placed where these panels meet their limit surfaces, with the web height found by sampling the
 * panel width at three points along the meeting line. The cross-section entry point handles
 * transverse plates and a main-frame case, and the bulkhead entry point handles small longitudinal
 * plates, which get either a positions path or a UV path.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public static class CreatePanelsAsStiffenersFrom3DModelCommands
    {
        /// <summary>
        /// Copies every global surface that is transverse at the position into the part. Each copy
        /// that has a source panel becomes a scantlings panel marked as a plate stiffener, and it
        /// is filled from that source with CopyFrom and copyMap. Only transverse clones then get
        /// limit stiffeners, and the map's lists are matched by the name of their first entry
        /// against stiffened panel names.
        /// </summary>
        public static void CopyPanelsToBeUsedAsStiffenersOnCS(CrossSectionPart crossSectionPart, GeometryPartConceptModel globalPart,
            LengthParameter position, Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap)
        {
            // Disable background service during 'add scantlings'
            using (new InitializationScope(false, false))
            {
                // Both scopes are disposed in reverse order when the loop ends, so every panel and
                // stiffener edit below happens while they are active.
                using (new SuspendDataFlowServiceScope(true, false))
                {
                    // s2PMapped links each copied surface to the global-model panel it came from,
                    // and copyMap is handed to CopyFrom for each clone.
                    var panels = CreateTransverseGeometry(crossSectionPart, globalPart, position, surface3DToPanel2DMap, out var s2PMapped, out var copyMap);

                    foreach (var surface in panels)
                    {
                        // A surface with no entry in s2PMapped gets no scantlings panel at all.
                        if (s2PMapped.TryGetValue(surface, out var panelToClone))
                        {
                            var panel = surface.CreateScantlingsPanel(null, null, null);
                            panel.IsPlateStiffener = true;
                            panel.Name = surface.Name;
                            panel.CopyFrom(panelToClone, null, copyMap, null, null, true);

                            // Clones that are not transverse keep their copied scantlings but get
                            // no limit stiffeners.
                            if (panel.IsTransverse())
                            {
                                var limits = GALDALOR.Commons.StructuralModel.Helpers.Utilities.GetPanelLimits(panel);

                                // A panel bounded by a side, an outer-shell and a top or bottom
                                // surface gets only one stiffener, on its outer-shell limit, and
                                // that stiffener is marked as a main frame. Any other panel gets
                                // one stiffener per limit.
                                if (IsMainFrame(limits, out var outerShellLimit))
                                {
                                    var stiffenerWithMainFrameProp = InsertLimitStiffener(surface3DToPanel2DMap, panel, outerShellLimit);
                                    // InsertLimitStiffener returns null when the limit has no
                                    // scantlings panel, when its curve has fewer than two points,
                                    // or when the clone has no plates.
                                    if (stiffenerWithMainFrameProp != null)
                                    {
                                        SetMainFrameProperties(stiffenerWithMainFrameProp);
                                    }
                                }
                                else
                                {
                                    foreach (var limit in limits)
                                    {
                                        InsertLimitStiffener(surface3DToPanel2DMap, panel, limit);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the stiffener as a main frame and replaces its bracket object and transverse
        /// spacing with fixed expressions. Lower and upper brackets get the same sizes (3000mm and
        /// 400mm arms, a 200x14mm flange, a 250x12mm web) with both web heights flagged for
        /// calculation, and both spacings are set to 600mm. Earlier bracket values are replaced,
        /// not merged.
        /// </summary>
        private static void SetMainFrameProperties(Stiffener stiffener)
        {
            stiffener.IsMainFrameStiffener = true;
            stiffener.MainFrameEndBrackets = new StiffenerMainFrameEndBrackets
            {
                LowerBracketLa = { Expression = "3000mm" },
                LowerBracketLb = { Expression = "400mm" },
                LowerBracketFlangeBreadth = { Expression = "200mm" },
                LowerBracketFlangeT = { Expression = "14mm" },
                LowerBracketWebHeight = { Expression = "250mm" },
                LowerBracketWebThickness = { Expression = "12mm" },

                UpperBracketLa = { Expression = "3000mm" },
                UpperBracketLb = { Expression = "400mm" },
                UpperBracketFlangeBreadth = { Expression = "200mm" },
                UpperBracketFlangeT = { Expression = "14mm" },
                UpperBracketWebHeight = { Expression = "250mm" },
                UpperBracketWebThickness = { Expression = "12mm" },

                CalculateUpperBracketWebHeight = { Expression = "true" },
                CalculateLowerBracketWebHeight = { Expression = "true" }
            };
            stiffener.TransverseStiffenerProperties = new TransverseStiffenerProperties
            {
                LowerSpacingExpression = "600mm",
                UpperSpacingExpression = "600mm"
            };
        }

        /// <summary>
        /// Puts a stiffener on the scantlings panel behind a limit surface, running from the first
        /// to the last point of the limit's first intersection curve. The 2D panel list is the
        /// first map value whose first element has the stiffened panel's name. When none matches,
        /// the list is null and the path ends are not re-referenced.
        /// </summary>
        private static Stiffener InsertLimitStiffener(Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap,
            Panel panel, SurfaceLimitConcept limit)
        {
            Stiffener stiffener = null;
            var stiffenedPanel = limit?.Surface.Value?.ScantlingsPanel;

            if (stiffenedPanel != null)
            {
                var intCurvePoints = limit.SurfaceLimit?.IntersectionCurves[0]?.CurvePoints;
                // A null list or a curve with a single point gives no distinct start and end, so
                // no stiffener is made.
                if (intCurvePoints?.Count > 1)
                {
                    var start = intCurvePoints[0];
                    var end = intCurvePoints[intCurvePoints.Count - 1];
                    var surfacePanels2D = surface3DToPanel2DMap.Values.FirstOrDefault(p => p[0].Name == stiffenedPanel.Name);
                    stiffener = IntersectPlateCreateStiffener(panel, limit, stiffenedPanel, start, end, surfacePanels2D);
                }
            }

            return stiffener;
        }

        /// <summary>
        /// Returns true only when the limits include at least one side surface, one outer-shell
        /// surface and one top-or-bottom surface. The checks run in order: a Side position code
        /// counts as side before the outer-shell test, and outer shell is tested before TOP and
        /// Bottom. outerShellLimit ends as the last outer-shell limit met, and it can be non-null
        /// even when the result is false.
        /// </summary>
        private static bool IsMainFrame(List<SurfaceLimitConcept> surfaceLimits, out SurfaceLimitConcept outerShellLimit)
        {
            var isSidePanelLimitFound = false;
            var isOuterShellPanelLimitFound = false;
            var isTopOrBottomPanelLimitFound = false;

            outerShellLimit = null;
            // Identify limits
            foreach (var limit in surfaceLimits)
            {
                // Null limits and limits without a surface value are ignored.
                if ((limit?.Surface.Value) == null) continue;

                if (limit.Surface.Value.PositionCode == PositionCodes.Side)
                {
                    isSidePanelLimitFound = true;
                }
                else if (limit.Surface.Value.IsOuterShell())
                {
                    isOuterShellPanelLimitFound = true;
                    outerShellLimit = limit;
                }
                else if (limit.Surface.Value.PositionCode == PositionCodes.TOP ||
                         limit.Surface.Value.PositionCode == PositionCodes.Bottom)
                {
                    isTopOrBottomPanelLimitFound = true;
                }
            }

            if (isSidePanelLimitFound && isOuterShellPanelLimitFound && isTopOrBottomPanelLimitFound)
            {                
                return true;
            }

            return false;
        }

        /// <summary>
        /// Bulkhead variant. Small longitudinal surfaces crossing the position are copied. Each
        /// clone whose first face normal is longitudinal gets stiffeners either from its limits, in
        /// the same way as the cross-section path but with no main-frame case, or, when it has no
        /// limits, from its curve points at the section X. In the second case a UV-path stiffener
        /// is put on the part's bulkhead panel that matches the global bulkhead panel containing
        /// both end points.
        /// </summary>
        public static void CopyPanelsToBeUsedAsStiffenersOnTBHD(CrossSectionPart trvBhdPart, GeometryPartConceptModel globalPart,
            LengthParameter position, Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap,
            Dictionary<SurfaceConceptBase, Panel> transverseBulkheadToGlobalModelPanelMap,
            Dictionary<Panel, Panel> panel3DToPanelTBHDMap)
        {            
            // Only the data-flow scope is opened here, unlike the cross-section entry point, which
            // also opens an InitializationScope.
            using (new SuspendDataFlowServiceScope(true, false))
            {
                // Copy the panels that are tranverse bulkhead at the requested position
                var panels = CreateLongitudinalGeometry(trvBhdPart, globalPart, position, surface3DToPanel2DMap,
                    out var s2PMapped, out var copyMap);                
                foreach (var surface in panels)
                {
                    if (s2PMapped.TryGetValue(surface, out var panelToClone))
                    {
                        var panel = surface.CreateScantlingsPanel(null, null, null);
                        panel.IsPlateStiffener = true;
                        panel.Name = surface.Name;
                        panel.CopyFrom(panelToClone, null, copyMap, null, null, true);
                        // Only the normal of the first face of the first surface decides whether
                        // the clone is longitudinal.
                        if (IsLongitudinal(panel.GetSurfaces()[0].Faces[0].GetPlaneNormal()))
                        {
                            var limits = GALDALOR.Commons.StructuralModel.Helpers.Utilities.GetPanelLimits(panel);
                            // With no limits, the stiffener ends come from the plate geometry at
                            // the section plane instead.
                            if (limits.Count <= 0)
                            {
                                var surfaces = panel.GetSurfaces();
                                List<Point3D> filteredPoints = new List<Point3D>();
                                foreach (var surfPanel in surfaces)
                                {
                                    {
                                        foreach (var curveRef in surfPanel.CurveReferences)
                                        {
                                            foreach (CurvePoint cP in curveRef.Curve.CurvePoints)
                                            {
                                                // Keeps every curve point whose X lies within
                                                // SnapPlateSeam of the section position, so only
                                                // points on the section plane are collected.
                                                if (Math.Abs(cP.X - position.ValueInMeter) < Tolerance.SnapPlateSeam)
                                                {
                                                    filteredPoints.Add(cP.Point3D);
                                                }
                                            }
                                        }
                                    }
                                }

                                if (filteredPoints.Count > 0)
                                {
                                    // The out arguments follow the declared order, pLast first and
                                    // then pFirst. If pLast is found, pFirst is found as well.
                                    FindStartAndEndPosition(filteredPoints, out Point3D? pLast, out Point3D? pFirst);

                                    if (pFirst.HasValue && pLast.HasValue)
                                    {
                                        //Transverse bulkhead panel from GlobalModel cloned on the CS plate partner
                                        Panel pTBHD = null;
                                        // The first bulkhead panel, in dictionary enumeration
                                        // order, that contains both end points is used.
                                        foreach (Panel p in transverseBulkheadToGlobalModelPanelMap.Values)
                                        {
                                            var startInside = p.IsPointOnPanel(pFirst.Value);
                                            var endInside = p.IsPointOnPanel(pLast.Value);
                                            if (startInside && endInside)
                                            {
                                                pTBHD = p;
                                                break;
                                            }
                                        }

                                        if (pTBHD != null)
                                        {
                                            // Without a matching part-side bulkhead panel, no
                                            // stiffener is created for this clone.
                                            if (panel3DToPanelTBHDMap.ContainsKey(pTBHD))
                                            {
                                                var tbhd = panel3DToPanelTBHDMap[pTBHD];
                                                IntersectPlateCreateStiffenerTBHD(panel, tbhd, position.ValueInMeter, pFirst.Value, pLast.Value);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // copy stiffeners on plate seams 
                                foreach (var limit in limits)
                                {
                                    // Same steps as InsertLimitStiffener, but the created
                                    // stiffener is not used further here.
                                    var stiffenedPanel = limit?.Surface.Value?.ScantlingsPanel;

                                    if (stiffenedPanel != null)
                                    {
                                        var intCurvePoints = limit.SurfaceLimit?.IntersectionCurves[0]?.CurvePoints;
                                        if (intCurvePoints?.Count > 1)
                                        {
                                            var start = intCurvePoints[0];
                                            var end = intCurvePoints[intCurvePoints.Count - 1];
                                            // Gives null when no list's first entry has the
                                            // stiffened panel's name.
                                            var surfacePanels2D = surface3DToPanel2DMap.Values.FirstOrDefault(p => p[0].Name == stiffenedPanel.Name);
                                            IntersectPlateCreateStiffener(panel, limit, stiffenedPanel, start, end, surfacePanels2D);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the two most distant points with two sweeps: pLast is the point farthest from the
        /// first list point, and pFirst is the point farthest from pLast. Example with Y values 5,
        /// 0, 9, 2: the sweep from 5 picks 0, and the sweep from 0 picks 9. Strict &gt; keeps the
        /// earliest of equal distances, and points equal to the reference are skipped.
        /// </summary>
        private static void FindStartAndEndPosition(List<Point3D> filteredPoints, out Point3D? pLast, out Point3D? pFirst)
        {
            Point3D firstRef = filteredPoints[0];
            double len = 0;
            // find last point
            pFirst = null;
            pLast = null;
            foreach (Point3D point in filteredPoints)
            {
                if (point != firstRef)
                {
                    double pointLen = firstRef.DistanceTo(point);
                    if (pointLen > len)
                    {
                        len = pointLen;
                        pLast = point;
                    }
                }
            }
            // If every point equals the first one, or there is only one point, both results stay
            // null.
            if (pLast == null)
            {
                return;
            }
            // find first point
            Point3D endRef = pLast.Value;
            len = 0;
            foreach (Point3D point in filteredPoints)
            {
                if (point != endRef)
                {
                    double pointLen = endRef.DistanceTo(point);
                    if (pointLen > len)
                    {
                        len = pointLen;
                        pFirst = point;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a panel without plates. Otherwise the web height is the shortest
        /// nonzero panel width sampled at 10, 50 and 90 percent of the limit curve, and thickness
        /// and material come from the first plate. The stiffener is built by
        /// CreateNewStiffenerForPlate, then its path is replaced and its ends re-referenced, and it
        /// is added through AddIdealisedTrvStiffener. Failures there are only logged, and the
        /// stiffener is still returned.
        /// </summary>
        private static Stiffener IntersectPlateCreateStiffener(Panel panel, SurfaceLimitConcept limit, IPanel stiffenedPanel,
            CurvePoint start, CurvePoint end, List<GeneralPanel3DBase> surfacePanels2D)
        {
            if (!panel.HasPlates())
            {
                return null;
            }
          
            // Using limit surface and limit curve, find the smallest length from seam to seam at three points.
            // Lengths taken at 10, 50, and 90 % of intersection curve
            var webHeight = IntersectPanelWebHeightAtT(panel, limit.SurfaceLimit.Surface, limit.SurfaceLimit?.IntersectionCurves[0], 0.1, out var vectDir, out var vectPoint);
            var wHatHalf = IntersectPanelWebHeightAtT(panel, limit.SurfaceLimit.Surface, limit.SurfaceLimit?.IntersectionCurves[0], 0.5, out var vAt52, out var pAt52);
            // A degenerate 0.0 sample never replaces a nonzero height, and any nonzero sample
            // replaces a 0.0 height.
            if (wHatHalf > 0.0 && (wHatHalf < webHeight || webHeight <= 0.0))
            {
                webHeight = wHatHalf;
                vectDir = vAt52;
                vectPoint = pAt52;
            }
            // Example: samples of 0.0, 0.35 and 0.30 give 0.35 at the midpoint, then 0.30. If all
            // three samples are 0.0, the height stays 0.0.
            var wHat909 = IntersectPanelWebHeightAtT(panel, limit.SurfaceLimit.Surface, limit.SurfaceLimit?.IntersectionCurves[0], 0.9, out var vAt909, out var pAt909);
            if (wHat909 > 0.0 && (wHat909 < webHeight || webHeight <= 0.0))
            {
                webHeight = wHat909;
                vectDir = vAt909;
                vectPoint = pAt909;
            }            
     
            // The plate check at the top of this method comes before this index into the first
            // plate of the first valid group. The thickness is read in millimetres.
            var webThickness = panel.GetAllValidPlateGroups()[0].Plates[0].T.ValueInMillimeter;
            var materialId = panel.GetAllValidPlateGroups()[0].Plates[0].MaterialId;

            var stiffener =
                CreateNewStiffenerForPlate(stiffenedPanel as Panel, start.Point3D, end.Point3D, webHeight, webThickness, materialId, vectDir, vectPoint);
            // The path built inside CreateNewStiffenerForPlate is replaced by one from the shared
            // default-path helper, with its ends set to the curve ends.
            var path = StructuralModelCommands.CreateDefaultPathPositions(stiffener);
            path.StartPosition.SetPoint(start.Point3D);
            path.EndPosition.SetPoint(end.Point3D);
            stiffener.Path = path;
            stiffener.IsPlateStiffener = true;
            
            var panelPath = stiffener.Path as PathPositions;
            // Ends are re-referenced only for a positions path with at least two entries and when
            // a 2D panel list was found.
            if (panelPath != null && panelPath.Positions.Count > 1 && surfacePanels2D != null)
            {
                // Update positions. Should always be 2, but make sure it the first and last of stiffener
                var pos = panelPath.Positions[0];
                // Only the first and last positions are re-referenced, and both receive start.X as
                // their distance value. Any positions between them are left unchanged.
                IdealizeTransStiffenerStartOrEnd(stiffenedPanel as Panel, surfacePanels2D, pos, start.X);
                pos = panelPath.Positions[panelPath.Positions.Count - 1];
                IdealizeTransStiffenerStartOrEnd(stiffenedPanel as Panel, surfacePanels2D, pos, start.X);
            }

            var points = new List<Point3D> {start.Point3D, end.Point3D};
            var results = CreateStiffenerHelper.AddIdealisedTrvStiffener(stiffenedPanel as Panel, stiffener, points, 0, true, true, true);

            // All results are merged into one warning message whenever any result is not
            // Completed, and nothing is thrown.
            if (results.Any(r => r.Status != ResultStatus.Completed))
            {
                LogService.Warning(Constants.LogServiceModellingCategory, ResultItem.MergeResults(results).Message);
            }

            return stiffener;
        }

        /// <summary>
        /// Bulkhead form of the stiffener builder. The limit curve is a synthetic two-point curve
        /// at the section X, and the limit surface is the first surface of the bulkhead panel. Web
        /// height uses the same three samples but a different replacement rule. The stiffener is
        /// created with a UV path and is not returned.
        /// </summary>
        private static void IntersectPlateCreateStiffenerTBHD(Panel panel, Panel stiffenedPanel, double xPosInM, Point3D start, Point3D end)
        {
            if (!panel.HasPlates())
            {
                return;
            }

            // Create a dummy curve for use by the normal routine
            var dummyCurve = CreateDummyTrimCurve(xPosInM, start, end);

            // Normally use the 2D surface, but this is 3D no need to reference back
            var surface = stiffenedPanel.GetSurfaces()[0];

            // Using limit surface and limit curve, find the smallest length from seam to seam at three points.
            // Lengths taken at 10, 50, and 90 % of intersection curve
            var webHeight = IntersectPanelWebHeightAtT(panel, surface, dummyCurve, 0.1, out var vectDir, out var vectPoint);
            var wHatHalf = IntersectPanelWebHeightAtT(panel, surface, dummyCurve, 0.5, out var vAt52, out var pAt52);
            // A height under 0.05 m is treated as a failed sample
            // and replaced by the next one, so a 0.0 from a degenerate point does not fix the
            // height. Example: samples of 0.0, 0.4 and 0.3 give 0.3.
            if (wHatHalf < webHeight || webHeight < 0.05)
            {
                webHeight = wHatHalf;
                vectDir = vAt52;
                vectPoint = pAt52;
            }
            var wHat909 = IntersectPanelWebHeightAtT(panel, surface, dummyCurve, 0.9, out var vAt909, out var pAt909);
            if (wHat909 < webHeight || webHeight < 0.05)
            {
                webHeight = wHat909;
                vectDir = vAt909;
                vectPoint = pAt909;
            }

            // Thickness and material again come from the first plate of the first valid plate
            // group, after the plate check above.
            var webThickness = panel.GetAllValidPlateGroups()[0].Plates[0].T.ValueInMillimeter;
            var materialId = panel.GetAllValidPlateGroups()[0].Plates[0].MaterialId;

            // The builder's result is checked for null before it is flagged as a plate stiffener.
            var stiffener =
                CreateNewUVStiffenerForPlate(stiffenedPanel, start, end, webHeight, webThickness, materialId, vectDir, vectPoint);
            if (stiffener != null)
            {
                stiffener.IsPlateStiffener = true;
            }
        }

        /// <summary>
        /// Builds a Curve in the YZ plane at X equal to xPosInM, with one projection point and two
        /// curve points at the (Y,Z) of p1 and p2. Sorting is turned off, which keeps the points in
        /// the order p1, p2, and the X of both points is not used.
        /// </summary>
        private static Curve CreateDummyTrimCurve(double xPosInM, Point3D p1, Point3D p2)
        {
            var curve = new Curve() {DoSortCurvePoints = false, ProjectionPlane = EnumProjection.XY, CurvePlane = EnumProjection.YZ};
            var pointsAtX = new List<double> { xPosInM };
            curve.CreateProjectionPoint(pointsAtX);
            curve.CreateProjectionSegments();
            pointsAtX = new List<double> { p1.Y, p1.Z };
            curve.CreateCurvePoint(pointsAtX);
            pointsAtX = new List<double> { p2.Y, p2.Z };
            curve.CreateCurvePoint(pointsAtX);
            curve.CreateCurveSegments();
            return curve;
        }
       
        /// <summary>
        /// Re-anchors one path position to the nearest object in the YZ plane. Candidates are every
        /// UV node of the first general panel of each 2D panel and the start point of each
        /// longitudinal stiffener of the stiffened panel. A node must be strictly closer to win,
        /// while a stiffener also wins ties. The position then gets distance reference dfsw with
        /// value xPos, points at the winning node or stiffener, and loses its explicit point.
        /// </summary>
        private static void IdealizeTransStiffenerStartOrEnd(Panel stiffenedPanel, List<GeneralPanel3DBase> surfacePanels2D,
            GALDALOR.Commons.StructuralModel.Position position, double xPos)
        {
            var pY = position.Point3D.Point.Y;
            var pZ = position.Point3D.Point.Z;

            double startPositionDistanceSquare = double.MaxValue;
            var isStartPanelOutsideShell = true;
            var referencedUvNodeIndex = -1;
            GeneralPanel3DBase referencedPanel = null;

            // add the longitudinal plate refefences
            foreach (var panel in surfacePanels2D)
            {
                foreach (var node in panel.GeneralPanels[0].UVNodes)
                {
                    // Squared distances are compared directly, which keeps the same order as true
                    // distances without a square root.
                    var endPositionDistanceSquare = node.DistanceToSquared(pY, pZ);
                    if (endPositionDistanceSquare < startPositionDistanceSquare)
                    {
                        isStartPanelOutsideShell = true;
                        startPositionDistanceSquare = endPositionDistanceSquare;
                        referencedPanel = panel;
                        // IndexOf returns the first equal node, and this index is later used in
                        // the same UVNodes list.
                        referencedUvNodeIndex = panel.GeneralPanels[0].UVNodes.IndexOf(node);
                    }
                }
                // add the longitudinal stiffener refefences
                foreach (var stiffener in stiffenedPanel.LongitudinalStiffeners)
                {
                    var sY = stiffener.Path.StartPoint.Y;
                    var sZ = stiffener.Path.StartPoint.Z;
                    var diffY = pY - sY;
                    var diffZ = pZ - sZ;

                    var diffInSquare = diffY * diffY + diffZ * diffZ;
                    if (diffInSquare <= startPositionDistanceSquare)
                    {
                        isStartPanelOutsideShell = false;
                        referencedPanel = panel;
                        startPositionDistanceSquare = diffInSquare;
                        referencedUvNodeIndex = stiffenedPanel.LongitudinalStiffeners.IndexOf(stiffener);
                    }
                }
            }

            // The distance reference and value are written whichever kind of object wins.
            position.DistanceReference.Value = EnumDistRef.dfsw;
            position.DistanceValue.ValueInMeter = xPos;

            // isStartPanelOutsideShell is true only when a UV node was the last winner.
            if (isStartPanelOutsideShell && referencedPanel != null)
            {
                position.StructureReference.ReferenceNode = referencedPanel.GeneralPanels[0].UVNodes[referencedUvNodeIndex];
                position.StructureReference.ReferenceType = StructureReferenceType.REF_STRUCT_NODE;
            }
            else
            {
                position.StructureReference.PanelObjectName = stiffenedPanel.LongitudinalStiffeners[referencedUvNodeIndex].Name;
                position.StructureReference.ReferenceType = StructureReferenceType.LSTIF;
            }
            // pY and pZ were read from Point3D at the top, so this clearing has to stay after the
            // search.
            position.Point3D = null;
        }

        /// <summary>
        /// At parameter t on intCurve, takes the limit-surface normal and the panel normal and
        /// crosses them. The cross product is perpendicular to both normals, so a plane with it as
        /// normal contains both normal directions. Cutting the plate topology with that plane gives
        /// the panel's width across the limit line, measured as the distance between the first and
        /// last seam points. It returns 0.0 when either normal is shorter than the snap tolerance
        /// or when the cut has no points.
        /// </summary>
        private static double IntersectPanelWebHeightAtT(Panel panel, Surface limitSurface, Curve intCurve, double tVal,
                                            out Vector3D vectIntersect, out Point3D pAtIntersect)
        {
            // On an early 0.0 return the vector stays zero, and the point holds the curve point if
            // it was reached.
            vectIntersect = new Vector3D();
            pAtIntersect = new Point3D();

            // get a point to work at
            var pTo = intCurve.GetPointAtT(tVal);
            pAtIntersect = pTo;
            // determine perpendicular vector on TB at t
            var vectIntToTb = limitSurface.GetSurfaceNormal(pTo);
            // Return zero if the two lines are parallel
            if (vectIntToTb.LengthSquared < Tolerance.SnapSquared) return 0.0;
            // get panel normal at same location
            var vectPanNorm = panel.GetPanelNormal(pTo);
            if (vectPanNorm.LengthSquared < Tolerance.SnapSquared) return 0.0;
            // cross the two normals to compoute a web vector
            var vectWeb = Vector3D.CrossProduct(vectIntToTb, vectPanNorm);
            // create plane
            var newPlane = new PlaneObject(new PointObject(pTo.X, pTo.Y, pTo.Z), vectWeb);
            // intersect and return the seam points
            panel.IntersectPlateTopology(newPlane, out Curve seamsAtIntersect);
            if (seamsAtIntersect.CurvePoints.Count <= 0) return 0.0;

            var pSeam1 = seamsAtIntersect.CurvePoints[0].Point3D;
            var pSeam2 = seamsAtIntersect.CurvePoints[seamsAtIntersect.CurvePoints.Count - 1].Point3D;
            var dist1 = pTo.DistanceTo(pSeam1);
            var dist2 = pTo.DistanceTo(pSeam2);
            // The vector points from the seam nearer pTo to the farther one. Example: seam1 at 0.1
            // m and seam2 at 0.5 m from pTo gives seam2 minus seam1.
            vectIntersect = pSeam2 - pSeam1;
            if (dist2 < dist1)
                vectIntersect = pSeam1 - pSeam2;

            return seamsAtIntersect.CurvePoints[0].Point3D.DistanceTo(seamsAtIntersect.CurvePoints[seamsAtIntersect.CurvePoints.Count - 1].Point3D);
        }

        /// <summary>
        /// Builds a flat-bar stiffener on the panel with a two-position path from p1 to p2. The
        /// name is TrvStiffFromPlate followed by the panel's current transverse stiffener count,
        /// for example 3 gives TrvStiffFromPlate3.
        /// </summary>
        private static Stiffener CreateNewStiffenerForPlate(Panel panel, Point3D p1, Point3D p2, double webHeight, double webThickness, int materialId, Vector3D vectIntersect, Point3D pAtIntersect)
        {                     
            using (new SuspendDataFlowServiceScope(true, false))
            {
                var panelRef = new List<RefSurface>();
                panel.GetReferences(panelRef);
                Vector3D vectSurf = panelRef[0].Surface.GetSurfaceNormal(pAtIntersect);
                var panelSide = PanelSides.Port;
                // Stbd is chosen when the normalized direction nearly cancels the surface normal.
                // For example, direction (0,0,2) against a unit normal (0,0,-1) sums to zero. Any
                // other direction gives Port.
                if ((vectIntersect.Normalized() + vectSurf).Length < Tolerance.Snap)
                {
                    panelSide = PanelSides.Stbd;
                }
                // default(verticel) web orientation
                var webOrientations = WebOrientations.VERTICAL_OF_FRAME_LINE;
                // The signed components are compared, so both (0,0.2,0.9) and (0,-0.9,-0.2) give a
                // horizontal web.
                if (vectIntersect.Z > vectIntersect.Y)
                {
                    webOrientations = WebOrientations.HORIZONTAL_OF_FRAME_LINE;
                }
                var stiffener = new Stiffener() {
                    Name = "TrvStiffFromPlate" + panel.TransverseStiffeners.Count.ToString(),
                    Type = StiffenerType.FB,
                    Panel = panel,
                    MaterialId = materialId,
                    WebOrientationValue = webOrientations,
                    PanelSideValue = panelSide,
                    FlangeOrientationValue = FlangeOrientations.PORT
                };
                stiffener.CreatePath<PathPositions>();
                var positions = CreateDefaultPathPositions(stiffener, p1, p2);

                var profileEntry = new ProfilePropertiesEntry();
                // The single profile entry is anchored at the end position of the new path.
                profileEntry.SetPosition(positions.EndPosition);
                stiffener.ProfilePropertyEntries.Add(profileEntry);

                stiffener.ProfilePropertyEntries[0].Properties.ProfileType = (int)GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType.FlatBar;
                stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter = webHeight;
                stiffener.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter = webThickness;
                stiffener.ProfilePropertyEntries[0].Properties.FlangeBreadth.Expression = "0mm";
                stiffener.ProfilePropertyEntries[0].Properties.FlangeThickness.Expression = "0mm";
                // The height is turned from metres into whole millimetres: 0.3456 m and 12 mm give
                // FlatBar 346 x 12.
                stiffener.ProfilePropertyEntries[0].Properties.ProfileName = "FlatBar " + (webHeight * 1000.0).ToString("0", CultureInfo.InvariantCulture)
                    + " x " + webThickness.ToString(CultureInfo.InvariantCulture);
                return stiffener;
            }
        }

        /// <summary>
        /// Builds a flat-bar stiffener with a fixed web orientation, creating it and its
        /// GeneralUVPath inside an InitializationScope. It is registered on the panel through
        /// InitializeStiffenerConceptWithUVPath, and only then gets UV nodes at the (Y,Z) of p1 and
        /// p2. Snap objects are then searched for the new nodes, and the registered stiffener is
        /// returned.
        /// </summary>
        private static Stiffener CreateNewUVStiffenerForPlate(Panel panel, Point3D p1, Point3D p2, double webHeight, double webThickness,
            int materialId, Vector3D vectIntersect, Point3D pAtIntersect)
        {
            using (new SuspendDataFlowServiceScope(true, false))
            {
                var panelRef = new List<RefSurface>();
                panel.GetReferences(panelRef);
                Vector3D vectSurf = panelRef[0].Surface.GetSurfaceNormal(pAtIntersect);
                var panelSide = PanelSides.Port;
                if ((vectIntersect.Normalized() + vectSurf).Length < Tolerance.Snap)
                {
                    panelSide = PanelSides.Stbd;
                }
                var webOrientations = WebOrientations.TRANSV_ON_OUTER_SHELL;
                Stiffener stiffener;
                using (new InitializationScope(true, false))
                {
                    stiffener = new Stiffener()
                    {
                        Name = "TrvStiffFromPlate" + panel.TransverseStiffeners.Count.ToString(),
                        Type = StiffenerType.FB,
                        Panel = panel,
                        WebOrientationValue = webOrientations,
                        PanelSideValue = panelSide,
                        MaterialId = materialId,
                        FlangeOrientationValue = FlangeOrientations.PORT
                    };
                    var profileEntry = new ProfilePropertiesEntry();
                    stiffener.ProfilePropertyEntries.Add(profileEntry);
                    stiffener.ProfilePropertyEntries[0].Properties.ProfileType = (int)GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType.FlatBar;
                    stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter = webHeight;
                    stiffener.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter = webThickness;
                    stiffener.ProfilePropertyEntries[0].Properties.FlangeBreadth.Expression = "0mm";
                    stiffener.ProfilePropertyEntries[0].Properties.FlangeThickness.Expression = "0mm";
                    stiffener.ProfilePropertyEntries[0].Properties.ProfileName = "FlatBar " + (webHeight * 1000.0).ToString("0", CultureInfo.InvariantCulture) +
                        " x 12";
                    stiffener.CreatePath<GeneralUVPath>();
                }

                // Nodes are added to the path returned by registration, not to the path created
                // above.
                var addedStiffener = StructuralModelCommands.InitializeStiffenerConceptWithUVPath(panel, stiffener, out var generalUvPath);
                
                generalUvPath.CreateNode(new UVNodeCoordinateInputData(p1.Y, p1.Z));
                generalUvPath.CreateNode(new UVNodeCoordinateInputData(p2.Y, p2.Z));

                // The snap context is null when the panel's part is not a CrossSectionPart.
                var objectSnappingContext = (panel.StructuralPart as CrossSectionPart)?.GetSnapContext();

                new GeneralUVPathNodeSnapObjectFinder(generalUvPath.GeneralPanel, objectSnappingContext)
                    .TryFindAndSetSnapObjects(null, false, false, null);
                return addedStiffener;
            }
        }

        /// <summary>
        /// Makes a path named container, assigns it to the stiffener, and fills it with
        /// StartPosition at p1 and EndPosition at p2, both referenced as solid points. All of this
        /// happens inside an InitializationScope.
        /// </summary>
        private static PathPositions CreateDefaultPathPositions(Stiffener stiffener, Point3D p1, Point3D p2)
        {
            using (new InitializationScope(true, false))
            {
                var positions = new PathPositions();
                stiffener.Path = positions;
                stiffener.Path.Name = "container";

                var p = new GALDALOR.Commons.StructuralModel.Position { Name = "StartPosition" };
                p.SetPoint(p1.X, p1.Y, p1.Z);
                p.StructureReference.ReferenceType = StructureReferenceType.REF_SOLID_POINT;
                positions.Positions.Add(p);

                var p2Pos = new GALDALOR.Commons.StructuralModel.Position { Name = "EndPosition" };
                p2Pos.StructureReference.ReferenceType = StructureReferenceType.REF_SOLID_POINT;
                p2Pos.SetPoint(p2.X, p2.Y, p2.Z);
                positions.Positions.Add(p2Pos);

                return positions;

            }
        }

        /// <summary>
        /// Picks global surfaces that pass the girder-code filter, have limit references of their
        /// own or through combined children, accept scantlings, and are transverse at the position.
        /// Their sources are gathered as well, and the helper copies the whole set into the part.
        /// The sources come first in the sequence and the surfaces follow.
        /// </summary>
        private static List<SurfaceConceptBase> CreateTransverseGeometry(CrossSectionPart csPart, GeometryPartConceptModel globalPart,
            LengthParameter position, Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap,
            out Dictionary<SurfaceConceptBase, Panel> transverseBulkheadToGlobalModelPanelMap,
            out CopyMapping plateLimitMap)
        {
            // Transverse plates
            var surfaces = globalPart.Surfaces
                .Where(s => HasCorrectGirderCode(s) &&
                            CanDefinePlateStiffenerFromSurface(s) &&
                            s.CanAddScantlings() &&
                            IsTransverseAtPosition(s, position, csPart))
                .ToArray();

            // The predicate keeps every source that is not a SurfaceConceptBase, and keeps surface
            // sources only when they are transverse at the position.
            var addSources = surfaces
                .GetAllSources(o => !(o is SurfaceConceptBase s) || IsTransverseAtPosition(s, position, csPart))
                .ToArray().Concat(surfaces);

            var copyPanels = CreatePanelsFrom3DModelHelper.CreateSurfaceConceptsForCSPart(csPart, position, addSources, surface3DToPanel2DMap,
                                                   out transverseBulkheadToGlobalModelPanelMap, out plateLimitMap);
            return copyPanels;
        }

        /// <summary>
        /// Null gives false. Otherwise the result is true only for the listed level-2 function
        /// types.
        /// </summary>
        private static bool HasCorrectGirderCode(SurfaceConceptBase surfaceConceptBase)
        {
            return (surfaceConceptBase != null) && ((surfaceConceptBase.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.LGIRDER) ||
                                                    (surfaceConceptBase.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.LGIRDER) ||
                                                    (surfaceConceptBase.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.LONG_GIRDER_HEAVE_STABILISER) ||
                                                    (surfaceConceptBase.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.LONG_GIRDER_BRACE) ||
                                                    (surfaceConceptBase.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.LONG_GIRDER_TBHD_STIFF) ||
                                                    (surfaceConceptBase.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.TANKTOP_PLATING) ||
                                                    (surfaceConceptBase.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.LONG_GIRDER_TBHD_STIFFENER));
        }

        /// <summary>
        /// True only for a SurfaceObjectConcept with an owner-limits definition that has at least
        /// one limit with a surface value.
        /// </summary>
        private static bool HasSurfaceLimitReference(SurfaceConceptBase surfaceConceptBase)
        {
            return surfaceConceptBase is SurfaceObjectConcept sc
                   && sc.Definition is OwnerLimitsSurfaceObjectDefinition owner
                   && owner.SurfaceLimits.Any(l => l.Surface.HasValue);
        }

        /// <summary>
        /// A combined surface qualifies when any of its children has a surface limit reference.
        /// </summary>
        private static bool CanDefinePlateStiffenerFromSurface(SurfaceConceptBase surfaceConceptBase)
        {
            if (!(HasSurfaceLimitReference(surfaceConceptBase)))
            {
                if (surfaceConceptBase.IsCombined(out List<SurfaceConceptBase> combinedChilds))
                {
                    return combinedChilds.Any(HasSurfaceLimitReference);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Picks surfaces that accept scantlings, are longitudinal at the position, have a surface
        /// area below maxAreaOfStiffener, and whose ScriptableName is not already a key of s2PMap.
        /// Their sources are added under the same tests before the helper copies them.
        /// </summary>
        private static List<SurfaceConceptBase> CreateLongitudinalGeometry(CrossSectionPart csPart, GeometryPartConceptModel globalPart,
            LengthParameter position, Dictionary<string, List<GeneralPanel3DBase>> s2PMap, out Dictionary<SurfaceConceptBase,
            Panel> transverseBulkheadToGlobalModelPanelMap, out CopyMapping plateLimitMap)
        {
            const double maxAreaOfStiffener = 2.5;
            // Longitudinals on Tank Bulckheads Transverse
            var surfaces = globalPart.Surfaces
                .Where(s => s.CanAddScantlings() && IsLongitudinalAtPosition(s, position) 
                    && s.Surface.GetArea() < maxAreaOfStiffener && !s2PMap.ContainsKey(s.ScriptableName))
                .ToArray();

            var addSources = surfaces
                .GetAllSources(o => !(o is SurfaceConceptBase s) || IsLongitudinalAtPosition(s, position) && !s2PMap.ContainsKey(s.ScriptableName))
                .ToArray().Concat(surfaces);

            var copyPanels = CreatePanelsFrom3DModelHelper.CreateSurfaceConceptsForCSPart(csPart, position, addSources, s2PMap,
                out transverseBulkheadToGlobalModelPanelMap, out plateLimitMap);

            return copyPanels;
        }

        /// <summary>
        /// Requires a bounding box less than 0.1 thick in X with its minimum X near the position.
        /// The snap is Tolerance.Snap1D for a CrossSectionCalculationPart and 0.1 otherwise.
        /// Example for other parts: X from 12.00 to 12.02 with position 12.05 passes, since the
        /// width is 0.02 and the offset is 0.05.
        /// </summary>
        private static bool IsTransverseAtPosition(SurfaceConceptBase surfaceConcept, LengthParameter position, CrossSectionPart csPart)
        {
            var boundingBox = surfaceConcept.Surface.GetBoundingBox();

            if (IsTransverse(boundingBox))
            {
                double snap = csPart is CrossSectionCalculationPart ? Tolerance.Snap1D : 0.1;
                if (Math.Abs(boundingBox.MinPoint.X - position.ValueInMeter) < snap)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsTransverse(BoundingBox boundingBox)
        {
            return Math.Abs(boundingBox.MinPoint.X - boundingBox.MaxPoint.X) < 0.1;
        }

        /// <summary>
        /// A surface without faces is never longitudinal. Otherwise its first face normal must be
        /// longitudinal and its X range, widened by 0.1 on each side, must contain the position.
        /// Example: X from 10 to 14 accepts a position of 14.08.
        /// </summary>
        private static bool IsLongitudinalAtPosition(SurfaceConceptBase surfaceConcept, LengthParameter position)
        {
            var boundingBox = surfaceConcept.Surface.GetBoundingBox();

            if (surfaceConcept.Surface.Faces.Count > 0) 
            {
                if (IsLongitudinal(surfaceConcept.Surface.Faces[0].GetSurfaceNormal(false)))
                {
                    if (boundingBox.MinPoint.X - 0.1 <= position.ValueInMeter && boundingBox.MaxPoint.X + 0.1 >= position.ValueInMeter)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// For a unit normal, an X component below 0.707 in magnitude means the normal is more than
        /// about 45 degrees from the X axis. Example: (0.6,0.8,0) passes and (0.8,0.6,0) does not.
        /// </summary>
        private static bool IsLongitudinal(Vector3D normal)
        {
            if (Math.Abs(normal.X) < 0.707)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
