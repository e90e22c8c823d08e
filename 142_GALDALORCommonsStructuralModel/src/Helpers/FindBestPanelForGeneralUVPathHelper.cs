/*
 * Moves a general UV path onto the panel that fits it best once one more node is taken into
 * account. DefineGeneralUVPathAtBestFitPanel builds a temporary node from the input data and picks
 * a panel. It first matches the snap-panel surface concepts named by all nodes against each
 * feasible panel's limits. If that gives no single panel, it falls back to a bounding-box and
 * midpoint test on a temporary preview panel. MoveGeneralUVPath then checks whether a plate seam,
 * stiffener or cutout owns the path, detaches that owner from its old panel, renames it and
 * attaches it to the new panel, inside an InitializationScope unless the caller asks for none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Helps finding the best-fit Panel for a GeneralUVPath.
    /// </summary>
    public static class FindBestPanelForGeneralUVPathHelper
    {
        /// <summary>
        /// Defines a new panel for this GeneralUVPath
        /// </summary>
        public static void DefineGeneralUVPathAtBestFitPanel(GeneralUVPath path, UVNodeInputData inputData)
        {
            // Continues only when the path's general panel holds exactly one node; a null path
            // also returns here, because the null-propagated count is null and so differs from 1.
            if (path?.GeneralPanel.UVNodes.Count != 1) return;

            // The temporary node is never added to the path; it only takes part in choosing the
            // panel.
            var nodeToAdd = CreateTempNode(inputData);

            // May be null when neither fitting method finds a panel, and MoveGeneralUVPath then
            // does nothing.
            Panel bestPanel = GetBestFitPanel(path, nodeToAdd);

            MoveGeneralUVPath(path, bestPanel);
        }

        /// <summary>
        /// Moves a GeneralUVPath to a new Panel
        /// </summary>
        /// <param name="path">The GeneralUVPath to move</param>
        /// <param name="newPanel">The Panel to move to</param>
        /// <param name="useInitializationScope">If true, an Initialization Scope will be wrapped around the operation</param>
        public static void MoveGeneralUVPath(PathDefinition path, Panel newPanel, bool useInitializationScope = true)
        {
            // Does nothing when there is no target panel or the path already lies on it.
            if (newPanel == null || newPanel == path.Panel) return;

            // The owner is looked up as seam, then stiffener, then cutout, and only the first
            // match is moved; a path with none of these ancestors stays where it is.
            if (IsSeam(path, out var seam))
            {
                MoveSeam(seam, newPanel, useInitializationScope);
                return;
            }

            if (IsStiffenerTraceLine(path, out var stiffener))
            {
                MoveStiffener(stiffener, newPanel, useInitializationScope);
                return;
            }

            if (IsCutoutCurve(path, out var cutout))
            {
                MoveCutout(cutout, newPanel, useInitializationScope);
            }
        }

        /// <summary>
        /// Each Is* helper looks up an ancestor of one type through GetAncestor and reports whether
        /// one exists, returning it through the out parameter.
        /// </summary>
        private static bool IsSeam(IRelationalObject path, out PlateSeam seam)
        {
            seam = path.GetAncestor<PlateSeam>();

            return seam != null;
        }

        private static bool IsStiffenerTraceLine(IRelationalObject path, out Stiffener stiffener)
        {
            stiffener = path.GetAncestor<Stiffener>();

            return stiffener != null;
        }

        private static bool IsCutoutCurve(IRelationalObject path, out CutOut cutout)
        {
            cutout = path.GetAncestor<CutOut>();

            return cutout != null;
        }

        private static UVNode CreateTempNode(UVNodeInputData inputData)
        {
            // The node gets its values from the input data inside an InitializationScope, which is
            // disposed before the node is returned; the node is not attached to any panel.
            using (new InitializationScope())
            {
                var tempNode = new UVNode();
                inputData.ApplyToNode(tempNode);
                return tempNode;
            }
        }

        private static Panel GetBestFitPanel(GeneralUVPath path, UVNode nodeToAdd)
        {
            // Method 1: Use SnapPanels
            Panel fittingPanel = GetBestFitPanelFromSnapPanels(path, nodeToAdd);

            // Method 2: Use location of nodes
            fittingPanel ??= GetBestFitPanelFromNodes(path, nodeToAdd);

            // Null only when both the snap-based and the node-location methods fail.
            return fittingPanel;
        }

        private static Panel GetBestFitPanelFromSnapPanels(GeneralUVPath path, UVNode nodeToAdd)
        {
            // Both fitting methods need the owning StructuralPartModel and return null without
            // one.
            if (path?.GetAncestor<StructuralPartModel>() is not { } part)
                return null;

            // Get all valid snaps from Nodes.
            var snapPanelNames = new HashSet<string>();
            // ToList copies the nodes, so adding the temporary node leaves the path's own node
            // collection unchanged.
            var nodes = path.GeneralPanel.UVNodes.ToList();

            nodes.Add(nodeToAdd);

            // The set merges duplicates: a node snapped U to "A" and V to "B", plus a temporary
            // node snapped U to "A", gives the two names A and B.
            foreach (var node in nodes)
            {
                if (node.SnapPanelUDefined())
                {
                    snapPanelNames.Add(node.SnapPanelU);
                }

                if (node.SnapPanelVDefined())
                {
                    snapPanelNames.Add(node.SnapPanelV);
                }
            }

            // Get SurfaceConcepts from S-names
            var limits = snapPanelNames.Select(snapName => part.FindSurfaceConcept(snapName))
                .OfType<SurfaceConceptBase>().ToList();

            // Names that do not resolve to a SurfaceConceptBase are dropped by OfType; if none
            // remain, this method gives no answer.
            if (limits.Count <= 0)
                return null;

            // Get Panels from location
            var feasiblePanels = part.GetFeasiblePanelsForPath(path);
            var panels = new List<Panel>();

            foreach (var feasiblePanel in feasiblePanels)
            {
                var feasiblePanelLimits = Utilities.GetPanelLimits(feasiblePanel);

                // A panel qualifies only if each resolved limit is, by reference, the surface
                // value of one of its limits; the panel may have more limits than these.
                if (limits.All(s => feasiblePanelLimits.Any(l => ReferenceEquals(l.Surface.Value, s))))
                {
                    panels.Add(feasiblePanel);
                }
            }

            // If for any reason the panel isn't unique, revert to using location only
            return panels.Count == 1 ? panels[0] : null;
        }

        private static Panel GetBestFitPanelFromNodes(GeneralUVPath path, UVNode nodeToAdd)
        {
            if (path?.GetAncestor<StructuralPartModel>() is not { } part)
                return null;

            // All nodes currently in the other path will also be located on a single panel
            var previewPath = CreateTempGeneralPanel(path, nodeToAdd);
            // The midpoint at parameter 0.5 is taken on the preview curve, which already includes
            // the new node.
            var midPoint = previewPath.Curve.GetPointAtT(0.5);

            var pathBB = previewPath.Curve.BoundingBox;
            // Only feasible panels whose bounding box overlaps or touches the preview path's
            // bounding box, with tolerance 1.0, stay candidates.
            var feasiblePanels = part.GetFeasiblePanelsForPath(path).Where(f => f.BoundingBox.IsOverlappingOrTouching(pathBB, 1.0)).ToArray();

            // A single candidate is returned without checking the midpoint.
            if (feasiblePanels.Length == 1)
            {
                return feasiblePanels[0];
            }

            // Any node being closer to another panel shouldn't set this path to an incompatible panel
            // So, we only need to use the mid point in this method
            return feasiblePanels.FirstOrDefault(p => IsPointOnPanel(midPoint, p));
        }

        /// <summary>
        /// The preview copies the location plane and its expression, the properties, nodes and
        /// segments, then appends the new node at its U and V expressions and builds geometry, so
        /// Curve and BoundingBox cover the extended path.
        /// </summary>
        private static GeneralPanel CreateTempGeneralPanel(GeneralUVPath path, UVNode nodeToAdd)
        {
            using (new InitializationScope())
            {
                var previewPath = new GeneralPanel
                {
                    LocationPlane = path.GeneralPanel.LocationPlane
                };
                previewPath.LocationPlaneValue.Expression = path.GeneralPanel.LocationPlaneValue.Expression;
                previewPath.CopyPropertiesFrom(path.GeneralPanel, null);
                previewPath.CopyNodesAndSegmentsFrom(path.GeneralPanel, null, null);

                previewPath.CreateNode(nodeToAdd.UPos.Expression, nodeToAdd.VPos.Expression);

                previewPath.BuildGeometry();

                return previewPath;
            }
        }

        private static bool IsPointOnPanel(Point3D point, Panel panel)
        {
            // The point counts as on the panel when any surface of the panel's plate topology
            // geometry part contains it.
            return panel != null && panel.PlateTopology.GeometryPart.Surfaces.Any(surface => surface.IsPointOnSurface(point, true));
        }

        private static void MoveSeam(PlateSeam seam, Panel newPanel, bool useInitializationScope)
        {
            // A using statement on null is valid C#, so no scope is opened when
            // useInitializationScope is false.
            using (useInitializationScope ? new InitializationScope() : null)
            {
                // With a scope, removal goes through Panel.RemoveSeams; without one, the seam is
                // only taken out of its parent group's Seams list.
                if (useInitializationScope)
                {
                    Panel.RemoveSeams(new[] { seam });
                }
                else
                {
                    seam.ParentGroup.Seams.Remove(seam);
                }

                // The seam joins the first general plate group of the new panel, or a group named
                // "GeneralPlateGroup" created when there is none.
                var plateGroup = newPanel.GetAllGeneralPlateGroups().FirstOrDefault();

                plateGroup ??= newPanel.CreateGeneralPlateGroup("GeneralPlateGroup");

                // The unique name is computed before the seam is added to the group, and the seam
                // and its path both take it.
                var uniqueName = CreateGeneralPlateGroupHelper.GetUniqueSeamName(plateGroup);
                seam.Name = uniqueName;
                seam.Path.Name = uniqueName;
                // The scriptable name is suggested from the new panel and the unique name, and is
                // set only after the seam is in the group.
                var suggestedScriptableName = PluginWorkspace.CurrentInstance().SuggestConceptName(Utilities.GetSuggestedPlateSeamScriptName(newPanel, uniqueName));
                plateGroup.Seams.Add(seam);
                seam.ScriptableName = suggestedScriptableName;
            }
        }

        private static void MoveStiffener(Stiffener stiffener, Panel newPanel, bool useInitializationScope)
        {
            using (useInitializationScope ? new InitializationScope() : null)
            {
                if (useInitializationScope)
                {
                    stiffener.Panel.RemoveStiffener(stiffener);
                }
                else
                {
                    var previousStiffenerGroup = stiffener.ParentGroup;

                    // Without a scope, a group that would be left empty is also removed from the
                    // old panel; stiffener.Panel still refers to the old panel here because it is
                    // reassigned only at the end.
                    if (previousStiffenerGroup.Stiffeners.Count == 1)
                    {
                        previousStiffenerGroup.Stiffeners.Remove(stiffener);
                        stiffener.Panel.StiffenerGroups.Remove(previousStiffenerGroup);
                    }
                    else
                    {
                        previousStiffenerGroup.Stiffeners.Remove(stiffener);
                    }
                }

                // Each moved stiffener gets a new group of its own on the target panel.
                var stiffenerGroup = newPanel.CreateStiffenerGroup();

                stiffener.Name = Utilities.GetUniqueName(stiffener, newPanel);

                // The suggestion is built from the stiffener name, "_" and the new group's
                // scriptable name; a stiffener "S1" in group "G2" passes "S1_G2".
                var suggestedScriptableName = PluginWorkspace.CurrentInstance().SuggestConceptName(Utilities.GetSuggestedStiffenerScriptableName(newPanel, stiffener.Name + "_" +stiffenerGroup.ScriptableName));

                stiffener.Path.Name = stiffener.Name;

                stiffenerGroup.Stiffeners.Add(stiffener);
                stiffener.ScriptableName = suggestedScriptableName;
                // ParentGroup and Panel are set last, because the removal steps above read the old
                // values.
                stiffener.ParentGroup = stiffenerGroup;
                stiffener.Panel = newPanel;
            }
        }
        
        private static void MoveCutout(CutOut cutout, Panel newPanel, bool useInitializationScope)
        {
            // note: no need to update when adding since there is no API command for adding cutout to Panel

            using (useInitializationScope ? new InitializationScope() : null)
            {
                if (useInitializationScope)
                {
                    cutout.Parent.RemoveCutOut(cutout);
                }
                else
                {
                    var previousPanel = cutout.Parent;
                    previousPanel.CutOuts.Remove(cutout);

                    // Without a scope, the old panel's watertightness is updated only when the
                    // cutout had faces or an internal boundary.
                    if (cutout.Faces.Count > 0 || cutout.InternalBoundary != null)
                    {
                        CreateCutOutHelper.UpdateWatertight(previousPanel);
                    }
                }

                // The opening name is made unique within the new panel.
                var uniqueName = CreateGeneralPlateGroupHelper.GetUniqueOpeningName(newPanel);

                cutout.Name = uniqueName;
                var suggestedScriptableName = PluginWorkspace.CurrentInstance().SuggestConceptName(Utilities.GetSuggestedCutoutScriptableName(newPanel, uniqueName));
                newPanel.CutOuts.Add(cutout);
                cutout.ScriptableName = suggestedScriptableName;
                // Parent is reassigned last, because the removal steps above read it to find the
                // old panel.
                cutout.Parent = newPanel;
            }
        }
    }
}
