/*
 * Finds the transformed (mirrored) counterparts of surfaces, panels and combined panels, mirrors
 * surfaces while recording undo/redo actions, re-links master and slave nodes after copying, and
 * copies a whole geometry part from another one. Lookup goes through FindTransformedSurface:
 * panels are matched by their reference panel, other surfaces by their reflect definition.
 * Mirroring handles three cases: a plain surface, a panel inside a combined panel, and a
 * standalone panel. For a panel inside a combined panel it either builds a new transformed
 * combined panel or reuses an existing counterpart. CopyFrom runs points and curves, surfaces,
 * node re-linking, list rearrangement and then the OnGeometryCopiedFrom hook in that order, all
 * sharing one mapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public abstract partial class GeometryPartConceptModel : CompositeConcept, IGeometryPartConcept
    {
        /// <summary>
        /// Orders the point/segment pairs by one coordinate of the point, ascending or descending;
        /// for example X values 3, 1, 2 with IncreasingX come back as 1, 2, 3. LINQ ordering is
        /// stable, so pairs with equal coordinates keep their input order. Undefined yields a new
        /// empty list rather than the input, and any other enum value throws.
        /// </summary>
        private static List<Tuple<Point3D, UVSegment>> GetSortedSegmentIntersectionPointList(
          List<Tuple<Point3D, UVSegment>> unsortedSegmentPoints,
          EnumSortCriterion sortCriterion)
        {
            switch (sortCriterion)
            {
                case EnumSortCriterion.IncreasingX:
                    return unsortedSegmentPoints.OrderBy<Tuple<Point3D, UVSegment>, double>((Func<Tuple<Point3D, UVSegment>, double>)(n => n.Item1.X)).ToList<Tuple<Point3D, UVSegment>>();
                case EnumSortCriterion.IncreasingY:
                    return unsortedSegmentPoints.OrderBy<Tuple<Point3D, UVSegment>, double>((Func<Tuple<Point3D, UVSegment>, double>)(n => n.Item1.Y)).ToList<Tuple<Point3D, UVSegment>>();
                case EnumSortCriterion.IncreasingZ:
                    return unsortedSegmentPoints.OrderBy<Tuple<Point3D, UVSegment>, double>((Func<Tuple<Point3D, UVSegment>, double>)(n => n.Item1.Z)).ToList<Tuple<Point3D, UVSegment>>();
                case EnumSortCriterion.DecreasingX:
                    return unsortedSegmentPoints.OrderByDescending<Tuple<Point3D, UVSegment>, double>((Func<Tuple<Point3D, UVSegment>, double>)(n => n.Item1.X)).ToList<Tuple<Point3D, UVSegment>>();
                case EnumSortCriterion.DecreasingY:
                    return unsortedSegmentPoints.OrderByDescending<Tuple<Point3D, UVSegment>, double>((Func<Tuple<Point3D, UVSegment>, double>)(n => n.Item1.Y)).ToList<Tuple<Point3D, UVSegment>>();
                case EnumSortCriterion.DecreasingZ:
                    return unsortedSegmentPoints.OrderByDescending<Tuple<Point3D, UVSegment>, double>((Func<Tuple<Point3D, UVSegment>, double>)(n => n.Item1.Z)).ToList<Tuple<Point3D, UVSegment>>();
                case EnumSortCriterion.Undefined:
                    return new List<Tuple<Point3D, UVSegment>>();
                default:
                    throw new ArgumentOutOfRangeException(nameof(sortCriterion), (object)sortCriterion, (string)null);
            }
        }

        /// <summary>
        /// Same lookup as the overload below, with the transformation result discarded.
        /// </summary>
        public SurfaceConceptBase FindTransformedSurface(SurfaceConceptBase surface) => this.FindTransformedSurface(surface, out TransformationInfo _);

        /// <summary>
        /// Panels are searched through FindTransformedPanel, and the transformation is built from
        /// the found panel's ReferencePanel. Any other surface is looked up among the top-level
        /// Surfaces only. When nothing matches, both the return value and transformation are null.
        /// </summary>
        public virtual SurfaceConceptBase FindTransformedSurface(
          SurfaceConceptBase surface,
          out TransformationInfo? transformation)
        {
            transformation = null;
            if (surface is GeneralPanel3DBase panel)
            {
                IGeneralPanel3DTransformed generalPanel3Dtransformed = this.FindTransformedPanel(panel);
                if (generalPanel3Dtransformed != null)
                    transformation = generalPanel3Dtransformed.ReferencePanel.BuildTransformationInfo();
                return generalPanel3Dtransformed as SurfaceConceptBase;
            }
            return this.FindTransformedSurfaceInList((IEnumerable<SurfaceConceptBase>)this.Surfaces, surface, out transformation);
        }

        /// <summary>
        /// Returns the first surface in the list whose reflect definition points at the given
        /// surface through Surface.Value, together with that definition's transformation. Two
        /// shapes are recognised: a SurfaceConcept with a ReflectSurfaceDefinition and a
        /// SurfaceObjectConcept with a ReflectSurfaceObjectDefinition. The result is null, with a
        /// null transformation, when neither shape matches.
        /// </summary>
        protected SurfaceConceptBase FindTransformedSurfaceInList(
          IEnumerable<SurfaceConceptBase> surfaceList,
          SurfaceConceptBase surface,
          out TransformationInfo? transformation)
        {
            transformation = null;
            foreach (SurfaceConceptBase surface1 in surfaceList)
            {
                // The input surface is skipped, so it is never returned as its own counterpart.
                if (surface1 != surface)
                {
                    if (surface1 is SurfaceConcept surfaceConcept && 
                        surfaceConcept.Definition is ReflectSurfaceDefinition definition && 
                        definition.Surface.Value == surface)
                    {
                        transformation = definition.BuildTransformationInfo();
                        return surface1;
                    }
                    if (surface1 is SurfaceObjectConcept surfaceObjectConcept && 
                        surfaceObjectConcept.Definition is ReflectSurfaceObjectDefinition reflectSurfaceObjectDefinition && 
                        reflectSurfaceObjectDefinition.Surface.Value == surface)
                    {
                        transformation = reflectSurfaceObjectDefinition.BuildTransformationInfo();
                        return surface1;
                    }
                }
            }
            return (SurfaceConceptBase)null;
        }

        /// <summary>
        /// Top-level Surfaces are searched before the panels inside each combined panel. The first
        /// transformed panel whose reference panel is the given one wins, and null is returned if
        /// none matches.
        /// </summary>
        protected IGeneralPanel3DTransformed FindTransformedPanel(GeneralPanel3DBase panel)
        {
            foreach (IGeneralPanel3DTransformed panel1 in this.Surfaces.OfType<IGeneralPanel3DTransformed>())
            {
                if (panel1 != panel && panel1.ReferencePanel.Panel.Value == panel)
                    return panel1;
            }
            foreach (MultiGeneralPanel3D combinedPanel in (Collection<MultiGeneralPanel3D>)this.CombinedPanels)
            {
                foreach (IGeneralPanel3DTransformed panel2 in combinedPanel.Panels.OfType<IGeneralPanel3DTransformed>())
                {
                    if (panel2 != panel && panel2.ReferencePanel.Panel.Value == panel)
                        return panel2;
                }
            }
            return (IGeneralPanel3DTransformed)null;
        }

        /// <summary>
        /// Checks only combined panels that implement IMultiGeneralPanel3DTransformed and whose
        /// reference points at the given combined panel; returns null when none matches.
        /// </summary>
        internal MultiGeneralPanel3D FindTransformedMultiPanel(MultiGeneralPanel3D panel)
        {
            foreach (MultiGeneralPanel3D combinedPanel in (Collection<MultiGeneralPanel3D>)this.CombinedPanels)
            {
                if (combinedPanel != panel && combinedPanel is IMultiGeneralPanel3DTransformed panel1 && panel1.ReferencePanel.Panel.Value == panel)
                    return combinedPanel;
            }
            return (MultiGeneralPanel3D)null;
        }

        /// <summary>
        /// Flattens all descendant surfaces into a single list ordered by dependency.
        /// </summary>
        public List<SurfaceConceptBase> PanelsToSortedList() => this.GetDescendantsOfTypeSurface().ToListSortedByDependency<SurfaceConceptBase>();

        /// <summary>
        /// Groups all descendant surfaces into dependency levels using the overload below.
        /// </summary>
        public List<List<SurfaceConceptBase>> PanelsToSortedLevelsList() => this.PanelsToSortedLevelsList((List<SurfaceConceptBase>)this.GetDescendantsOfTypeSurface());

        public List<List<SurfaceConceptBase>> PanelsToSortedLevelsList(
          List<SurfaceConceptBase> surfList)
        {
            return surfList.ToLeveledListSortedByDependency<SurfaceConceptBase>();
        }

        /// <summary>
        /// Mirrors one surface and reports the result through newSurface, or through newMultiPanel
        /// when the surface sits in a combined panel. Both outputs stay null when the tolerance
        /// check rejects the surface. When a mapping is given, copied nodes are afterwards
        /// re-linked to the copies of their masters.
        /// </summary>
        protected void MirrorOneMethod(
          SurfaceConceptBase surf,
          out SurfaceConceptBase? newSurface,
          out MultiGeneralPanel3D? newMultiPanel,
          ICopyMappings? mapping,
          double tolerance,
          bool skipToleranceCheck = false)
        {
            newSurface = (SurfaceConceptBase)null;
            newMultiPanel = (MultiGeneralPanel3D)null;
            // skipToleranceCheck bypasses both this check and the combined-panel check below.
            if (!skipToleranceCheck && !this.CanSurfaceBeReflected(surf, new double?(tolerance)))
                return;
            GeneralPanel3DBase generalPanel3DbaseFromSurface = surf as GeneralPanel3DBase;
            MultiGeneralPanel3D panel = surf.GetAncestor<MultiGeneralPanel3D>(false);
            if (generalPanel3DbaseFromSurface != null)
            {
                if (panel != null)
                {
                    // A reflectable combined panel gets a new transformed combined panel mirrored
                    // about the centre line, named with an "S" / "Starboard" suffix. Otherwise an
                    // existing counterpart is looked up, and that lookup may be null.
                    if (skipToleranceCheck || this.CanCombinedPanelBeReflected(panel, new double?(Tolerance.Snap1D)))
                        newMultiPanel = this.CreateMultiGeneralPanelTransformed(panel, panel.ScriptableName + "S", panel.Name + "Starboard", true, TransformationInfo.CreateMirrorAboutCentreLineInfo(), (ICopyMappings)null);
                    else
                        newMultiPanel = this.FindTransformedMultiPanel(panel);
                    // When no combined counterpart exists, newSurface stays null.
                    if (newMultiPanel != null)
                        newSurface = newMultiPanel.MirrorPanel(generalPanel3DbaseFromSurface, mapping);
                }
                else
                {
                    // A standalone panel is mirrored directly, and the original-to-copy pair is
                    // recorded in the mapping.
                    newSurface = this.MirrorPanel(generalPanel3DbaseFromSurface, mapping);
                    mapping?.AddNewMapping<SurfaceConceptBase>((SurfaceConceptBase)generalPanel3DbaseFromSurface, newSurface);
                }
            }
            else
            {
                // A null mapping is passed to the mirror call, and the original-to-copy pair is
                // recorded here instead.
                newSurface = this.MirrorSurface(surf, (ICopyMappings)null, true);
                mapping?.AddNewMapping<SurfaceConceptBase>(surf, newSurface);
            }
            // Without a mapping there are no node copies to re-link.
            if (mapping == null)
                return;
            // For every original node that has a master, the first copy of that master becomes the
            // master of all the node's copies. Example: A has master M, the mapping holds M→[M']
            // and A→[A1, A2], so A1 and A2 both get master M'. Nodes whose master has no copy are
            // left unchanged.
            foreach (KeyValuePair<UVNode, List<UVNode>> oneToManyMapping in mapping.GetOneToManyMappings<UVNode>())
            {
                UVNode key = oneToManyMapping.Key;
                if (key.MasterNode.HasValue)
                {
                    List<UVNode> copies = mapping.GetCopies<UVNode>(key.MasterNode.Value);
                    UVNode uvNode = copies != null ? copies.FirstOrDefault<UVNode>() : (UVNode)null;
                    if (uvNode != null)
                    {
                        foreach (UVNode node in oneToManyMapping.Value)
                            node.SetMasterNode(uvNode, true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Slaves each copied node lying on the centre line (|Y| below Snap1D) to the first
        /// original node at an equal point that accepts it. For example, a copy node at Y = 0 is
        /// linked to the original node at the same position.
        /// </summary>
        private static void ConnectCentreLineNodesAfterMirroring(
          IEnumerable<GeneralPanel> originals,
          IEnumerable<GeneralPanel> copies)
        {
            // Collects every node of the originals; only the copy-side node is tested against the
            // centre-line band.
            List<UVNode> allCentreLineNodesInUvpanels = originals.SelectMany<GeneralPanel, UVNode>((Func<GeneralPanel, IEnumerable<UVNode>>)(gp => gp.UVNodes)).ToList<UVNode>();
            foreach (GeneralPanel copy in copies)
            {
                foreach (UVNode uvNode1 in (Collection<UVNode>)copy.UVNodes)
                {
                    if (Math.Abs(((PointObject)uvNode1.CurvePoint).Y) < Tolerance.Snap1D)
                    {
                        foreach (UVNode uvNode2 in allCentreLineNodesInUvpanels)
                        {
                            if (uvNode2.ArePointsEqual(uvNode1) && uvNode1.CanSetMasterNode(uvNode2))
                            {
                                uvNode1.SetMasterNode(uvNode2, true, true);
                                // Stops at the first accepted master, so each node gets at most
                                // one.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hands the surface map to every panel and combined panel, so each one can update itself
        /// if it lies on the centre line.
        /// </summary>
        private void UpdateCentreLinePanelsAfterMirroring(ICopyMappings surfaceMap)
        {
            foreach (ICrossSectionPanel panels in this.AllPanelsAndCombinedPanels)
                panels.UpdateAfterMirroringIfInCentreLine(surfaceMap);
        }

        /// <summary>
        /// Counterpart of the method above, with no map needed.
        /// </summary>
        private void UpdateCentreLinePanelsAfterUnMirroring()
        {
            foreach (ICrossSectionPanel panels in this.AllPanelsAndCombinedPanels)
                panels.UpdateAfterUnMirroringIfInCentreLine();
        }

        /// <summary>
        /// Registers each node of the panel as its own copy in a one-to-many entry.
        /// </summary>
        private static void AddNodesToNodeMap(GeneralPanel3DBase surf, ICopyMappings nodeMap)
        {
            foreach (UVNode node in surf.GetNodes())
                nodeMap.AddNewOneToManyMapping<UVNode>(node, node);
        }

        /// <summary>
        /// Mirrors a surface in one of three branches: a non-panel surface, a panel inside a
        /// combined panel, or a standalone panel. Each mirror runs inside an InitializationScope
        /// and is followed by an undo/redo record of the collection addition. mapping must be
        /// non-null on the non-panel and standalone branches, and newMultiPanels must be non-null
        /// when a new combined panel is created.
        /// </summary>
        private SurfaceConceptBase MirrorSurface(
          SurfaceConceptBase? surf,
          ICollection<MultiGeneralPanel3D>? newMultiPanels,
          ICopyMappings? mapping)
        {
            MultiGeneralPanel3D multiGeneralPanel3D = (MultiGeneralPanel3D)null;
            if (!(surf is GeneralPanel3DBase panel))
            {
                // The scope is disposed in finally, so it ends even if mirroring throws.
                InitializationScope initializationScope = new InitializationScope(false, false);
                SurfaceConceptBase surfaceConceptBase;
                try
                {
                    surfaceConceptBase = this.MirrorSurface(surf, mapping, true);
                }
                finally
                {
                    if (initializationScope != null)
                        ((IDisposable)initializationScope).Dispose();
                }
                if (surfaceConceptBase != null)
                {
                    mapping.AddNewMapping<SurfaceConceptBase>(surf, surfaceConceptBase);
                    // The undo record uses index Count - 1, so it relies on the new surface having
                    // been appended at the end of Surfaces.
                    this.GetUndoRedoService().AddUndoRedoAction((UndoRedoActionBase)new CollectionChangeUndoRedoActionNoCommand((IUndoableList)this.Surfaces, System.Collections.Specialized.NotifyCollectionChangedAction.Add, (IList)new List<SurfaceConceptBase?>()
                    {
            surfaceConceptBase
                    }, (IList)null, this.Surfaces.Count - 1, -1, (string)null, (Dictionary<string, object>)null));
                }
                return surfaceConceptBase;
            }

            MultiGeneralPanel3D combinedPanel = panel.GetAncestor<MultiGeneralPanel3D>(false);
            if (combinedPanel != null)
            {
                MultiGeneralPanel3D targetMultiPanel;
                // A reflectable combined panel yields a new transformed combined panel, which is
                // added to newMultiPanels and recorded as a single addition to CombinedPanels.
                if (this.CanCombinedPanelBeReflected(combinedPanel, new double?(Tolerance.Snap1D)))
                {
                    InitializationScope initializationScope = new InitializationScope(false, false);
                    try
                    {
                        multiGeneralPanel3D = this.CreateMultiGeneralPanelTransformed(combinedPanel,
                            combinedPanel.ScriptableName + "S", combinedPanel.Name + "Starboard", true,
                            TransformationInfo.CreateMirrorAboutCentreLineInfo(), (ICopyMappings)null);
                        newMultiPanels.Add(multiGeneralPanel3D);
                        targetMultiPanel = multiGeneralPanel3D;
                    }
                    finally
                    {
                        if (initializationScope != null)
                            ((IDisposable)initializationScope).Dispose();
                    }
                    this.GetUndoRedoService().AddUndoRedoAction((UndoRedoActionBase)new CollectionChangeUndoRedoActionNoCommand((IUndoableList)this.CombinedPanels, System.Collections.Specialized.NotifyCollectionChangedAction.Add, (IList)new List<MultiGeneralPanel3D?>()
                    {
            multiGeneralPanel3D
                    }, (IList)null, this.CombinedPanels.Count - 1, -1, (string)null, (Dictionary<string, object>)null));
                }
                else
                    targetMultiPanel = this.FindTransformedMultiPanel(combinedPanel) ?? combinedPanel;
                // If no transformed counterpart exists, the original combined panel itself is used
                // as the target, so the mirrored panel is added there.
                SurfaceConceptBase surfaceConceptBase = targetMultiPanel?.MirrorPanel(surf as GeneralPanel3DBase, mapping);
                // A separate panel addition is recorded only for a pre-existing combined panel,
                // because a newly created one is already covered by its own undo entry.
                if (surfaceConceptBase != null && multiGeneralPanel3D == null)
                {
                    this.GetUndoRedoService().AddUndoRedoAction((UndoRedoActionBase)new CollectionChangeUndoRedoActionNoCommand((IUndoableList)targetMultiPanel.Panels, System.Collections.Specialized.NotifyCollectionChangedAction.Add, (IList)new List<SurfaceConceptBase?>()
                    {
            surfaceConceptBase
                    }, (IList)null, targetMultiPanel.Panels.Count - 1, -1, (string)null, (Dictionary<string, object>)null));
                }
                return surfaceConceptBase;
            }
            // Standalone panel: mirrored directly into this part, then mapped and recorded like a
            // surface.
            InitializationScope initializationScope1 = new InitializationScope(false, false);
            GeneralPanel3DBase generalPanel3Dbase;
            try
            {
                generalPanel3Dbase = this.MirrorPanel((GeneralPanel3DBase)surf, mapping);
            }
            finally
            {
                if (initializationScope1 != null)
                    ((IDisposable)initializationScope1).Dispose();
            }
            if (generalPanel3Dbase != null)
            {
                mapping.AddNewMapping<SurfaceConceptBase>(surf, (SurfaceConceptBase)generalPanel3Dbase);
                this.GetUndoRedoService().AddUndoRedoAction((UndoRedoActionBase)new CollectionChangeUndoRedoActionNoCommand((IUndoableList)this.Surfaces, System.Collections.Specialized.NotifyCollectionChangedAction.Add, (IList)new List<SurfaceConceptBase?>()
                {
          generalPanel3Dbase
                }, (IList)null, this.Surfaces.Count - 1, -1, (string)null, (Dictionary<string, object>)null));
            }
            return (SurfaceConceptBase)generalPanel3Dbase;
        }

        /// <summary>
        /// Uses the keys of the node map's one-to-many entries as the original nodes.
        /// </summary>
        public static void UpdateMasterAndSlaveNodesAfterCopying(ICopyMappings? nodeMap)
        {
            GeometryPartConceptModel.UpdateMasterAndSlaveNodesAfterCopying(nodeMap?.GetOneToManyMappings<UVNode>().Select<KeyValuePair<UVNode, List<UVNode>>, UVNode>((Func<KeyValuePair<UVNode, List<UVNode>>, UVNode>)(m => m.Key)), nodeMap);
        }

        /// <summary>
        /// For each original node with a master, the first copy of the master becomes the master of
        /// every copy of the node, and then SetProperties is run on that copy. A null nodeMap does
        /// nothing, but originalNodes must be non-null whenever nodeMap is set. Example: A has
        /// master M, and the map holds M→[M'] and A→[A, A1], so only A1 gets master M'.
        /// </summary>
        public static void UpdateMasterAndSlaveNodesAfterCopying(
          IEnumerable<UVNode>? originalNodes,
          ICopyMappings? nodeMap)
        {
            if (nodeMap == null)
                return;
            foreach (UVNode uvNode1 in originalNodes)
            {
                if (uvNode1.MasterNode.HasValue)
                {
                    List<UVNode> copies1 = nodeMap.GetCopies<UVNode>(uvNode1.MasterNode.Value);
                    UVNode uvNode2 = copies1 != null ? copies1.FirstOrDefault<UVNode>() : (UVNode)null;
                    List<UVNode> copies2 = nodeMap.GetCopies<UVNode>(uvNode1);
                    if (uvNode2 != null && copies2 != null)
                    {
                        foreach (UVNode uvNode3 in copies2)
                        {
                            // Entries that map a node to itself, as AddNodesToNodeMap creates, are
                            // skipped, so an original is never re-linked.
                            if (uvNode3 != uvNode1)
                            {
                                uvNode3.SetMasterNode(uvNode2, false, true);
                                uvNode3.SetProperties();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies using a fresh, empty mapping.
        /// </summary>
        public void CopyFrom(GeometryPartConceptModel originalPart)
        {
            CopyMapping mapping = new CopyMapping();
            this.CopyFrom(originalPart, (ICopyMappings)mapping);
        }

        /// <summary>
        /// Each step reads what the previous steps recorded in the shared mapping. Node re-linking
        /// and list rearrangement therefore only work after the surfaces have been copied. The
        /// predicates accept every point and curve, and no transformation is applied.
        /// </summary>
        public void CopyFrom(GeometryPartConceptModel originalPart, ICopyMappings mapping)
        {
            this.CopyPointsAndCurvesFrom(originalPart, mapping, (Predicate<PointConcept>)(p => true), (Predicate<CurveConcept>)(c => true), (TransformationInfo)null, "");
            this.CopySurfacesFrom(originalPart, mapping, (TransformationInfo)null);
            GeometryPartConceptModel.UpdateMasterAndSlaveNodesAfterCopying(mapping);
            this.ReArrangeSurfaceListAfterCopying(originalPart, mapping);
            this.OnGeometryCopiedFrom(originalPart, mapping);
        }

        /// <summary>
        /// Extension hook that runs after every copy step has finished; the default does nothing.
        /// </summary>
        protected virtual void OnGeometryCopiedFrom(
          GeometryPartConceptModel originalPart,
          ICopyMappings mapping)
        {
        }
    }
}
