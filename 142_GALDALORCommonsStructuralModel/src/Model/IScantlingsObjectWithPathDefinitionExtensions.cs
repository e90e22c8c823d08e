/*
 * Extension methods for objects that own a path definition. TryConvertToUVPath builds a
 * GeneralUVPath from an existing non-UV path through the owner. It reads the current curve and can
 * insist that the curve be straight. It then reduces the points, projects each into the new path's
 * panel-local U/V plane and creates one UV node per point, with optional snap targets at the two
 * ends and geometry built only with the last node. AddPanelReferences gathers, without duplicates,
 * the other panels a UV path's nodes depend on through U and V snap objects and master nodes.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public static class IScantlingsObjectWithPathDefinitionExtensions
    {
        /// <summary>
        /// Tries to convert current path to a GeneralUVPath. Geometry will be re-build if buildGeometry = true.
        /// </summary>
        /// <param name="updatePanelTopology">Only applicable when buildGeometry is true, if true, the panel topology will be updated.</param>
        /// <param name="requireStraightCurve">Do not convert if curve is not straight.</param>
        /// <returns>True if successfully converted, false otherwise</returns>
        public static bool TryConvertToUVPath(
            this IScantlingsObjectWithPathDefinition pathParent,
            bool buildGeometry = true,
            bool updatePanelTopology = false,
            bool requireStraightCurve = false,
            IObjectSnappableTo snapAtStart = null,
            IObjectSnappableTo snapAtEnd = null)
        {
            // Returns false for a null owner, an owner without a path, or a path that is already a
            // GeneralUVPath.
            var curvePath = pathParent?.Path;
            if (curvePath == null || (pathParent.Path is GeneralUVPath))
            {
                return false;
            }

            var curve = curvePath.GetCurve();
            // A curve that is not straight is accepted only when the straight-region points found
            // are exactly all points except the first and last. Those points are deleted, so a
            // four-point curve with two such interior points becomes a two-point line; any other
            // result returns false.
            if (requireStraightCurve && !(curve.IsStraight(false)))
            {
                if (!curve.DetectStraightRegions(out var straightCurvePoints))
                    return false;
                if (straightCurvePoints.Count == curve.CurvePoints.Count-2 && !straightCurvePoints.Contains(curve.CurvePoints.First())
                    && !straightCurvePoints.Contains(curve.CurvePoints.Last()))
                {
                    //Delete the reduntant CurvePoints
                    straightCurvePoints.ForEach(cp => curve.DeleteCurvePoint(cp));
                    curve.CreateCurveSegments();
                }
                else
                {
                    return false;
                }
            }

            using (new InitializationScope(false, false))
            {
                var uvpath = pathParent.CreatePath<GeneralUVPath>();

                //First copy properties from the 3D path, e.g. knuckle nodes should be preserved
                uvpath.CopyPropertiesFrom(curvePath);

                //Then overwrite 3D coordinates with calculated UV values
                curve.ReduceCurvePoints(Tolerance.CurvePointReductionTolerance);
                var curveCurvePoints = curve.CurvePoints;
                // With exactly two points every node draws a straight segment to the next;
                // otherwise node 0 never does.
                bool simpleCurve = curveCurvePoints.Count == 2;
                var projection = uvpath.GeneralPanel.GetProjection();
                for (var index = 0; index < curveCurvePoints.Count; index++)
                {
                    var curvePoint = curveCurvePoints[index];
                    // For later nodes the helper decides from the previous and current curve
                    // point.
                    var lineToNext = simpleCurve || (index > 0 && CreateGeneralPanelFromCurveHelper.ShouldCreateStraightUVSegment(curveCurvePoints[index - 1], curveCurvePoints[index]));
                    // The first and last nodes can never be knuckles.
                    var isKnuckle = index != curveCurvePoints.Count - 1 && index > 0 &&
                                    CreateGeneralPanelFromCurveHelper.ShouldNodeBeKnuckle(curvePoint);

                    // Points go into the new path's panel-local frame, where X and Y become U and
                    // V and Z is dropped.
                    var localPoint = projection.WorldToLocal.Transform(curvePoint.Point3D);
                    var nodeU = localPoint.X;
                    var nodeV = localPoint.Y;
                    // A start snap uses the same object for both U and V, and never builds
                    // geometry.
                    if (index == 0 && snapAtStart != null)
                    {
                        uvpath.CreateNode(new UVNodeSnapData(nodeU, nodeV, snapAtStart, snapAtStart)
                        {
                            IsKnuckle = isKnuckle
                        }, false, false, lineToNext);
                    }
                    else if (index == curveCurvePoints.Count - 1 && snapAtEnd != null)
                    {
                        // An end snap builds geometry and topology as requested by the flags.
                        uvpath.CreateNode(new UVNodeSnapData(nodeU, nodeV, snapAtEnd, snapAtEnd)
                        {
                            IsKnuckle = isKnuckle
                        }, buildGeometry, updatePanelTopology, lineToNext);
                    }
                    else
                    {
                        // Only the last node passes the build flags on, so for three points
                        // without snaps nodes 0 and 1 pass false and node 2 passes buildGeometry
                        // and updatePanelTopology.
                        uvpath.CreateNode(new UVNodeCoordinateInputData(nodeU, nodeV)
                        {
                            IsKnuckle = isKnuckle
                        }, index == curveCurvePoints.Count - 1 && buildGeometry, index == curveCurvePoints.Count - 1 && updatePanelTopology, lineToNext);
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Add all panels referenced by the nodes in a UVPath.
        /// </summary>
        public static void AddPanelReferences(this IScantlingsObjectWithPathDefinition obj, List<ISortableObject> sources)
        {
            // Owners whose path is not a GeneralUVPath add nothing.
            GeneralUVPath pathU = obj.Path as GeneralUVPath;
            if (pathU == null)
                return;

            // The owner's own panel is never added, so the list holds only other panels.
            Panel currentPanel = obj.GetAncestor<Panel>();

            foreach (UVNode node in pathU.GeneralPanel.UVNodes)
            {
                // Snap objects that do not own a path are ignored, and the V snap is handled the
                // same way below.
                var affectingPanelU = node.GetSnapObjectU() as IScantlingsObjectWithPathDefinition;
                if (affectingPanelU != null)
                {
                    var ancestorPanelU = affectingPanelU.GetAncestor<Panel>();
                    if (ancestorPanelU != null && ancestorPanelU != currentPanel && !sources.Contains(ancestorPanelU))
                        sources.Add(ancestorPanelU);
                }
                var affectingPanelV = node.GetSnapObjectV() as IScantlingsObjectWithPathDefinition;
                if (affectingPanelV != null)
                {
                    var ancestorPanelV = affectingPanelV.GetAncestor<Panel>();
                    if (ancestorPanelV != null && ancestorPanelV != currentPanel && !sources.Contains(ancestorPanelV))
                        sources.Add(ancestorPanelV);
                }

                //Add the source of any master panel if applicable
                if (node.MasterNode.HasValue)
                {
                    // The panel of a master node is added as well, with the same exclusions.
                    var ancestorPanelM = node.MasterNode.Value.GetAncestor<Panel>();
                    if (ancestorPanelM != null && ancestorPanelM != currentPanel && !sources.Contains(ancestorPanelM))
                        sources.Add(ancestorPanelM);
                }
            }
        }
    }
}
