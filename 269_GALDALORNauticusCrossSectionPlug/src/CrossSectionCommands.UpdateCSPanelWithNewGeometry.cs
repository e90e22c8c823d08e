using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using static GALDALOR.Commons.StructuralModel.Model.Panel;

namespace GALDALOR.Nauticus.CrossSection.Plugin
{
    public partial class CrossSectionCommands : Observable
    {
        /// <summary>
        /// Update the CS panels with new geometry from the GeneralPanel used to create the curve
        /// </summary>
        private static void UpdateCSPanelWithNewGeometry(GeneralPanel3DBase osPanel, Curve curve)
        {
            #region Update stiffeners
            var csPanel = (osPanel?.ParentPart) as CrossSectionPart;
            if (csPanel == null)
                return;

            // Stiffener outside the CS curve at the min or the max side
            List<Tuple<Position, GeneralPanel>> posAttachToGPMinSide = new List<Tuple<Position, GeneralPanel>>();
            List<Tuple<Position, GeneralPanel>> posAttachToGPMaxSide = new List<Tuple<Position, GeneralPanel>>();
            // Stiffeners between panels
            var referenceNodeMap = new Dictionary<UVNode, List<Position>>();

            // First pass: transverse stiffener positions that reference a node on this panel are
            // sorted by where that node sits, before the nodes are deleted further down.
            foreach (Stiffener stiffener in osPanel.GetScantlingsPanel().StiffenerGroups.SelectMany(x => x.TransverseStiffeners))
            {
                if (stiffener.Path is PathPositions pathPosition)
                {
                    foreach (Position position in pathPosition.Positions)
                    {
                        var positionRef = position.StructureReference.ReferenceNode;
                        if (positionRef.HasValue)
                        {
                            UVNode node = position.StructureReference.ReferenceNode.Value;
                            // A connected node on another panel survives the rebuild, so the
                            // position can be moved onto that panel instead of this one.
                            var op = node.GetAllConnectedNodes().FirstOrDefault(n => n.ParentPanel3D != osPanel);
                            if (op == null)
                            {
                                //double check by just go through slave nodes
                                op = node.GetSlavesOrClosestNodes().FirstOrDefault(n => n.ParentPanel3D != osPanel);
                            }
                            if (op != null)
                            {
                                // This position is either connecting with stiffeners from other panels
                                // or in the middle of the OS panel that will not be recreated
                                position.StructureReference.ReferenceType = StructureReferenceType.Surface;
                                position.StructureReference.ReferenceSurface = op.ParentPanel3D;
                                position.StructureReference.ReferenceNode = null;
                            }
                            else
                            {
                                // A node at either end of its GeneralPanel is remembered with its
                                // panel so the position can be re-linked to the matching end node
                                // after recreation.
                                if (node == node.ParentPanel.UVNodes.First())
                                {
                                    // This position is at the link knuckle that will be recreated
                                    posAttachToGPMinSide.Add(new Tuple<Position, GeneralPanel>(position, node.ParentPanel));
                                    position.StructureReference.ReferenceNode = null;
                                }
                                else if (node == node.ParentPanel.UVNodes.Last())
                                {
                                    posAttachToGPMaxSide.Add(new Tuple<Position, GeneralPanel>(position, node.ParentPanel));
                                    position.StructureReference.ReferenceNode = null;
                                }
                                else
                                {
                                    // Interior nodes are grouped by node so that every position
                                    // sharing one old node is mapped, or removed, together further
                                    // down.
                                    if (!referenceNodeMap.TryGetValue(node, out var l))
                                    {
                                        referenceNodeMap.Add(node, new List<Position>() { position });
                                    }
                                    else
                                    {
                                        l.Add(position);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Since we cannot recreate the panels with the new CS curve without breaking the attaching curve
            // We will update the transverse stiffeners in one go after t he panel geometries are all updated
            // Logic should be the same as in draggingStiffener position for normal position
            // If position is with stiffener...(second if branch in that draggingStiffener position)
            foreach (Stiffener stiffener in osPanel.GetScantlingsPanel().StiffenerGroups.SelectMany(x => x.LongitudinalStiffeners))
            {
                // Second pass: longitudinal stiffeners get the same classification, but an
                // interior node becomes a coordinate-based reference instead of being mapped to a
                // new node.
                if (stiffener.Path is PathPositions pathPosition)
                {
                    foreach (Position position in pathPosition.Positions)
                    {
                        var positionRef = position.StructureReference.ReferenceNode;
                        if (positionRef.HasValue)
                        {
                            var node = position.StructureReference.ReferenceNode.Value;
                            var op = node.GetAllConnectedNodes().FirstOrDefault(n => n.ParentPanel3D != osPanel);
                            if (op == null)
                            {
                                //double check by just go through slave nodes
                                op = node.GetSlavesOrClosestNodes().FirstOrDefault(n => n.ParentPanel3D != osPanel);
                            }

                            if (op != null)
                            {
                                // Unlike the transverse pass, the position keeps a node reference,
                                // pointing it at the surviving node on the other panel.
                                position.StructureReference.ReferenceNode = op;
                            }
                            else
                            {
                                if (node == node.ParentPanel.UVNodes.First())
                                {
                                    posAttachToGPMinSide.Add(new Tuple<Position, GeneralPanel>(position, node.ParentPanel));
                                    position.StructureReference.ReferenceNode = null;
                                }
                                else if (node == node.ParentPanel.UVNodes.Last())
                                {
                                    posAttachToGPMaxSide.Add(new Tuple<Position, GeneralPanel>(position, node.ParentPanel));
                                    position.StructureReference.ReferenceNode = null;
                                }
                                else
                                {
                                    // If it is a start or end position, then we need to keep it as a node to avoid breaking any cutout connectivity 
                                    // otherwise it crash
                                    if (position.ParentPath?.StartPosition == position)
                                    {
                                        // Start and end positions keep a start/end reference type
                                        // so cutout connectivity stays intact.
                                        position.StructureReference.ReferenceType = StructureReferenceType.StartPosition;
                                    }
                                    else if (position.ParentPath?.EndPosition == position)
                                    {
                                        position.StructureReference.ReferenceType = StructureReferenceType.EndPosition;
                                    }
                                    else
                                    {
                                        // We need to update the path position1 and posiion2 to have the correct end position on the line
                                        position.StructureReference.ReferenceType = StructureReferenceType.RelativeSurface;
                                    }

                                    //We should be able to move position to the new position, however the current path does not and need to be updated also, not sure if all scenarios work with this
                                    GetPointAndNormalAtPosition(position, out var referencePoint, out var refNormal);

                                    // The angle to the global Y axis selects the coordinate: a
                                    // normal within 45 degrees of ±Y (angle below 45 or above 135)
                                    // marks a surface facing along Y, so Z is used to place the
                                    // position; otherwise Y is used. For example, a normal of (0,
                                    // 1, 0) gives 0 degrees and uses Z.
                                    double angle = Vector3D.AngleBetween(refNormal, new Vector3D(0.0, 1.0, 0.0));

                                    // A zero normal returned by GetPointAndNormalAtPosition falls
                                    // into one of these branches as well.
                                    if (angle < 45.0 || angle > 135.0)
                                    {
                                        //Using Z coordinate to ref
                                        position.DistanceReference.Value = EnumDistRef.Z;
                                        position.DistanceValue.ValueInMeter = referencePoint.Z;
                                    }
                                    else
                                    {
                                        //Using Y coodinate to ref
                                        position.DistanceReference.Value = EnumDistRef.Y;
                                        position.DistanceValue.ValueInMeter = referencePoint.Y;
                                    }
                                    // The node reference is cleared last, after the point and
                                    // normal were read from the position.
                                    position.StructureReference.ReferenceNode = null;
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            // Update slave/master node of the panel's child nodes as we cannot translate the master/slave to other panel's nodes
            foreach (UVNode uvNode in osPanel.GeneralPanels.SelectMany(x => x.UVNodes))
            {
                // Master links that point back at this panel's nodes are cleared on both sides,
                // and the slave node is snapped to this panel so it can follow the rebuilt
                // geometry.
                foreach (UVNode n in uvNode.GetSlavesOrClosestNodes())
                {
                    var master = n.MasterNode;
                    if (master.Value == uvNode)
                    {
                        n.ClearMaster();
                    }
                    uvNode.ClearMaster();

                    TrySetSnapPanel(n, osPanel);
                }
            }

            // All master/slave links to this panel's nodes are cleared above, because the nodes
            // are deleted here and the new nodes cannot inherit those links.
            osPanel.DeleteAllNodes(false);
            //Recreate panels
            GALDALOR.Nauticus.CrossSection.Plugin.Commands.CreateGeneralPanel.CreateNodes(csPanel, csPanel.GetBoundingBox() as GALDALOR.Commons.SurfaceGeometry.BoundingBox,
                s => osPanel.FunctionType,
                s => osPanel.FunctionTypeLevel2,
                s => osPanel.IsWaterTight.Value,
                curve, null, false, null, osPanel as GeneralPanel3D);

            //Set the position references along the GeneralPanel's edge
            foreach (var updatePositions in posAttachToGPMinSide)
            {
                // The recreated panel's first node takes over positions that pointed at the old
                // first node, so stiffeners ending at the min-side knuckle stay attached.
                updatePositions.Item1.StructureReference.ReferenceNode = updatePositions.Item2.UVNodes[0];
            }
            foreach (var updatePositions in posAttachToGPMaxSide)
            {
                // Likewise the recreated panel's last node takes over the max-side positions.
                updatePositions.Item1.StructureReference.ReferenceNode = updatePositions.Item2.UVNodes.Last();
            }

            // To map new nodes, we need to make sure the old CS nodes is still available
            if (referenceNodeMap.Count > 0)
            {
                // Only the first GeneralPanel is used for the distance check and the split, so an
                // interior node lying on another GeneralPanel ends up unmapped and its stiffeners
                // are removed.
                var generalPanel = osPanel.GeneralPanels[0]; //just distance check single panel
                foreach (GeneralPanel panel in osPanel.GeneralPanels)
                {
                    panel.SetProperties();
                    generalPanel.Curve = generalPanel.CreateTempCurve();
                }

                foreach (var kvp in referenceNodeMap)
                {
                    foreach (GeneralPanel panel in osPanel.GeneralPanels)
                    {
                        // The temporary curves are rebuilt before each node because a previous
                        // split in this loop changes the segments.
                        panel.SetProperties();
                        panel.Curve = panel.CreateTempCurve();
                    }

                    // The snapping is only done in U and V, not W.
                    // Therefore we need to map in XZ-plane and XY-plane. Find intersection curves of both planes.
                    // Find closest distance to intersect curves.
                    // If intersection are not created (because of snap panel changes), skip to remove node.
                    var originalNode = kvp.Key;
                    // Snapping works only in U and V, so the old node is searched for on the new
                    // curve in the plane of constant Y and in the plane of constant Z; each hit
                    // records which coordinate it came from.
                    var newIntersectionCurvesOnXZPlane = generalPanel.Curve.Intersect(
                          EnumIntersectPlane.XZ, originalNode.CurvePoint.Y);
                    var newIntersectionCurvesOnXYPlane = generalPanel.Curve.Intersect(
                          EnumIntersectPlane.XY, originalNode.CurvePoint.Z);

                    var intersectionPoints = newIntersectionCurvesOnXZPlane
                                             .Select(p => new Tuple<CurvePoint, EnumCoordinate>(p, EnumCoordinate.Y)).ToList();
                    intersectionPoints.AddRange(newIntersectionCurvesOnXYPlane
                        .Select(p => new Tuple<CurvePoint, EnumCoordinate>(p, EnumCoordinate.Z)));
                    // The closest of all hits, by squared distance to the old node, is taken; no
                    // hits means the node no longer lies on the section.
                    var minDistPoint = intersectionPoints.GetObjectWithMinValue(cp => cp.Item1.DistanceToSquared(originalNode.CurvePoint));
                    if (intersectionPoints.Count <= 0 || minDistPoint == null) // Node doesn't lie on the CS
                    {
                        // Unmapped nodes lead to removal of the stiffener groups that use them.
                        OnStiffenerReferenceNodeMapped(originalNode, null, kvp.Value, false);
                        continue; // We are removing/mapping all of the positions that refer to this node, so we're done now.
                    }

                    if (generalPanel.IsPointOnGeneralPanelCurve(minDistPoint.Item1, out var uvSegment))
                    {
                        UVNode newNode = null;

                        // Geometry rebuilding is suspended while the segment is split so the new
                        // node is created without a rebuild in between.
                        using (new SuspendBuildGeometryScope(osPanel))
                        {
                            bool bSuccess;
                            if (minDistPoint.Item2 == EnumCoordinate.Y)
                            {
                                // A Y-plane hit splits the segment at U taken from its Y; a
                                // Z-plane hit splits it at V taken from its Z.
                                bSuccess = uvSegment.SplitAtU(new LengthParameter(minDistPoint.Item1.Y), out newNode);
                            }
                            else
                            {
                                bSuccess = uvSegment.SplitAtV(new LengthParameter(minDistPoint.Item1.Z), out newNode);
                            }

                            if (!bSuccess)
                            {
                                OnStiffenerReferenceNodeMapped(originalNode, null, kvp.Value, false);
                                continue; // We are removing/mapping all of the positions that refer to this node, so we're done now.
                            }
                        }

                        OnStiffenerReferenceNodeMapped(kvp.Key, newNode, kvp.Value, true);
                    }
                }
            }
        }

        /// <summary>
        /// Called if UpdateOsFromHullForm is influencing stiffeners of transverse stiffners from the Outer shell (shortly: OS)                  
        /// </summary> 
        /// <param name="originalNode">Node of OS that has changed it position during the update</param>
        /// <param name="newNode">If known, that node calculated that matches to the position of node from the OS after updation, null if unspecified</param>
        /// <param name="positions">Positions where originalNode is used</param>
        /// <param name="mappingSuccessful">If newNode is known</param>
        private static void OnStiffenerReferenceNodeMapped(UVNode originalNode, UVNode newNode,
            IEnumerable<Position> positions, bool mappingSuccessful)
        {
            // Each stiffener group is logged and collected once, even when several positions share
            // it.
            HashSet<StiffenerGroup> stiffenerGroups = new HashSet<StiffenerGroup>();
            foreach (var pos in positions)
            {
                if (pos == null)
                {
                    continue;
                }

                if (mappingSuccessful)
                {
                    // On success every position is repointed to the new node; on failure the
                    // reference stays as it was because the whole group is removed below.
                    pos.StructureReference.ReferenceNode = newNode;
                }

                var stiffenerGroup = pos?.ParentStiffener?.ParentGroup;
                if (stiffenerGroup != null && stiffenerGroups.Add(stiffenerGroup))
                {
                    if (mappingSuccessful)
                    {
                        // Any position that is not the path's start position is reported as the
                        // end position.
                        var textPosName = pos.ParentPath.StartPosition == pos ? "Start position" : "End position";
                        LogService.Info(_updateOsFromHullFormLogCategory,
                            $"{textPosName} on transverse stiffener previously referencing node at {originalNode.ToPointCoordinateString(EnumCoordinate.X)}, mapped to node at {newNode.ToPointCoordinateString()}", null);
                    }
                    else
                    {
                        var textPosName = pos.ParentPath.StartPosition == pos ? "Start position" : "End position";
                        LogService.Warning(_updateOsFromHullFormLogCategory,
                            $"{textPosName} on transverse stiffener previously referencing node at {originalNode.ToPointCoordinateString(EnumCoordinate.X)}, unsuccessfully mapped. Stiffener will be removed");
                    }
                }
            }

            // When mapping fails, every stiffener in the affected groups is removed.
            if (!mappingSuccessful && stiffenerGroups.Any())
            {
                // We didn't manage to map and update the positions - removing the whole stiffener instead of getting an Exception
                RemoveStiffeners(stiffenerGroups.SelectMany(g => g.Stiffeners).ToList());
                
            }
        }

        /// <summary>
        /// This function set a GeneralPanel or other panel as the snap panel for the nodes, if they don't snap to another panel
        /// </summary>
        /// <param name="node">The node</param>
        /// <param name="snapPanel">The snapPanel to try and set</param>
        private static void TrySetSnapPanel(UVNode node, GeneralPanel3DBase snapPanel)
        {
            // Check that the node's parent panel is a GeneralPanel
            if (node.ParentPanel3D is GeneralLimitPanel3D limitPanel)
            {
                // A limit panel already bounded by the snap panel keeps its own limit relation and
                // is left untouched.
                if (limitPanel.OppositeLimits.Any(l => l.Surface.HasValue && l.Surface.Value == snapPanel))
                {
                    return; // This panel is already next to the CS Panel, no need to check any further
                }
            }

            // Check if the OS is already set
            if (node.GetSnapPanel() == snapPanel)
            {
                return;
            }

            // U and V are both set, since snapping happens only in those two directions.
            node.SnapPanelU = snapPanel.ScriptableName;
            node.SnapPanelV = snapPanel.ScriptableName;
        }

        /// <summary>
        /// Get the point and normal curve point
        /// </summary>
        private static void GetPointAndNormalAtPosition(Position position, out Point3D point, out Vector3D normal)
        {
            // Without a point, the origin and a zero normal are returned; callers then fall into
            // the Y/Z choice from a zero vector.
            if (!position.Point.HasValue)
            {
                point = new Point3D();
                normal = Vector3D.Zero;
                return;
            }

            point = position.Point.Value;
            var pp = position.ParentPath;
            if (pp?.Wire?.CoEdges != null && pp.Wire.CoEdges.Count > 0)
            {
                // The first edge curve giving a non-zero normal wins; if none does, the zero
                // normal at the end is returned.
                foreach (var curveReference in pp.Wire.CoEdges.Select(ce => ce.SurfaceEdge.CurveReference))
                {
                    normal = curveReference.GetApproximateSurfaceNormal(position.Point.Value);
                    if (normal.LengthSquared > 0)
                    {
                        return;
                    }
                }
            }
            else
            {
                var panel = position.GetAncestor<Panel>();
                if (panel != null)
                {
                    if (position.Point != null)
                    {
                        // Without wire edges, the normal comes from the first surface of the
                        // parent panel's geometry.
                        normal = panel.StiffenerTopology.GeometryPart.Surfaces.First().GetSurfaceNormal(position.Point.Value);
                        return;
                    }
                }
            }

            normal = Vector3D.Zero;
        }

        /// <summary>
        /// Method to update existing CS from GM
        /// </summary>
        public static void UpdateCrossSectionCalculationPartFromGlobalModel(CrossSectionCalculationPart part, out bool partWasRecreated)
        {
            partWasRecreated = false;
            var currentGeoModel =
                (PluginWorkspace.CurrentInstance().Current3DModel as StructuralPart);

            // Nothing changes and partWasRecreated stays false without a part or a structural 3D
            // model.
            if (part == null || currentGeoModel == null)
            {
                return;
            }

            using (new InitializationScope())
            {
                TryUpdateCrossSection tryUpdateCrossSectionCommand = new TryUpdateCrossSection();
                CreateCrossSectionFrom3DModelCommand.CreateIntersectingPanels(part, currentGeoModel,
                    part.Position, out var csPanelByOsPanelMap,
                    out var specificCopyMappingsDictionary, false, IntersectMode.UseCsEx, tryUpdateCrossSectionCommand);

                // Stiffeners are copied and nodes locked only when the section was actually
                // recreated, and the timestamp is updated only then.
                if (tryUpdateCrossSectionCommand.PartWasRecreated)
                {
                    //Copy stiffeners
                    CreatePanelsAsStiffenersFrom3DModelCommands.CopyPanelsToBeUsedAsStiffenersOnCS(part, currentGeoModel, part.Position, csPanelByOsPanelMap);
                    // Nodes are set non-editable after the copy, so the copy step can still attach
                    // to them.
                    SetNodesNonEditable(part);

                    part.LastModified = DateTime.Now;
                    partWasRecreated = tryUpdateCrossSectionCommand.PartWasRecreated;
                }
            }
        }
    }
}
