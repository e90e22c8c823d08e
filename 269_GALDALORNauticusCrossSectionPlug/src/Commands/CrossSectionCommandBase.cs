/*
 * Builds and edits the cross-section geometry of a part: it looks up surfaces by function type and
 * position, intersects panels with coordinate planes, creates reference curves, and writes
 * position expressions into panel segments and nodes. The segment and node setters write the same
 * values to the given item and to each of its OtherSegments or OtherNodes, so linked copies stay
 * in step. New panels usually go through splitting at intersecting panels, then overlap removal
 * and scantling creation in PostProcessNewPanels, and then BuildGeneralPanelCurveGeometry. The
 * breadth properties read the current ship data on every call, so their text follows the active
 * rule set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;


namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public static class CrossSectionCommandBase
    {
        /// <summary>
        /// Expression text for the depth, used as a base for offset expressions built by
        /// GetExpression.
        /// </summary>
        internal const string ShipDepth = "D";
        /// <summary>
        /// Returns the expression for the port half breadth as text. It falls back to "B/2" when no
        /// ship data instance exists, and returns "Bwl/2" when either of the two checked rule flags
        /// is set.
        /// </summary>
        internal static string ShipHalfBreadth
        {
            get
            {
                var shipData = ShipData.Plugin.Model.ShipData.CurrentInstance();
                if (shipData == null) return "B/2";
                if (shipData.ApplicableRules.IsObbeBexHSLC) return "Bwl/2";
                if (shipData.ApplicableRules.IsObbeBexRUNAV) return "Bwl/2";
                return "B/2";
            }
        }

        /// <summary>
        /// Starboard counterpart of ShipHalfBreadth. It gives the same expressions negated, so
        /// starboard positions lie at negative Y.
        /// </summary>
        internal static string ShipHalfBreadthSB
        {
            get
            {
                var shipData = ShipData.Plugin.Model.ShipData.CurrentInstance();
                if (shipData == null) return "-B/2";
                if (shipData.ApplicableRules.IsObbeBexHSLC) return "-Bwl/2";
                if (shipData.ApplicableRules.IsObbeBexRUNAV) return "-Bwl/2";
                return "-B/2";
            }
        }


        /// <summary>
        /// return the global geometry.
        /// optional position x in meters
        /// </summary>
        /// <param name="workspace"></param>
        /// <param name="xPositionInMeter"></param>
        /// <returns></returns>
        public static GeometryPartConceptModel GetGlobalGeometry(PluginWorkspace workspace, double? xPositionInMeter)
        {
            // A null workspace gives null rather than an empty search.
            if (workspace == null) return null;

            // Only workspace children that are GeometryPartConcept or StructuralPart are passed
            // on. The helper combines them, optionally at the given x position in metres.
            return GALDALOR.Commons.SurfaceConcepts.Helpers.GlobalGeometryHelper.GetGlobalGeometryPart(
                workspace.Children.OfType<GeometryPartConceptModel>().Where(c =>
                    c is GeometryPartConcept || c is GALDALOR.Commons.StructuralModelConcept.StructuralPart), xPositionInMeter);
        }

        /// <summary>
        /// Returns null when the part has no surface of the type. Otherwise it returns one box that
        /// spans the type-specific bounding boxes of all matching surfaces.
        /// </summary>
        public static BoundingBox GetBoundingBoxOfPanel(CrossSectionPart part, EnumSurfaceFunctionType type)
        {
            var surfaces = part.FindAllSurfacesOfType(type);

            if (surfaces.Count <= 0) return null;
            var boundingBoxOfPanelOverall = new BoundingBox();
            // The box is reset before accumulating, so the first Update sets its extent instead of
            // merging with leftover values. Surfaces that are not SurfaceConceptBase add nothing,
            // so the box can stay in its reset state.
            boundingBoxOfPanelOverall.Reset();

            foreach (var surface in surfaces.OfType<SurfaceConceptBase>())
            {
                boundingBoxOfPanelOverall.Update(surface.GetBoundingBox(type));
            }
            return boundingBoxOfPanelOverall;
        }

        /// <summary>
        /// Returns the first surface of the type whose Y range, widened by Tolerance.Snap1D on both
        /// sides, contains yPos. Returns null if none does. When surfaces overlap, the order from
        /// FindAllSurfacesOfType decides which one wins.
        /// </summary>
        internal static SurfaceConceptBase GetSurfaceOfTypeAtY(CrossSectionPart part, LengthParameter yPos, EnumSurfaceFunctionType type)
        {
            return part.FindAllSurfacesOfType(type).OfType<SurfaceConceptBase>().FirstOrDefault(o =>
            {
                var bb = o.GetBoundingBox();
                // Both comparisons are strict, but the tolerance widening still accepts a position
                // on an edge. For example, a box spanning Y 2 m to 5 m matches yPos 5 m, because 5
                // + Snap1D > 5.
                return bb.MaxPoint.Y + Tolerance.Snap1D > yPos.ValueInMeter && bb.MinPoint.Y - Tolerance.Snap1D < yPos.ValueInMeter;
            });

        }

        /// <summary>
        /// Same search as GetSurfaceOfTypeAtY, but on the Z range of each bounding box, widened by
        /// Tolerance.Snap1D.
        /// </summary>
        internal static SurfaceConceptBase GetSurfaceOfTypeAtZ(CrossSectionPart part, LengthParameter zPos, EnumSurfaceFunctionType type)
        {
            return part.FindAllSurfacesOfType(type).OfType<SurfaceConceptBase>().FirstOrDefault(o =>
            {
                var bb = o.GetBoundingBox();
                return bb.MaxPoint.Z + Tolerance.Snap1D > zPos.ValueInMeter && bb.MinPoint.Z - Tolerance.Snap1D < zPos.ValueInMeter;
            });

        }

        /// <summary>
        /// Tries surface types in a fixed priority order at the given Y: straight bottom, plate,
        /// curved bottom, curved side, then the undefined test plate. The first hit is returned,
        /// and the result is null if no type matches.
        /// </summary>
        internal static SurfaceConceptBase GetOuterShellBottomSurface(CrossSectionPart part, LengthParameter yPos)
        {
            var surf = GetSurfaceOfTypeAtY(part, yPos, EnumSurfaceFunctionType.ShellBottomStraight);
            if (surf == null)
                surf = GetSurfaceOfTypeAtY(part, yPos, EnumSurfaceFunctionType.Plate);
            if (surf == null)
                surf = GetSurfaceOfTypeAtY(part, yPos, EnumSurfaceFunctionType.ShellBottomCurved);
            if (surf == null)
                surf = GetSurfaceOfTypeAtY(part, yPos, EnumSurfaceFunctionType.ShellSideCurved);
            if (surf == null)
                surf = GetSurfaceOfTypeAtY(part, yPos, EnumSurfaceFunctionType.UndefinedTestPlate);
            return surf;
        }

        /// <summary>
        /// Side counterpart of GetOuterShellBottomSurface. It searches at the given Z in the order
        /// curved side, plate, curved bottom, and returns null if none matches.
        /// </summary>
        internal static SurfaceConceptBase GetOuterShellSideSurface(CrossSectionPart part, LengthParameter zPos)
        {
            var surf = GetSurfaceOfTypeAtZ(part, zPos, EnumSurfaceFunctionType.ShellSideCurved);
            if (surf == null)
                surf = GetSurfaceOfTypeAtZ(part, zPos, EnumSurfaceFunctionType.Plate);
            if (surf == null)
                surf = GetSurfaceOfTypeAtZ(part, zPos, EnumSurfaceFunctionType.ShellBottomCurved);
            return surf;
        }

        /// <summary>
        /// Cuts every surface of the type with the coordinate plane axis1 = value1, which gives a
        /// curve in the YZ plane. It then intersects that curve at axis2 = value2 and returns the
        /// resulting point, or default(Point3D) when there is none.
        /// </summary>
        public static Point3D IntersectPanel(CrossSectionPart part, EnumSurfaceFunctionType type, EnumIntersectPlane axis1, 
            double value1, EnumIntersectPlane axis2, double value2)
        {
            var curve = new Curve()
            {
                ProjectionPlane = EnumProjection.YZ,
                CurvePlane = EnumProjection.YZ,
                DoSortCurvePoints = false
            };

            var plane = new PlaneObject
            {
                PlaneType = EnumPlaneType.CoordinatePlane,
                Axis = axis1,
                Value = value1
            };

            List<Surface> surfList = part.FindAllSurfacesOfType(type).Select(s => s.Surface).ToList();
            IntersectHelper.IntersectPlaneSurfaces(curve, plane, EnumIntersectPlane.CoordinatePlain,
                0d, EnumIntersectPlane.CoordinatePlain, 0d, surfList, null, null, 16);
            // The curve segments must be created from the intersection points before
            // Curve.Intersect can query the curve.
            curve.CreateCurveSegments();
            var point = curve.Intersect(axis2, EnumIntersectAsign.GreaterThan, value2, null, false);
            if (point != null)
            {
                return point.Point3D;
            }
            return default(Point3D);
        }

        /// <summary>
        /// Builds a named reference hull curve that intersects the given surfaces at xPos and is
        /// tagged with the panel for the graphics model. Generate runs only after the sort
        /// criterion, the surfaces and the projection point are assigned.
        /// </summary>
        internal static GraphicsTrackableCurve CreateReferenceHullCurve(List<SurfaceConceptBase> surfList, Panel tag, string curveName,
            double xPos, EnumSortCriterion sortCriterion)
        {
            var profile = new GraphicsTrackableReferenceHullCurve
            {
                Name = curveName,
                ProjectionPlane = EnumProjection.XY,
                CurvePlane = EnumProjection.XZ,
                DoSortCurvePoints = false,
                TagForGraphicModel = new List<object> { tag }
            };

            profile.SortCriterion = sortCriterion;
            profile.SurfaceConceptsToIntersect = surfList;
            // All three coordinates of the projection point are set to xPos.
            profile.AddProjectionPoint(new CurvePoint(new Point3D(xPos, xPos, xPos)));

            profile.Generate();

            return profile;
        }

        /// <summary>
        /// Returns null when there is no bulkhead or its CorrugationPanel has no value. Otherwise
        /// it returns a generated, selectable curve at the requested corrugation position, tagged
        /// with the corrugation panel.
        /// </summary>
        internal static GraphicsTrackableCurve CreateReferenceVertCorrLBHDCurve( VerticallyCorrugatedLongitudinalBulkhead3D bulkhead, double xPos,
            EnumCorrugationCurvePosition position)
        {
            if (bulkhead == null || !bulkhead.CorrugationPanel.HasValue) return null;

            var profile = new GraphicsTrackableCorrugationCurve
            {
                ProjectionPlane = EnumProjection.XY,
                CurvePlane = EnumProjection.XZ,
                DoSortCurvePoints = false,
                Bulkhead = bulkhead,
                Position = position,
                IsSelectable = true,
                TagForGraphicModel = new List<object> {bulkhead.CorrugationPanel.Value}
            };

            profile.AddProjectionPoint(new CurvePoint(new Point3D(xPos, xPos, xPos)));
            profile.Generate();
            return profile;
        }


        /// <summary>
        /// Marks the segment and all its OtherSegments as straight and applies both function types
        /// and the watertight flag. A null segment is a no-op. A null waterTight parameter counts
        /// as watertight.
        /// </summary>
        internal static void SetStraightSegmentProperties(UVSegment seg, EnumSurfaceFunctionType functionType1,
            EnumSurfaceFunctionTypeLevel2 functionType2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED, BoolParameter waterTight = null)
        {
            if (seg == null) return;
            bool isWaterTight = true;    // set to true by default
            if (waterTight != null)
            {
                isWaterTight = waterTight.Value;
            }

            seg.IsStraight.Value = true;
            seg.FunctionType.Value = functionType1;
            seg.FunctionTypeLevel2.Value = functionType2;
            seg.IsWaterTight.Value = isWaterTight;


            foreach (var otherSeg in seg.OtherSegments)
            {
                otherSeg.IsStraight.Value = true;
                otherSeg.FunctionType.Value = functionType1;
                otherSeg.FunctionTypeLevel2.Value = functionType2;
                otherSeg.IsWaterTight.Value = isWaterTight;
            }
        }

        /// <summary>
        /// Changes only the first-level function type, on the segment and its OtherSegments.
        /// Straightness, second-level type and watertightness are left as they are.
        /// </summary>
        internal static void SetSegmentPositionCode(UVSegment seg, EnumSurfaceFunctionType functionType1)
        {
            if (seg == null) return;

            seg.FunctionType.Value = functionType1;


            foreach (var otherSeg in seg.OtherSegments)
            {
                otherSeg.FunctionType.Value = functionType1;
            }
        }

        /// <summary>
        /// Same as SetStraightSegmentProperties except that IsStraight is set to false on the
        /// segment and each linked segment.
        /// </summary>
        internal static void SetCurvedSegmentProperties(UVSegment seg, EnumSurfaceFunctionType functionType1,
            EnumSurfaceFunctionTypeLevel2 functionType2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED, BoolParameter waterTight = null)
        {
            if (seg == null) return;
            bool isWaterTight = true;    // set to true by default
            if (waterTight != null)
            {
                isWaterTight = waterTight.Value;
            }

            seg.IsStraight.Value = false;
            seg.FunctionType.Value = functionType1;
            seg.FunctionTypeLevel2.Value = functionType2;
            seg.IsWaterTight.Value = isWaterTight;

            foreach (var otherSeg in seg.OtherSegments)
            {
                otherSeg.IsStraight.Value = false;
                otherSeg.FunctionType.Value = functionType1;
                otherSeg.FunctionTypeLevel2.Value = functionType2;
                otherSeg.IsWaterTight.Value = isWaterTight;
            }
        }

        /// <summary>
        /// Forwards to the full overload with an UNDEFINED second-level type and a null waterTight.
        /// Segments set through this method therefore always end up watertight.
        /// </summary>
        internal static void SetCircularSegmentProperties(UVSegment seg, string radius, EnumSurfaceFunctionType functionType1,
            bool useAlternativeRoundCentre)
        {
            SetCircularSegmentProperties(seg, radius, functionType1, EnumSurfaceFunctionTypeLevel2.UNDEFINED, null, useAlternativeRoundCentre);
        }
        /// <summary>
        /// Writes the radius as an expression, so it can refer to named quantities such as breadth,
        /// and marks the segment and every linked segment as curved. UseAlternativeRoundCentre is
        /// set the same way on all of them.
        /// </summary>
        private static void SetCircularSegmentProperties(UVSegment seg, string radius, EnumSurfaceFunctionType functionType1,
            EnumSurfaceFunctionTypeLevel2 functionType2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED, BoolParameter waterTight = null,
            bool useAlternativeRoundCentre = false)
        {
            if (seg == null) return;
            bool isWaterTight = true;    // set to true by default
            if (waterTight != null)
            {
                isWaterTight = waterTight.Value;
            }
            seg.IsStraight.Value = false;
            seg.Radius.Expression = radius;
            seg.FunctionType.Value = functionType1;
            seg.FunctionTypeLevel2.Value = functionType2;
            seg.IsWaterTight.Value = isWaterTight;
            seg.UseAlternativeRoundCentre.Value = useAlternativeRoundCentre;

            foreach (var otherSeg in seg.OtherSegments)
            {
                otherSeg.IsStraight.Value = false;
                otherSeg.Radius.Expression = radius;
                otherSeg.FunctionType.Value = functionType1;
                otherSeg.FunctionTypeLevel2.Value = functionType2;
                otherSeg.IsWaterTight.Value = isWaterTight;
                otherSeg.UseAlternativeRoundCentre.Value = useAlternativeRoundCentre;
            }
        }



        /// <summary>
        /// Sets u and v as expressions on the node and on each node in OtherNodes. The snap panel
        /// goes to the U slot when snapU is true and to the V slot otherwise. The node itself gets
        /// snap, while every other node gets snapEnd.
        /// </summary>
        internal static void SetNodeProperties(UVNode node, string u, string v, string snap, string snapEnd, bool snapU)
        {
            node.UPos.Expression = u;
            node.VPos.Expression = v;
            if (snapU)
            {
                node.SnapPanelU = snap;
            }
            else
            {
                node.SnapPanelV = snap;
            }
            foreach (var otherNode in node.OtherNodes)
            {
                otherNode.UPos.Expression = u;
                otherNode.VPos.Expression = v;

                if (snapU)
                {
                    otherNode.SnapPanelU = snapEnd;
                }
                else
                {
                    otherNode.SnapPanelV = snapEnd;
                }
            }
        }
        /// <summary>
        /// Like the overload above, but the node and all of its OtherNodes get the same snap value.
        /// </summary>
        internal static void SetNodeProperties(UVNode node, string u, string v, string snap, bool snapU)
        {
            node.UPos.Expression = u;
            node.VPos.Expression = v;
            if (snapU)
            {
                node.SnapPanelU = snap;
            }
            else
            {
                node.SnapPanelV = snap;
            }
            foreach (var otherNode in node.OtherNodes)
            {
                otherNode.UPos.Expression = u;
                otherNode.VPos.Expression = v;
                if (snapU)
                {
                    otherNode.SnapPanelU = snap;
                }
                else
                {
                    otherNode.SnapPanelV = snap;
                }
            }
        }
        /// <summary>
        /// Sets a snap slot only when its argument has content. A null, empty or whitespace snapU
        /// or snapV leaves the existing snap panel of that slot unchanged on the node and on each
        /// other node.
        /// </summary>
        internal static void SetNodeProperties(UVNode node, string u, string v, string snapU, string snapV)
        {
            node.UPos.Expression = u;
            node.VPos.Expression = v;
            if (!String.IsNullOrWhiteSpace(snapU))
            {
                node.SnapPanelU = snapU;
            }
            if (!String.IsNullOrWhiteSpace(snapV))
            {
                node.SnapPanelV = snapV;
            }

            foreach (var otherNode in node.OtherNodes)
            {
                otherNode.UPos.Expression = u;
                otherNode.VPos.Expression = v;
                if (!String.IsNullOrWhiteSpace(snapU))
                {
                    otherNode.SnapPanelU = snapU;
                }
                if (!String.IsNullOrWhiteSpace(snapV))
                {
                    otherNode.SnapPanelV = snapV;
                }
            }
        }

        /// <summary>
        /// Sets only the position expressions. Snap panels are left untouched.
        /// </summary>
        internal static void SetNodeProperties(UVNode node, string u, string v)
        {
            node.UPos.Expression = u;
            node.VPos.Expression = v;

            foreach (var otherNode in node.OtherNodes)
            {
                otherNode.UPos.Expression = u;
                otherNode.VPos.Expression = v;
            }
        }

        /// <summary>
        /// U is written directly as a millimetre value, and v as an expression.
        /// </summary>
        internal static void SetNodeProperties(UVNode node, double uInMM, string v)
        {
            node.UPos.ValueInMillimeter = uInMM;
            node.VPos.Expression = v;

            foreach (var otherNode in node.OtherNodes)
            {
                otherNode.UPos.ValueInMillimeter = uInMM;
                otherNode.VPos.Expression = v;
            }
        }

        /// <summary>
        /// U is written as an expression, and V directly in millimetres.
        /// </summary>
        internal static void SetNodeProperties(UVNode node, string u, double vInMM)
        {
            node.UPos.Expression = u;
            node.VPos.ValueInMillimeter = vInMM;

            foreach (var otherNode in node.OtherNodes)
            {
                otherNode.UPos.Expression = u;
                otherNode.VPos.ValueInMillimeter = vInMM;
            }
        }

        /// <summary>
        /// Both positions are written as fixed millimetre values, with no expressions.
        /// </summary>
        internal static void SetNodeProperties(UVNode node, double uInMM, double vInMM)
        {
            node.UPos.ValueInMillimeter = uInMM;
            node.VPos.ValueInMillimeter = vInMM;

            foreach (var otherNode in node.OtherNodes)
            {
                otherNode.UPos.ValueInMillimeter = uInMM;
                otherNode.VPos.ValueInMillimeter = vInMM;
            }
        }

        /// <summary>
        /// Finds what lies at pos along axis, in one of two modes. With split, panels are split and
        /// the sorted snapping nodes are returned. Without split, the intersected segments are
        /// returned sorted together with their intersection points. Only the out list for the
        /// chosen mode is filled; the other stays null.
        /// </summary>
        internal static bool GetIntersectingPanels(GeometryPartConceptModel part, List<GeneralPanel3DBase> existingSurfaces,
            HashSet<GeneralPanel3DBase> changedSurfaces, bool split, LengthParameter pos, EnumCoordinate axis,
            EnumSortCriterion sortCriterion, out List<UVNode> snappingNodesSorted,
            out List<Tuple<Point3D, UVSegment>> intersectingSegmentsSorted, bool intersectStarboardSide = false,
            BoundingBox feasibleDomain = null)
        {
            snappingNodesSorted = null;
            intersectingSegmentsSorted = null;

            if (split)
            {
                snappingNodesSorted = part.SplitPanelsAndGetNodesSorted(pos, axis, existingSurfaces, changedSurfaces, sortCriterion,
                    intersectStarboardSide, feasibleDomain);
                // Returns false only when the split produced no nodes. If every node is then
                // removed by the starboard filter, the method still returns true with an empty
                // list.
                if (!snappingNodesSorted.Any()) return false;

                // Nodes with negative Y are dropped unless starboard intersection is requested.
                // The loop runs backwards so that RemoveAt does not shift entries still to be
                // visited.
                if (!intersectStarboardSide)
                {
                    // remove all nodes on the starboard side
                    for (int i = snappingNodesSorted.Count - 1; i >= 0; i--)
                    {
                        if (snappingNodesSorted[i].CurvePoint.Y < 0) snappingNodesSorted.RemoveAt(i);
                    }
                }

            }
            else
            {
                // Without splitting, the panels are left unchanged, and changedSurfaces and
                // intersectStarboardSide are not passed on.
                intersectingSegmentsSorted = GeometryPartConceptModel.GetIntersectingPanelsSorted(pos, axis, existingSurfaces, sortCriterion, 
                    feasibleDomain);

                //If no intersections found return.
                if (!intersectingSegmentsSorted.Any()) return false;

                // Same backward filter on the Y of each intersection point. As above, the method
                // can return true with an empty list.
                if (!intersectStarboardSide)
                {
                    // remove all nodes on the starboard side
                    for (int i = intersectingSegmentsSorted.Count - 1; i >= 0; i--)
                    {
                        if (intersectingSegmentsSorted[i].Item1.Y < 0) intersectingSegmentsSorted.RemoveAt(i);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the overlapping panels, delete the overlapping and create the scantlings from the remaining process.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="panels"></param>
        public static List<GeneralPanel3DBase> PostProcessNewPanels<T>(List<T> panels) where T : GeneralPanel3DBase
        {
            // Overlap removal runs first, so scantlings are created only for the panels that
            // remain or were newly produced.
            var panelsToProcess = DeleteOverlappingSegments(panels);
            foreach (var panel in panelsToProcess)
            {
                panel.CreateScantlingsPanel();
            }

            return panelsToProcess;
        }

        /// <summary>
        /// Checks the overlapping panels, delete the overlapping and create the scantlings from the remaining process.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="panel"></param>
        public static List<GeneralPanel3DBase> PostProcessNewPanels<T>(T panel) where T : GeneralPanel3D
        {
            // Wraps the single panel in a list so it goes through the same overlap handling. The
            // result can hold several panels, or none if the panel was deleted.
            var panelsToProcess = DeleteOverlappingSegments(new List<GeneralPanel3D>{panel});
            foreach (var p in panelsToProcess)
            {
                p.CreateScantlingsPanel();
            }

            return panelsToProcess;
        }

        /// <summary>
        /// Checks for overlapping segments of the panels and returns the panels to keep.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="panels"></param>
        /// <returns></returns>
        private static List<GeneralPanel3DBase> DeleteOverlappingSegments<T>(List<T> panels) where T : GeneralPanel3DBase
        {
            // Each panel ends in one of three ways. If the overlap check produced new panels,
            // those replace it in the result. If it overlapped but produced nothing, it is deleted
            // from its part and left out. Otherwise it is kept as is.
            var returnList = new List<GeneralPanel3DBase>();
            foreach (var panel in panels)
            {
                var createdPanels = panel.DeleteOverlappingSegments(out var overlap);
                //If overlapping segment occurs in a panel, new panels are returned.
                if (createdPanels.Any())
                {
                    returnList.AddRange(createdPanels);
                }
                //If overlapping is occurring and does not return any new panel, the panel needs to be deleted.
                else if (overlap && !(panel is VerticallyCorrugatedLongitudinalBulkhead3D))
                {
                    panel.GetAncestor<GeometryPartConceptModel>().Delete(panel, false, false);
                }
                
                else
                {
                    returnList.Add(panel); 
                }
            }

            return returnList;
        }

        public static void SplitAtIntersectingPanelsAndBuildGeometry(GeneralPanel3DBase panel, IGraphicsMeshGenerator meshGenerator)
        {
            // A set collects the changed panels, so a panel that several segments split is rebuilt
            // only once.
            var changedPanels = new HashSet<GeneralPanel3DBase>();
            // Only the segments of the first general panel are used. ToList iterates a snapshot,
            // so changes to UVSegments during splitting do not affect the loop.
            foreach (var seg in panel.GeneralPanels[0].UVSegments.ToList())
            {
                changedPanels.UnionWith(seg.ParentPanel.SplitNewSegmentAtIntersectingPanels(seg));
            }

            // Geometry is rebuilt only for the panels that splitting reported as changed, not for
            // the whole part.
            panel.ParentPart.BuildAllGeometry(changedPanels.Cast<SurfaceConceptBase>().ToList(), meshGenerator);
        }

        /// <summary>
        /// Same splitting as SplitAtIntersectingPanelsAndBuildGeometry, but without rebuilding. The
        /// changed panels are handed back so the caller can build geometry later.
        /// </summary>
        public static void SplitAtIntersectingPanels(GeneralPanel3DBase panel, out HashSet<GeneralPanel3DBase> changedPanels)
        {
            changedPanels = new HashSet<GeneralPanel3DBase>();
            foreach (var seg in panel.GeneralPanels[0].UVSegments.ToList())
            {
                changedPanels.UnionWith(seg.ParentPanel.SplitNewSegmentAtIntersectingPanels(seg));
            }
        }

        #region BuildGeneralPanelCurveGeometry
        /// <summary>
        /// Builds each general panel's curve. For plates, it tries to express curved bottom
        /// segments as a circular arc. It then moves snapped nodes onto the snap panel's curve, and
        /// rebuilds the curve segments if any node moved. The GeneralPanels[0] and [1] node lists
        /// are read in parallel by index.
        /// </summary>
        public static void BuildGeneralPanelCurveGeometry(GeneralPanel3DBase generalPanel3D)
        {
            foreach (var generalPanel in generalPanel3D.GeneralPanels)
            {
                generalPanel.BuildGeometry(true);
            }

            // Only plates get the arc check. It uses the first general panel's segments marked as
            // ShellBottomCurved, and sets the radius expression and both centres only if they can
            // be modelled as one circular arc.
            if (generalPanel3D.FunctionType == EnumSurfaceFunctionType.Plate)
            {
                var firstGeneralPanel = generalPanel3D.GeneralPanels.FirstOrDefault();
                if (firstGeneralPanel != null)
                {
                    var curveSegments = firstGeneralPanel.UVSegments
                        .Where(s => s.FunctionType.Value == EnumSurfaceFunctionType.ShellBottomCurved).ToList();
                    if (UVSegment.CanBeModelledAsCircleArc(firstGeneralPanel, curveSegments, out var radius,
                        out var originalCentre, out var alternativeCentre))
                    {
                        firstGeneralPanel.SetRadius(originalCentre, alternativeCentre, radius.Expression);
                    }
                }
            }

            var posAdjusted = false;
            var uNodes = generalPanel3D.GeneralPanels[0].UVNodes;
            var vNodes = generalPanel3D.GeneralPanels[1].UVNodes;
            // Indexes vNodes with the same i as uNodes, so the second general panel must have at
            // least as many nodes as the first.
            for (int i = 0; i < uNodes.Count; i++)
            {
                var uNode = uNodes[i];
                var vNode = vNodes[i];

                // Only nodes that have a snap panel and connection-node surface info are adjusted.
                // All other nodes keep the positions from BuildGeometry.
                if (uNode.SnapPanelDefined() &&
                    uNode.CurvePoint.ConnectionNodeSurfaceInfo != null)
                {
                    //Get nodes from neighbouring adjacent Points
                    var uVAdjacentNode = i == 0 ? uNodes[1].CurvePoint : uNodes[i - 1].CurvePoint;

                    // For the first node, the neighbour at index 1 is used, and otherwise the
                    // previous one, so at least two nodes must exist.
                    var uVAdjacentNode2 = i == 0 ? vNodes[1].CurvePoint : vNodes[i - 1].CurvePoint;

                    //Create a new plane for for intersection, this splitted connection node is in the plane.
                    var plane =
                        ConnectionNodeSurfaceBuilder.TryBuildIntersectionPlane(uNode.CurvePoint, vNode.CurvePoint, uVAdjacentNode, uVAdjacentNode2);

                    var panel = uNode.GetSnapPanel() as GeneralPanel3DBase;

                    //create XYZ point in connecting node
                    if (plane != null && panel?.GeneralPanels.FirstOrDefault() is { } generalPanel)
                    {
                        // If a nearest axis is known, the snap panel's curve is intersected with
                        // the plane at that axis and value. If the axis is CoordinatePlain, the
                        // intersection is taken near the node's current 3D point instead.
                        var internalSnappingNodePos = uNode.CurvePoint.ConnectionNodeSurfaceInfo.NearestAxis != EnumIntersectPlane.CoordinatePlain ?
                            generalPanel.Curve.Intersect(plane, uNode.CurvePoint.ConnectionNodeSurfaceInfo.NearestAxis, uNode.CurvePoint.ConnectionNodeSurfaceInfo.NearestValue) : 
                            generalPanel.Curve.Intersect(plane, uNode.CurvePoint.Point3D);
                        
                        if (internalSnappingNodePos != null)
                        {
                            // The U and V positions are set as metre values, so any expression
                            // previously on these nodes is replaced by the computed coordinates.
                            uNode.CurvePoint.Y = internalSnappingNodePos.Y;
                            uNode.CurvePoint.Z = internalSnappingNodePos.Z;
                            uNode.UPos.ValueInMeter = internalSnappingNodePos.Y;
                            uNode.VPos.ValueInMeter = internalSnappingNodePos.Z;

                            //set other V-node to same position.
                            vNode.CurvePoint.Y = internalSnappingNodePos.Y;
                            vNode.CurvePoint.Z = internalSnappingNodePos.Z;
                            vNode.UPos.ValueInMeter = internalSnappingNodePos.Y;
                            vNode.VPos.ValueInMeter = internalSnappingNodePos.Z;
                            posAdjusted = true;
                        }
                    }
                }
            }

            // The curve segments were built from the old node positions, so they are recreated for
            // every general panel once any node has moved.
            if (posAdjusted)
            {
                foreach (var generalPanel in generalPanel3D.GeneralPanels)
                {
                    generalPanel.Curve.CreateCurveSegments();
                }
            }
            
        }
        #endregion


        /// <summary>
        /// Appends a signed metre offset to an expression, using the invariant culture so the
        /// decimal separator is always a dot. For example, ("D", 1.5) gives "D + 1.5m", ("D",
        /// -0.25) gives "D - 0.25m", and ("D", 0) gives "D" unchanged.
        /// </summary>
        public static string GetExpression(string baseExpression, double offsetInMeter)
        {
            if (offsetInMeter > 0)
            {
                // The format keeps at most five decimals and no trailing zeros, so 1.123456 is
                // written as 1.12346 and 2.0 as 2.
                return baseExpression + " + " + offsetInMeter.ToString("0.#####", CultureInfo.InvariantCulture) + "m";
            }

            if (offsetInMeter < 0)
            {
                return baseExpression + " - " + Math.Abs(offsetInMeter).ToString("0.#####", CultureInfo.InvariantCulture) + "m";
            }

            return baseExpression;
        }

        /// <summary>
        /// Builds a Y expression measured inwards from the ship side. The sign of the offset is
        /// ignored. With no ship data and an offset of 2, starboard gives "-B/2 + 2m" and port
        /// gives "B/2 - 2m", so both move towards the centre line.
        /// </summary>
        public static string GetOffsetFromBreadthExpression(double offsetInMeterTowardsCentreLine, bool onStarboard)
        {
            // After Abs, an offset of zero is the only case that returns the bare half-breadth
            // expression, on either side.
            offsetInMeterTowardsCentreLine = Math.Abs(offsetInMeterTowardsCentreLine);
            // if inner is in StarBoard
            if (onStarboard && offsetInMeterTowardsCentreLine > 0)
            {
                return ShipHalfBreadthSB + " + " + offsetInMeterTowardsCentreLine.ToString("0.#####", CultureInfo.InvariantCulture) + "m";
            }

            if (onStarboard)
            {
                return ShipHalfBreadthSB;
            }

            // inner is in PortSide
            if (offsetInMeterTowardsCentreLine > 0)
            {
                return ShipHalfBreadth + " - " + offsetInMeterTowardsCentreLine.ToString("0.#####", CultureInfo.InvariantCulture) + "m";
            }

            return ShipHalfBreadth;
        }
    }

}
