/*
 * Models a 3D panel whose shape comes from an ordered list of general panels, each holding UV
 * nodes, segments and a curve, plus optional cross-section parameter sets. Subclasses supply the
 * geometry work through abstract hooks. When an instance is also an IGeneralPanel3DTransformed,
 * the sealed build and perform-action methods choose between copying the reference surface and
 * building local geometry, and record that choice in a flag that subclasses read. Other members
 * collect data-flow sources, find panels that snap to or limit this one, copy panels through a
 * TransformationInfo and keep the outside direction consistent after edits. Many operations read
 * or change only the first general panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// These attributes let XmlSerializer write and read the two transformed subclasses wherever
    /// this abstract type is declared.
    /// </summary>
    [XmlInclude(typeof (GeneralPanelTransformed))]
    [XmlInclude(typeof (GeneralLimitPanel3DTransformed))]
    public abstract class GeneralPanel3DBase : SurfaceConceptBase,
                                               ISortableCrossSectionPanel,
                                               IGeneralPanelContainer,
                                               ICurveSnappableTo,
                                               ISurfaceSnappableTo,
                                               ISnappable
    {
        /// <summary>
        /// Created on first access through Parameters, so constructed and deserialized instances
        /// both get a list bound to this object under the name "Parameters".
        /// </summary>
        private RelationalList<CrossSectionParameterBase> parameters;

        public RelationalList<CrossSectionParameterBase> Parameters
        {
            get
            {
                if (parameters == null)
                {
                    parameters = new RelationalList<CrossSectionParameterBase>(this, "Parameters", true);
                }

                return parameters;
            }
        }

        /// <summary>
        /// Created on first read of Symmetry, using the workspace parameter factory for its value;
        /// both constructors then set it to PandS.
        /// </summary>
        private RelationalProperty<EnumParameter<EnumSymmetry>> symmetry;

        /// <summary>
        /// Protected so subclasses can reach the field, but it stays null until GeneralPanels is
        /// read, so code in this class always goes through the property.
        /// </summary>
        protected RelationalList<GeneralPanel> generalPanels;

        public RelationalList<GeneralPanel> GeneralPanels
        {
            get
            {
                if (generalPanels == null)
                {
                    generalPanels = new RelationalList<GeneralPanel>(this, "GeneralPanels", true);
                }

                return generalPanels;
            }
        }


        /// <summary>
        /// The relational property is registered under the field's name (nameof(symmetry)), not
        /// under the property's name.
        /// </summary>
        public EnumParameter<EnumSymmetry> Symmetry
        {
            get
            {
                if (symmetry == null)
                {
                    symmetry = new RelationalProperty<EnumParameter<EnumSymmetry>>(this, nameof(symmetry),
                        WorkspaceObject.CreateParameter<EnumParameter<EnumSymmetry>>);
                }

                return symmetry.Value;
            }
        }

        /// <summary>
        /// Left out of XML; the setter routes through SetReference rather than assigning the field
        /// directly.
        /// </summary>
        [XmlIgnore]
        public Reference<SurfaceConceptBase> GlobalModelReference
        {
            get => _globalModelReference;
            set => SetReference(ref _globalModelReference, value, () => GlobalModelReference);
        }

        /// <summary>
        /// Returns false when no global reference is set. Otherwise it compares against the
        /// surface's combined surface when it has one, else against the surface itself, so a part
        /// of a combined surface counts as referenced through its combined surface.
        /// </summary>
        public bool IsReferencingGlobalSurface(SurfaceConceptBase surface)
        {
            if (!GlobalModelReference.HasValue)
            {
                return false;
            }

            var surf = surface.GetCombinedSurface() ?? surface;

            return GlobalModelReference.Value == surf;
        }

        /// <summary>
        /// Set only by BuildGeometryTypeSpecific and PerformActionTypeSpecific for transformed
        /// panels, and read by subclasses through UseReferenceGeneralPanel.
        /// </summary>
        private bool _useReferenceGeneralPanel;

        private Reference<SurfaceConceptBase> _globalModelReference;
        private OutsideDirections2D _outside2D;

        protected abstract void CreateSurface();

        /// <summary>
        /// Called by BuildGeometryTypeSpecific whenever the reference surface is not simply copied,
        /// including every non-transformed panel.
        /// </summary>
        protected abstract void BuildGeometrySubTypeSpecific();

        /// <summary>
        /// Called by PerformActionTypeSpecific in the same cases, after _useReferenceGeneralPanel
        /// has been set for transformed panels.
        /// </summary>
        protected abstract void PerformActionSubTypeSpecific();

        public abstract void CreateNewInstanceUndoRedoAction();

        protected abstract void SetGeneralPanelCurves();

        public OutsideDirections2D Outside2D
        {
            get => _outside2D;
            set => SetValue(ref _outside2D, value, () => Outside2D);
        }

        /// <summary>
        /// Follows the XmlSerializer ShouldSerialize naming pattern, so Outside2D is written only
        /// when it differs from the enum default.
        /// </summary>
        public bool ShouldSerializeOutside2D()
        {
            return Outside2D != default(OutsideDirections2D);
        }


        /// <summary>
        /// Reports the choice made by the last build or perform-action pass; it stays false until
        /// such a pass sets it.
        /// </summary>
        protected bool UseReferenceGeneralPanel()
        {
            return _useReferenceGeneralPanel;
        }

        public bool HasParameterDefinition => Parameters.Count > 0;

        /// <summary>
        /// Not serialized, and a new list on every read, so callers may reorder it freely. The
        /// stable sort keeps panels that compare equal in their collection order.
        /// </summary>
        [XmlIgnore]
        public List<GeneralPanel> GeneralPanelsSorted
        {
            get
            {
                var sorted = new List<GeneralPanel>();
                sorted.AddRange(GeneralPanels);

                ListSortHelper.StableSortList(ref sorted, GeneralPanel.CompareGeneralPanels);

                return sorted;
            }
        }

        /// <summary>
        /// Default policies for node snapping; subclasses override them to allow or require other
        /// behaviour.
        /// </summary>
        public virtual bool AllowSnappingNodesToMaster()
        {
            return true;
        }

        public virtual bool RequireSnappingNodesToObject()
        {
            return false;
        }

        /// <summary>
        /// Both constructors default symmetry to PandS; a stored value replaces it later through
        /// SymmetrySerializationValue.
        /// </summary>
        protected GeneralPanel3DBase()
        {
            Symmetry.Value = EnumSymmetry.PandS;
        }

        protected GeneralPanel3DBase(CompositeConcept parent, string name)
            : base(parent, name)
        {
            Symmetry.Value = EnumSymmetry.PandS;
        }

        /// <summary>
        /// Exposes the symmetry as a plain settable enum, the form XmlSerializer can write and
        /// read, because Symmetry itself has no setter.
        /// </summary>
        public EnumSymmetry SymmetrySerializationValue
        {
            get => Symmetry.Value;
            set => Symmetry.Value = value;
        }

        /// <summary>
        /// Sealed, so subclasses add their own steps through
        /// OnDeserializedTypeSpecific_GeneralPanel, which runs last. Children are deserialized
        /// before the relations of the general panels and the parameter sets are rebuilt.
        /// </summary>
        protected sealed override void OnDeserializedTypeSpecific()
        {
            Surface.Name = ScriptableName;

            foreach (var child in GetChildren())
            {
                child.OnDeserialized();
            }

            foreach (var gp in GeneralPanels)
            {
                gp.UpdateRelations();
            }

            foreach (var p in Parameters)
            {
                p.UpdateRelations();
            }

            OnDeserializedTypeSpecific_GeneralPanel();
        }

        protected virtual void OnDeserializedTypeSpecific_GeneralPanel()
        {
        }

        /// <summary>
        /// Does nothing when there are no general panels. The outside vector is copied only when
        /// its squared length exceeds the squared snap tolerance, so a zero or tiny vector leaves
        /// the surface's outside untouched.
        /// </summary>
        protected void SetGeometryProperties()
        {
            if (GeneralPanels.Count == 0)
            {
                return;
            }

            if (Outside.LengthSquared > Tolerance.SnapSquared)
            {
                Surface.Outside = Outside;
            }

            Surface.Name = ScriptableName;
            Surface.DisplayName = Name;

            foreach (var generalPanel in GeneralPanels)
            {
                generalPanel.SetProperties();
            }

            // Checked again after SetProperties. When the first panel has no segments, the
            // function types and the watertight flag keep their earlier values.
            if (GeneralPanels.Count == 0 || GeneralPanels[0].UVSegments.Count == 0)
            {
                return;
            }

            // Sub-function types are reset to an empty list before the panel-level types are
            // derived again from the first panel's segments.
            Surface.UpdateSubFunctionTypes(new List<EnumSurfaceFunctionType>());

            var firstSegmentTypes = GeneralPanels[0].UVSegments.Select(s => s.FunctionType.Value).ToList();
            var firstSegmentTypeLevel2 = GeneralPanels[0].UVSegments.Select(s => s.FunctionTypeLevel2.Value).ToList();

            var surfaceTheOneAndOnlyFnType = default(EnumSurfaceFunctionType);
            var surfaceTheOneAndOnlyFnTypeLvl2 = default(EnumSurfaceFunctionTypeLevel2);

            using (new InitializationScope())
            {
                // When the helper reports a single type for both the level-1 and the level-2
                // lists, those types are used. If all pairs count as outer shell, the panel
                // becomes OUTERSHELL with an undefined level 2. Any other mix sets both types to
                // UNDEFINED.
                if (EnumSurfaceFunctionTypeHelper.GetTheOneAndOnlyType(firstSegmentTypes, out surfaceTheOneAndOnlyFnType) &&
                    EnumSurfaceFunctionTypeHelper.GetTheOneAndOnlyType(firstSegmentTypeLevel2, out surfaceTheOneAndOnlyFnTypeLvl2))
                {
                    FunctionType = surfaceTheOneAndOnlyFnType;
                    FunctionTypeLevel2 = surfaceTheOneAndOnlyFnTypeLvl2;
                }
                else if (EnumSurfaceFunctionTypeHelper.AreAllTypesOuterShell(firstSegmentTypes, firstSegmentTypeLevel2))
                {
                    FunctionType = EnumSurfaceFunctionType.OUTERSHELL;
                    FunctionTypeLevel2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED;
                }
                else
                {
                    FunctionType = EnumSurfaceFunctionType.UNDEFINED;
                    FunctionTypeLevel2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED;
                }
            }

            // The surface is watertight only when every segment of the first general panel is; the
            // list is known to be non-empty here.
            Surface.IsWaterTight = GeneralPanels[0].UVSegments.ToList()
                .TrueForAll(seg => seg.IsWaterTight.Value);
        }

        /// <summary>
        /// The HashSet reports a source only once, even when point references, snap panels and
        /// master nodes name the same object. GetMasterNodeSources can yield the same panel once
        /// per node.
        /// </summary>
        public override IEnumerable<ISortableObject> GetSources()
        {
            var sources = new HashSet<ISortableObject>();
            foreach (var source in GetPointReferenceSources())
            {
                sources.Add(source);
            }

            foreach (var source in GetSnapPanelSources())
            {
                sources.Add(source);
            }

            foreach (var source in GetMasterNodeSources())
            {
                sources.Add(source);
            }

            return sources;
        }

        /// <summary>
        /// Returns the first general panel's curve, or null when there are no general panels.
        /// </summary>
        public Curve GetCurve()
        {
            var panels = GeneralPanels;
            if (panels == null)
            {
                return null;
            }

            return panels.FirstOrDefault()?.Curve;
        }

        /// <summary>
        /// Removing the handler before adding it keeps exactly one subscription, however often this
        /// runs; removing a handler that is absent does nothing.
        /// </summary>
        protected void SetGeneralPanelCollectionChangedMethods()
        {
            GeneralPanels.CollectionChanged -= GeneralPanelsCollectionChanged;
            GeneralPanels.CollectionChanged += GeneralPanelsCollectionChanged;
            foreach (var panel in GeneralPanels)
            {
                panel.SetCollectionChangedMethods();
            }
        }

        public List<UVNode> GetNodes()
        {
            return GeneralPanels.SelectMany(gp => gp.UVNodes).ToList();
        }

        /// <summary>
        /// Builds a candidate list, then keeps the candidates tied to this panel. With a data-flow
        /// entry, its targets supply the candidates: a UV node gives its parent 3D panel, a surface
        /// concept is taken as is, and a surface limit gives its ancestor surface object, with
        /// duplicates skipped. Without an entry, every surface descendant of the parent part is a
        /// candidate.
        /// </summary>
        public HashSet<SurfaceConceptBase> GetSnapAndLimitPanels()
        {
            List<SurfaceConceptBase> panelsToCheck;

            var entry = DataFlowEntry as DataFlowEntry;
            if (entry != null)
            {
                panelsToCheck = new List<SurfaceConceptBase>();
                foreach (var target in entry.Targets)
                {
                    var node = target as UVNode;
                    if (node != null)
                    {
                        var nodeSnapPanel = node.ParentPanel3D;
                        if (nodeSnapPanel != null && !panelsToCheck.Contains(nodeSnapPanel))
                        {
                            panelsToCheck.Add(nodeSnapPanel);
                        }
                    }
                    else
                    {
                        var panel = target as SurfaceConceptBase;
                        if (panel != null)
                        {
                            if (!panelsToCheck.Contains(panel))
                            {
                                panelsToCheck.Add(panel);
                            }
                        }
                        else
                        {
                            var limit = target as SurfaceLimitConcept;
                            if (limit != null)
                            {
                                var surface = limit.GetAncestor<SurfaceObjectConcept>();
                                if (surface != null && !panelsToCheck.Contains(surface))
                                {
                                    panelsToCheck.Add(surface);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // ParentPart may be null, which leaves the list null and makes the method return
                // an empty set below.
                panelsToCheck = ParentPart?.GetDescendantsOfTypeSurface();
            }

            if (panelsToCheck == null)
            {
                return new HashSet<SurfaceConceptBase>();
            }

            var panels = new HashSet<SurfaceConceptBase>();
            // A candidate is kept when it is a limit panel with an opposite limit on this panel,
            // when its first general panel has a node snapping to this panel by scriptable name in
            // U or V, or when this panel directly limits it. This panel itself is always skipped.
            foreach (var otherPanel in panelsToCheck)
            {
                if (otherPanel != this)
                {
                    var limitPanel = otherPanel as GeneralLimitPanel3D;
                    if (limitPanel != null)
                    {
                        if (limitPanel.OppositeLimits.Any(l => l.Surface.Value == this))
                        {
                            panels.Add(otherPanel);
                            // A limit panel that does not match here falls through to the
                            // snap-name and limit tests below.
                            continue;
                        }
                    }

                    var generalPanel = otherPanel as GeneralPanel3DBase;
                    if (generalPanel != null &&
                        generalPanel.GeneralPanels[0].UVNodes.Any(n =>
                            n.SnapPanelU == ScriptableName || n.SnapPanelV == ScriptableName))
                    {
                        panels.Add(otherPanel);
                    }
                    else if (otherPanel.IsDirectlyLimitedBy(this))
                    {
                        panels.Add(otherPanel);
                    }
                }
            }

            return panels;
        }

        protected virtual void GeneralPanelsCollectionChanged(
            object sender,
            NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Re-runs the whole deserialization path, which re-links children, general panels and
        /// parameter sets.
        /// </summary>
        public virtual void UpdateRelations()
        {
            OnDeserialized();
        }

        protected void BuildReferencePointGeometry()
        {
            foreach (var generalPanel in GeneralPanels)
            {
                generalPanel.BuildReferencePointGeometry();
            }
        }

        /// <summary>
        /// Not serialized. The setter changes symmetry inside one undo transaction with data flow
        /// suspended. If the parent part holds a transformed counterpart, P turns off its use of
        /// the reference surface, PandS turns it on, and any other value leaves it alone.
        /// </summary>
        [XmlIgnore]
        public virtual EnumSymmetry SymmetryGUIExpression
        {
            get => Symmetry.Value;
            set
            {
                using (new SuspendDataFlowServiceScope())
                {
                    using (var undoTrans = BeginUndoScope())
                    {
                        Symmetry.Value = value;

                        var transformedPanel = ParentPart?.FindTransformedSurface(this) as IGeneralPanel3DTransformed;
                        if (transformedPanel != null && value == EnumSymmetry.P)
                        {
                            transformedPanel.UseReferenceSurface.Value = false;
                        }

                        if (transformedPanel != null && value == EnumSymmetry.PandS)
                        {
                            transformedPanel.UseReferenceSurface.Value = true;
                        }

                        undoTrans.Complete();
                    }
                }

                // Runs after both scopes have closed, so the geometry update is requested only
                // once the change has been committed.
                DataFlowService.Service.UpdateAsync("Geometry");
            }
        }

        /// <summary>
        /// Base versions do nothing, and adding returns null; subclasses that support adding or
        /// removing override them.
        /// </summary>
        public virtual GeneralPanel AddGeneralPanel(LengthParameter value, GeneralPanel generalPanelToCopyFrom)
        {
            return null;
        }

        public virtual void RemoveGeneralPanel(GeneralPanel genPan)
        {
        }

        /// <summary>
        /// Snap references are stored as scriptable-name strings. Every U or V snap on nodes of
        /// general panels in the parent part that names this panel is reset to the default, so none
        /// still point at this panel. Does nothing without a parent part.
        /// </summary>
        private void ClearSnapReferenceOnNodesToThis()
        {
            if (ParentPart == null)
            {
                return;
            }

            foreach (var node in ParentPart
                .GetDescendantsOfTypeGeneralPanelConnectedToSurface()
                .SelectMany(gp => gp.UVNodes))
            {
                if (node.SnapPanelUDefined() && node.SnapPanelU.Equals(ScriptableName))
                {
                    node.SnapPanelU = UVNode.SnapPanelDefault;
                }

                if (node.SnapPanelVDefined() && node.SnapPanelV.Equals(ScriptableName))
                {
                    node.SnapPanelV = UVNode.SnapPanelDefault;
                }
            }
        }

        /// <summary>
        /// Sorts new children into the matching list: general panels into GeneralPanels and
        /// cross-section parameter sets into Parameters. Other concept types are ignored, and the
        /// base method is not called.
        /// </summary>
        protected override void AddChild(Concept concept)
        {
            if (concept is GeneralPanel genPan)
            {
                GeneralPanels.Add(genPan);
            }

            var crossSectionParameter = concept as CrossSectionParameterBase;
            if (crossSectionParameter != null)
            {
                Parameters.Add(crossSectionParameter);
            }
        }

        public override List<Surface> GetSurfacesForScantlings()
        {
            return new List<Surface>() { Surface };
        }

        /// <summary>
        /// Collects the sources of every point reference on every general panel, in panel order.
        /// </summary>
        private List<ISortableObject> GetPointReferenceSources()
        {
            var sources = new List<ISortableObject>();
            foreach (var panel in GeneralPanels)
            {
                foreach (var pointRef in panel.PointReferences)
                {
                    sources.AddRange(pointRef.GetSources());
                }
            }

            return sources;
        }

        private IEnumerable<ISortableObject> GetSnapPanelSources()
        {
            return GeneralPanels.SelectMany(gp => gp.GetSnapPanelSources());
        }

        /// <summary>
        /// Each master node adds its owning 3D panel, so a panel mastering several nodes appears
        /// several times here.
        /// </summary>
        private List<ISortableObject> GetMasterNodeSources()
        {
            var sources = new List<ISortableObject>();
            foreach (var generalPanel in GeneralPanels)
            {
                foreach (var node in generalPanel.UVNodes)
                {
                    if (node.MasterNode.HasValue)
                    {
                        sources.Add(node.MasterNode.Value.ParentPanel3D);
                    }
                }
            }

            return sources;
        }

        /// <summary>
        /// Matches the given name against both snap directions of every node on every general
        /// panel, and stops at the first match.
        /// </summary>
        public bool IsPanelSnapping(string otherPanelName)
        {
            foreach (var generalPanel in GeneralPanels)
            {
                foreach (var node in generalPanel.UVNodes)
                {
                    if (otherPanelName == node.SnapPanelU || otherPanelName == node.SnapPanelV)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public virtual void OnSnapPanelChanged(UVNode node)
        {
        }

        /// <summary>
        /// Creates a child named after this panel's scriptable name and the current count, such as
        /// "P1_GeneralPanel2" when two panels already exist. An explicit name wins. Otherwise the
        /// name is the frame number at the location when the workspace has a frame table, and the
        /// method returns null when the current workspace is not a PluginWorkspace.
        /// </summary>
        private T CreateGeneralPanel<T>(EnumProjection locationPlane, string locationPlaneValue, string name = null)
            where T : GeneralPanel
        {
            var panel = CreateChild<T>(ScriptableName + "_GeneralPanel" + GeneralPanels.Count, "Geometry", false);
            panel.LocationPlane = locationPlane;
            panel.LocationPlaneValue.Expression = locationPlaneValue;

            if (name != null)
            {
                panel.Name = name;
            }
            else
            {
                var ws = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                if (ws == null)
                {
                    return default(T);
                }

                var frame = ws.Children.OfType<IFrameTable>().FirstOrDefault();
                if (frame != null)
                {
                    panel.Name = frame.GetFrameNoAtPos(panel.LocationPlaneValue.ValueInMeter);
                }

                // Counts other panels within snap tolerance of the same location, skipping the new
                // panel if it is already listed. With two such panels the name gets "_2", which
                // keeps names apart.
                var sum = GeneralPanels.Count(gp =>
                    gp != panel && Math.Abs(gp.LocationPlaneValue.ValueInMeter - panel.LocationPlaneValue.ValueInMeter) <
                    Tolerance.Snap);

                if (sum > 0)
                {
                    panel.Name += "_" + sum;
                }
            }

            return panel;
        }

        public GeneralPanel CreateGeneralPanel(EnumProjection locationPlane, string locationPlaneValue,
            string name = null)
        {
            return CreateGeneralPanel<GeneralPanel>(locationPlane, locationPlaneValue, name);
        }

        /// <summary>
        /// The copy sits on the same location plane with the same location expression, then takes
        /// the original's properties through the transformation and the optional mapping.
        /// </summary>
        private void CreateGeneralPanelCopy<T>(GeneralPanel originalPanel, TransformationInfo transInfo, ICopyMappings mapping = null)
            where T : GeneralPanel
        {
            var newPanel = CreateGeneralPanel<T>(originalPanel.LocationPlane, originalPanel.LocationPlaneValue.Expression);
            newPanel.CopyPropertiesFrom(originalPanel, transInfo, mapping);
        }

        /// <summary>
        /// Adds one copy per original panel in the original's order, so index i here pairs with
        /// index i in the original for the node and segment copy that follows, then hooks up the
        /// collection handlers again.
        /// </summary>
        private void CopyGeneralPanelsFrom<T>(GeneralPanel3DBase originalPanel, TransformationInfo transInfo)
            where T : GeneralPanel
        {
            if (originalPanel.GeneralPanels.Count == 0)
            {
                return;
            }

            foreach (var originalGeneralPanel in originalPanel.GeneralPanels)
            {
                CreateGeneralPanelCopy<T>(originalGeneralPanel, transInfo);
            }

            SetGeneralPanelCollectionChangedMethods();
        }

        /// <summary>
        /// Pairs general panels by index over the original's count, so this panel needs at least as
        /// many general panels as the original. The node range [start, end) is passed to each pair.
        /// </summary>
        internal void CopyNodesAndSegmentsFrom(GeneralPanel3DBase originalPanel, TransformationInfo transInfo,
            int indexStartIncluding, int indexEndExcluding,
            ICopyMappings mapping = null)
        {
            for (var i = 0; i < originalPanel.GeneralPanels.Count; i++)
            {
                GeneralPanels[i].CopyNodesAndSegmentsFrom(originalPanel.GeneralPanels[i], transInfo, indexStartIncluding,
                    indexEndExcluding, mapping);
            }
        }

        protected virtual void CreateParametersCopiesTo(GeneralPanel3DBase panelToCopyTo,
            TransformationInfo transInfo = null,
            ICopyMappings mapping = null)
        {
        }

        /// <summary>
        /// Outside is a direction, so it is transformed as a relative vector; the other values are
        /// copied unchanged.
        /// </summary>
        private void CopyPropertiesFrom(GeneralPanel3DBase origPanel, TransformationInfo transInfo)
        {
            Outside = transInfo.TransformRelativeVector(origPanel.Outside);
            FunctionType = origPanel.FunctionType;
            FunctionTypeLevel2 = origPanel.FunctionTypeLevel2;
            IsWaterTight.Value = origPanel.IsWaterTight.Value;
            Symmetry.Value = origPanel.Symmetry.Value;
        }

        /// <summary>
        /// A null transformation becomes a default TransformationInfo. The rest of the copy depends
        /// on whether the original and this panel are transformed panels.
        /// </summary>
        public virtual void CopyFrom(GeneralPanel3DBase origPanel, TransformationInfo transInfo, ICopyMappings mapping = null)
        {
            var origTransformedPanel = origPanel as IGeneralPanel3DTransformed;
            var newTransformedPanel = this as IGeneralPanel3DTransformed;

            if (transInfo == null)
            {
                transInfo = new TransformationInfo();
            }

            // Copying a plain panel into a transformed one makes the original the reference panel.
            // The axis and modification come from the transformation, and only the chosen axis
            // gets the transformation value. The surface is then built from the reference and the
            // handlers are hooked up.
            if (origTransformedPanel == null && newTransformedPanel != null)
            {
                newTransformedPanel.ReferencePanel.Axis = transInfo.Axis;
                newTransformedPanel.ReferencePanel.Modification = transInfo.Modification;
                newTransformedPanel.ReferencePanel.Panel = origPanel;

                if (transInfo.Axis == EnumIntersectPlane.X)
                {
                    newTransformedPanel.ReferencePanel.ValueX =
                        new LengthParameter(transInfo.TransformationValue);
                }
                else if (transInfo.Axis == EnumIntersectPlane.Y)
                {
                    newTransformedPanel.ReferencePanel.ValueY =
                        new LengthParameter(transInfo.TransformationValue);
                }
                else if (transInfo.Axis == EnumIntersectPlane.Z)
                {
                    newTransformedPanel.ReferencePanel.ValueZ =
                        new LengthParameter(transInfo.TransformationValue);
                }

                CopyFromCore(origPanel, transInfo, mapping);
                CreateSurface_TransformedPanel();
                SetGeneralPanelCollectionChangedMethods();
            }
            else if (origTransformedPanel != null && newTransformedPanel != null)
            {
                // Copying a transformed panel repoints the new reference at the mapped copy of the
                // original's reference. Without a mapping or a mapped copy the reference fields
                // stay as they were. The axis value is copied as its expression, not as a computed
                // number.
                var refPanel = mapping?.GetCopy<GeneralPanel3DBase>(origTransformedPanel.ReferencePanel.Panel.Value);

                if (refPanel != null)
                {
                    newTransformedPanel.ReferencePanel.Axis = origTransformedPanel.ReferencePanel.Axis;
                    newTransformedPanel.ReferencePanel.Modification =
                        origTransformedPanel.ReferencePanel.Modification;
                    newTransformedPanel.ReferencePanel.Panel = refPanel;

                    if (origTransformedPanel.ReferencePanel.Axis == EnumIntersectPlane.X)
                    {
                        newTransformedPanel.ReferencePanel.ValueX = new LengthParameter(
                            origTransformedPanel.ReferencePanel.ValueX.Expression);
                    }
                    else if (origTransformedPanel.ReferencePanel.Axis == EnumIntersectPlane.Y)
                    {
                        newTransformedPanel.ReferencePanel.ValueY = new LengthParameter(
                            origTransformedPanel.ReferencePanel.ValueY.Expression);
                    }
                    else if (origTransformedPanel.ReferencePanel.Axis == EnumIntersectPlane.Z)
                    {
                        newTransformedPanel.ReferencePanel.ValueZ = new LengthParameter(
                            origTransformedPanel.ReferencePanel.ValueZ.Expression);
                    }
                }

                CopyFromCore(origPanel, transInfo, mapping);
            }
            else
            {
                CopyFromCore(origPanel, transInfo, mapping);
            }
        }

        /// <summary>
        /// Always creates GeneralPanelTransformed children and copies every node of the original's
        /// first general panel, so the original needs at least one general panel. The original then
        /// writes its parameter copies into this panel.
        /// </summary>
        private void CopyFromCore(GeneralPanel3DBase origPanel, TransformationInfo transInfo,
            ICopyMappings mapping = null)
        {
            CopyPropertiesFrom(origPanel, transInfo);
            CopyGeneralPanelsFrom<GeneralPanelTransformed>(origPanel, transInfo);

            CopyNodesAndSegmentsFrom(origPanel, transInfo, 0,
                origPanel.GeneralPanels[0].UVNodes.Count, mapping);

            origPanel.CreateParametersCopiesTo(this, transInfo, mapping);
        }

        public void CopyFrom(GeneralPanel3DBase origPanel, ICopyMappings mapping = null)
        {
            // Copies the full node range of the original's first general panel.
            CopyFrom(origPanel, 0, origPanel.GeneralPanels[0].UVNodes.Count, mapping);
        }

        /// <summary>
        /// Uses plain GeneralPanel children and an identity transformation. Parameter sets are
        /// copied only when the range covers all nodes: with 5 nodes, range 0 to 5 copies them and
        /// range 1 to 4 does not. Nodes and segments are copied last.
        /// </summary>
        public virtual void CopyFrom(GeneralPanel3DBase origPanel, int indexStartIncluding, int indexEndExcluding,
            ICopyMappings mapping = null)
        {
            var transInfo = new TransformationInfo();

            CopyPropertiesFrom(origPanel, transInfo);
            CopyGeneralPanelsFrom<GeneralPanel>(origPanel, transInfo);

            if (indexStartIncluding == 0 && origPanel.GeneralPanels.Any() &&
                indexEndExcluding == origPanel.GeneralPanels[0].UVNodes.Count)
            {
                origPanel.CreateParametersCopiesTo(this, transInfo, mapping);
            }

            CopyNodesAndSegmentsFrom(origPanel, transInfo, indexStartIncluding, indexEndExcluding, mapping);
        }

        /// <summary>
        /// One undo transaction. Every general panel is reversed while data flow is suspended and
        /// geometry building is held back. Geometry is then rebuilt once, and the scantlings panel,
        /// if any, is reversed to match.
        /// </summary>
        public void Reverse()
        {
            using (var t = BeginUndoScope($"{ScriptableName}.{nameof(Reverse)}()"))
            {
                using (new SuspendDataFlowServiceScope(true))
                {
                    using (new SuspendBuildGeometryScope(this))
                    {
                        foreach (var panel in GeneralPanels)
                        {
                            panel.Reverse();
                        }
                    }
                }

                BuildGeometry(GeometryAsyncService.Service);
                ScantlingsPanel?.Reverse();

                t.Complete();
            }
        }

        /// <summary>
        /// Empty hooks for subclasses that need mirroring adjustments.
        /// </summary>
        public virtual void UpdateAfterMirroringIfInCentreLine(ICopyMappings mapping)
        {
        }

        public virtual void UpdateAfterUnMirroringIfInCentreLine()
        {
        }

        public void DeleteGeometryConcepts()
        {
            foreach (var generalPanel in GeneralPanels)
            {
                generalPanel.DeleteGeometryConcepts();
            }
        }

        /// <summary>
        /// Only the first general panel's nodes are deleted, with the snap-reference option passed
        /// on. Geometry concepts are then removed from every general panel and the geometry
        /// cleared, all while building is held back.
        /// </summary>
        public void DeleteAllNodes(bool updateSnapReferences = true)
        {
            using (new SuspendBuildGeometryScope(this))
            {
                var generalPanel = GeneralPanels.FirstOrDefault();
                generalPanel?.DeleteUVNodes(updateSnapReferences);

                foreach (var gp in GeneralPanels)
                {
                    gp.DeleteGeometryConcepts();
                }

                ClearGeometry();
            }
        }

        /// <summary>
        /// Works on the first general panel with data flow suspended. panelDeleted is true when
        /// this panel no longer has a parent part afterwards, meaning the operation detached it.
        /// </summary>
        public List<GeneralPanel3DBase> DeleteOverlappingSegments(out bool panelDeleted)
        {
            panelDeleted = false;
            if (!GeneralPanels.Any())
            {
                return new List<GeneralPanel3DBase>();
            }

            List<GeneralPanel3DBase> removedPanels;
            using (new SuspendDataFlowServiceScope())
            {
                removedPanels = GeneralPanels[0].DeleteOverlappingSegments();
            }

            panelDeleted = ParentPart == null;
            return removedPanels;
        }

        /// <summary>
        /// Nothing changes when the outside is unset or the first panel has no nodes. If any
        /// original face in [iNodeStart, iNodeEnd) still has exactly this outside, it stays valid.
        /// Otherwise a new axis direction is picked.
        /// </summary>
        public void AdjustOutsideAfterBeingCopiedAndCut(GeneralPanel3DBase original, int iNodeStart, int iNodeEnd)
        {
            if (Outside == default(Vector3DS) || !GeneralPanels.Any() || !GeneralPanels[0].UVNodes.Any())
            {
                return;
            }

            for (var j = iNodeStart; j < iNodeEnd; j++)
            {
                if (original.Surface.Faces[j].Outside == this.Outside)
                {
                    // The old general panel is referencing the same set of faces and the outside
                    // direction is still valid, and should not be changed
                    return;
                }
            }

            FindReasonableOutsideBasedOnFaces(original, iNodeStart, iNodeEnd);
        }

        /// <summary>
        /// Starts from the original outside at infinite angle, so an empty range simply keeps the
        /// original outside. For each face, the closest of the six axis directions wins. A face
        /// outside of (0.6, 0.8, 0) has a smaller angle to +Y (cosine 0.8) than to +X (cosine 0.6),
        /// so +Y is chosen.
        /// </summary>
        private void FindReasonableOutsideBasedOnFaces(GeneralPanel3DBase original, int iNodeStart, int iNodeEnd)
        {
            var faceWithMinimumAngle = new Tuple<Vector3DS, double>(original.Outside, double.PositiveInfinity);

            var basicDirections = new List<Vector3DS>()
            {
                new Vector3DS(1.0, 0.0, 0.0),
                new Vector3DS(-1.0, 0.0, 0.0),
                new Vector3DS(0.0, 1.0, 0.0),
                new Vector3DS(0.0, -1.0, 0.0),
                new Vector3DS(0.0, 0.0, 1.0),
                new Vector3DS(0.0, 0.0, -1.0)
            };

            // based on the faces in the original panel within the range, take the basic direction closest to their outside direction
            for (int i = iNodeStart; i < iNodeEnd /* intentionally excluding last index */; i++)
            {
                var face = original.Surface.Faces[i];
                foreach (var direction in basicDirections)
                {
                    var angle = Vector3D.AngleBetween(face.Outside, direction);
                    if (angle < faceWithMinimumAngle.Item2)
                    {
                        faceWithMinimumAngle = new Tuple<Vector3DS, double>(direction, angle);
                    }
                    else if (Math.Abs(angle - faceWithMinimumAngle.Item2) < Tolerance.Snap1D)
                    {
                        // Prioritize the original general panel outside, so that outside is less likely to change if not necessary 
                        if (direction == original.Outside)
                        {
                            faceWithMinimumAngle = new Tuple<Vector3DS, double>(direction, angle);
                        }
                    }
                }
            }

            // The winner is the best direction over all faces in the range, not a per-face result.
            this.Outside = faceWithMinimumAngle.Item1;
        }

        /// <summary>
        /// True as soon as any general panel reports an overlap with existing segments.
        /// </summary>
        public bool DoesPanelOverlapExistingPanels()
        {
            foreach (var panel in GeneralPanels)
            {
                if (panel.DoesPanelOverlapExistingSegments())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Also drops every general panel's curve, so GetCurve returns null until geometry is
        /// rebuilt.
        /// </summary>
        protected override void ClearGeometry()
        {
            base.ClearGeometry();

            foreach (var panel in GeneralPanels)
            {
                panel.Curve = null;
            }
        }

        /// <summary>
        /// The generic version gives every set the same scriptable name suffix "_Parameters". If
        /// Parameters is still empty at this point the set is named "Parameters"; otherwise the
        /// first set is renamed "Parameters0" and the new one takes the current count as its
        /// number.
        /// </summary>
        public T CreateParameterSet<T>()
            where T : CrossSectionParameterBase
        {
            var child = CreateChild<T>(ScriptableName + "_Parameters", "Geometry", false);
            if (Parameters.Count == 0)
            {
                child.Name = "Parameters";
            }
            else
            {
                Parameters[0].Name = "Parameters0";
                child.Name = "Parameters" + Parameters.Count;
            }

            return child;
        }

        /// <summary>
        /// Same naming rule as the generic version, but the scriptable name carries "_ParameterSet"
        /// and the current count.
        /// </summary>
        public CrossSectionParameterBase CreateParameterSet()
        {
            var child = CreateChild<CrossSectionParameterBase>(ScriptableName + "_ParameterSet" + Parameters.Count, "Geometry", false);
            if (Parameters.Count == 0)
            {
                child.Name = "Parameters";
            }
            else
            {
                Parameters[0].Name = "Parameters0";
                child.Name = "Parameters" + Parameters.Count;
            }

            return child;
        }

        /// <summary>
        /// Regenerates inside an undo transaction with data flow suspended, then notifies
        /// dependents. Exceptions are logged, written to the console and swallowed after starting a
        /// "Geometry" update, so callers never see them.
        /// </summary>
        public void RegenerateFromParameters()
        {
            try
            {
                using (var trans = BeginUndoScope($"{ScriptableName}.{nameof(RegenerateFromParameters)}();"))
                {
                    using (new SuspendDataFlowServiceScope(true))
                    {
                        RegenerateFromParametersTypeSpecific();
                    }

                    trans.Complete();
                }

                UpdateDependentGeometry();
            }
            catch (Exception ex)
            {
                DataFlowService.Service.BeginUpdate("Geometry");
                Console.WriteLine(ex.Message);
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The entry is told that this panel changed before the asynchronous "Geometry" update is
        /// queued, so the update sees this panel as a changed source.
        /// </summary>
        private void UpdateDependentGeometry()
        {
            var entry = DataFlowEntry as DataFlowEntry;
            entry?.NotifyChanged(this);

            DataFlowService.Service.UpdateAsync("Geometry");
        }

        /// <summary>
        /// Only the first parameter set drives regeneration; any further sets are ignored here.
        /// </summary>
        protected virtual void RegenerateFromParametersTypeSpecific()
        {
            if (!Parameters.Any())
            {
                return;
            }

            Parameters.FirstOrDefault()?.RegenerateFromParameters(this);
        }

        /// <summary>
        /// Sealed dispatcher. Non-transformed panels go straight to the subtype build. A
        /// transformed panel that uses a valid reference with unchanged limits copies the reference
        /// surface. One with a valid reference but changed limits builds locally with the reference
        /// flag set, and any other transformed panel builds locally with the flag cleared.
        /// Exceptions are logged, with the inner message when present, and not rethrown.
        /// </summary>
        protected sealed override void BuildGeometryTypeSpecific()
        {
            try
            {
                var transformedPanel = this as IGeneralPanel3DTransformed;

                if (transformedPanel == null)
                {
                    BuildGeometrySubTypeSpecific();
                    return;
                }

                // This is a reference panel

                // Valid reference panel, and no limit change, the surface does get a valid surface from reference surface
                if (transformedPanel.UseReferenceSurface.Value &&
                    transformedPanel.IsReferencePanelValid() &&
                    AreLimitsUnchanged())
                {
                    CreateSurface_TransformedPanel();
                    SetGeneralPanelCollectionChangedMethods();
                    return;
                }

                // Valid reference panek, but the limit is changed => Make local geometry 
                if (transformedPanel.UseReferenceSurface.Value &&
                    transformedPanel.IsReferencePanelValid() &&
                    !AreLimitsUnchanged())
                {
                    _useReferenceGeneralPanel = true;

                    BuildGeometrySubTypeSpecific();
                    return;
                }

                // not valid reference panel so the panel need to make local geometry
                _useReferenceGeneralPanel = false;
                BuildGeometrySubTypeSpecific();
            }
            catch (Exception ex)
            {
                var innerException = ex.InnerException;
                if (innerException != null)
                {
                    LogService.Error(
                        MethodBase.GetCurrentMethod() + " => " + ex.Message + " - Inner Exception: " +
                        innerException.Message);
                }
                else
                {
                    LogService.Error(MethodBase.GetCurrentMethod() + " => " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Same three-way choice as the build, but the reference surface is copied only when the
        /// triggering sources include the reference panel, one of its X, Y or Z values, or the
        /// use-reference flag. Because &amp;&amp; binds tighter than ||, the HasValue check guards
        /// only the first Contains.
        /// </summary>
        protected sealed override void PerformActionTypeSpecific(IDataFlowSource[] sourceArray)
        {
            var transformedPanel = this as IGeneralPanel3DTransformed;
            if (transformedPanel == null)
            {
                PerformActionSubTypeSpecific();
                return;
            }

            // This is a reference panel

            // Valid reference panel, no limit change and input for rebuilding geometry included in the ref panel configuration.
            // The surface does not need to build the geometry, but just copy it from reference surface
            if (transformedPanel.UseReferenceSurface.Value &&
                transformedPanel.IsReferencePanelValid() &&
                AreLimitsUnchanged())
            {
                if (transformedPanel.ReferencePanel.Panel.HasValue &&
                    sourceArray.Contains(transformedPanel.ReferencePanel.Panel.Value) ||
                    sourceArray.Contains(transformedPanel.ReferencePanel.ValueX) ||
                    sourceArray.Contains(transformedPanel.ReferencePanel.ValueY) ||
                    sourceArray.Contains(transformedPanel.ReferencePanel.ValueZ) ||
                    sourceArray.Contains(transformedPanel.UseReferenceSurface))
                {
                    CreateSurface_TransformedPanel();
                    return;
                }
            }

            // Valid reference panek, but the limit is changed => Make local geometry 
            if (transformedPanel.UseReferenceSurface.Value &&
                transformedPanel.IsReferencePanelValid() &&
                !AreLimitsUnchanged())
            {
                _useReferenceGeneralPanel = true;
                PerformActionSubTypeSpecific();
                return;
            }

            // not valid reference panel so the panel need to make local geometry
            _useReferenceGeneralPanel = false;
            PerformActionSubTypeSpecific();
        }

        protected virtual void CreateSurface_TransformedPanel()
        {
        }

        /// <summary>
        /// Prepares this panel for deletion with data flow suspended. Node pairs that hold each
        /// other's only master-slave link are deleted first. A referenced panel is reset to PandS
        /// symmetry. Each remaining node hands over its slaves and drops its master, and finally
        /// snap references naming this panel are cleared.
        /// </summary>
        public void ManageNodeReferencesBeforeDeleting(IReadOnlyList<GeneralPanel3DBase> panelsToIgnore = null)
        {
            var uvNodesToDelete = GetAllNodesWithOneSlaveAndNodesThatAreOnlySlave();

            using (new SuspendDataFlowServiceScope())
            {
                foreach (var nodesToDelete in uvNodesToDelete)
                {
                    nodesToDelete.Item1.DeleteUVNode(nodesToDelete.Item2, false, false, true);
                }

                var transformedPanel = this as IGeneralPanel3DTransformed;
                if (transformedPanel != null)
                {
                    if (transformedPanel.ReferencePanel.Panel.HasValue)
                    {
                        transformedPanel.ReferencePanel.Panel.Value.Symmetry.Value = EnumSymmetry.PandS;
                    }
                }

                foreach (var uvNode in GetNodes())
                {
                    uvNode.ManageSlaveNodesWhenDeletingMaster(panelsToIgnore);
                    uvNode.ClearMaster();
                }

                ClearSnapReferenceOnNodesToThis();
            }
        }

        /// <summary>
        /// Scans the first general panel. A node with exactly one slave adds itself and that slave.
        /// A node whose master has exactly one slave adds the master. The list can hold the same
        /// node more than once.
        /// </summary>
        private IEnumerable<Tuple<GeneralPanel, UVNode>> GetAllNodesWithOneSlaveAndNodesThatAreOnlySlave()
        {
            var uvNodesToBeDeleted = new List<Tuple<GeneralPanel, UVNode>>();

            foreach (var uvNode in GeneralPanels[0].UVNodes)
            {
                var slaveNodes = uvNode.GetSlaves();
                if (slaveNodes.Count == 1)
                {
                    uvNodesToBeDeleted.Add(new Tuple<GeneralPanel, UVNode>(uvNode.ParentPanel, uvNode));
                    uvNodesToBeDeleted.Add(new Tuple<GeneralPanel, UVNode>(slaveNodes.First().ParentPanel,
                        slaveNodes.First()));
                }

                if (uvNode.MasterNode.HasValue)
                {
                    if (uvNode.MasterNode.Value.GetSlaves().Count == 1)
                    {
                        uvNodesToBeDeleted.Add(new Tuple<GeneralPanel, UVNode>(uvNode.MasterNode.Value.ParentPanel,
                            uvNode.MasterNode.Value));
                    }
                }
            }

            return uvNodesToBeDeleted;
        }

        /// <summary>
        /// False as soon as any node connects to a transformed panel that no longer uses its
        /// reference surface; true when no nodes exist.
        /// </summary>
        protected virtual bool AreLimitsUnchanged()
        {
            foreach (var generalPanel in GeneralPanels)
            {
                foreach (var uvNode in generalPanel.UVNodes)
                {
                    var snapPanel = uvNode.FindConnectedTransformedPanel();
                    if (snapPanel != null && !snapPanel.UseReferenceSurface.Value)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Applies only when both sides have exactly two general panels. Panels are compared by
        /// index, needing equal planes and location values within Snap1D; a swapped order counts as
        /// unequal.
        /// </summary>
        public bool AreGeneralPanelLocationsEqual(GeneralPanel3DBase otherPanel)
        {
            return otherPanel != null &&
                   GeneralPanels.Count == 2 &&
                   otherPanel.GeneralPanels.Count == 2 &&
                   GeneralPanels[0].LocationPlane == otherPanel.GeneralPanels[0].LocationPlane &&
                   GeneralPanels[1].LocationPlane == otherPanel.GeneralPanels[1].LocationPlane &&
                   Math.Abs(GeneralPanels[0].LocationPlaneValue.ValueInMeter -
                            otherPanel.GeneralPanels[0].LocationPlaneValue.ValueInMeter) < Tolerance.Snap1D &&
                   Math.Abs(GeneralPanels[1].LocationPlaneValue.ValueInMeter -
                            otherPanel.GeneralPanels[1].LocationPlaneValue.ValueInMeter) < Tolerance.Snap1D;
        }

        /// <summary>
        /// Needs at least two general panels on each side and at least one plane type shared by
        /// some pair of them. The first and last sorted locations must then lie within the other's
        /// first and last, widened by Snap1D. A span of 10 to 20 inside 5 to 25 gives true, while 4
        /// to 20 gives false.
        /// </summary>
        public bool IsGeneralPanelLocationsEqualToOrInside(GeneralPanel3DBase otherPanel)
        {
            if (otherPanel != null && GeneralPanels.Count >= 2 && otherPanel.GeneralPanels.Count >= 2 &&
                !GeneralPanels.All(gp => otherPanel.GeneralPanels.All(gpOther => gp.LocationPlane != gpOther.LocationPlane)))
            {
                var genPanels = GeneralPanelsSorted;
                var otherGeneralPanels = otherPanel.GeneralPanelsSorted;

                return genPanels[0].LocationPlaneValue.ValueInMeter >
                       otherGeneralPanels[0].LocationPlaneValue.ValueInMeter - Tolerance.Snap1D &&
                       genPanels[genPanels.Count - 1].LocationPlaneValue.ValueInMeter <
                       otherGeneralPanels[otherGeneralPanels.Count - 1].LocationPlaneValue.ValueInMeter + Tolerance.Snap1D;
            }

            return false;
        }

        /// <summary>
        /// A panel nested in a MultiGeneralPanel3D takes its menu texts from that parent.
        /// </summary>
        public string GetDeleteSegmentText()
        {
            var parent = this.GetParent() as MultiGeneralPanel3D;
            if (parent != null)
            {
                return parent.GetDeleteSegmentText();
            }

            return "Delete segment";
        }

        public string GetDeleteSegmentsText()
        {
            var parent = this.GetParent() as MultiGeneralPanel3D;
            if (parent != null)
            {
                return parent.GetDeleteSegmentsText();
            }

            return "Delete segments";
        }

        /// <summary>
        /// Every general panel needs at least two nodes and at least one segment. A panel with no
        /// general panels counts as valid.
        /// </summary>
        public bool IsValid()
        {
            foreach (var panel in GeneralPanels)
            {
                if (panel.UVNodes.Count < 2 || !panel.UVSegments.Any())
                {
                    return false;
                }
            }

            return true;
        }

        public override string ToString()
        {
            return base.ToString() + " - " + Name;
        }

        /// <summary>
        /// Warns for each first-panel node whose connection info exists but reports a failed snap.
        /// The warning names the first intersecting surface and gives U and V in whole millimetres,
        /// formatted with the invariant culture so the log reads the same on every locale.
        /// </summary>
        protected void ValidateSnapPanelsAndLogErrors()
        {
            if (GeneralPanels.Count <= 0)
            {
                return;
            }

            foreach (var node in GeneralPanels[0].UVNodes)
            {
                var curvePoint = node.CurvePoint;
                if (curvePoint?.ConnectionNodeSurfaceInfo != null && !curvePoint.ConnectionNodeSurfaceInfo.IsSnapSuccessful)
                {
                    var snapPanel = curvePoint.ConnectionNodeSurfaceInfo.IntersectingSurfaces.FirstOrDefault();
                    LogService.Warning(Constants.LogServiceModellingCategory,
                        $"Geometry error on {Name}: Not able to snap the point ({node.UPos.ValueInMillimeter.ToString("0", CultureInfo.InvariantCulture)}, {node.VPos.ValueInMillimeter.ToString("0", CultureInfo.InvariantCulture)}) to the panel {snapPanel?.DisplayName}");
                }
            }
        }

        /// <summary>
        /// Any other surface concept is a valid snap target; this panel itself and non-surface
        /// objects are not.
        /// </summary>
        public bool AllowSnappingTo(IObjectSnappableTo otherObject)
        {
            var other = otherObject as SurfaceConceptBase;
            return other != null && other != this;
        }

        /// <summary>
        /// A null context returns null, not an empty sequence.
        /// </summary>
        public IEnumerable<IObjectSnappableTo> GetAllowedSnapObjects(IObjectSnappingContext context)
        {
            if (context == null)
            {
                return null;
            }

            return context.GetSurfacesToSnapTo().Where(s => s != this);
        }

        /// <summary>
        /// Each CreateNode overload wraps its input in a different data type and passes it to the
        /// first general panel; with no general panels it does nothing.
        /// </summary>
        public void CreateNode(string u, string v, bool splitAtIntersectingGeometry)
        {
            if (GeneralPanels.Count > 0)
            {
                GeneralPanels[0].CreateNode(new UVNodeCoordinateInputData(u, v, false), splitAtIntersectingGeometry);
            }
        }

        public void CreateNode(string u, string v, IObjectSnappableTo snapU, IObjectSnappableTo snapV, bool splitAtIntersectingGeometry, bool updateModel)
        {
            if (GeneralPanels.Count > 0)
            {
                GeneralPanels[0].CreateNode(new UVNodeSnapData(u, v, snapU, snapV), splitAtIntersectingGeometry, updateModel);
            }
        }

        public void CreateNode(UVNode snapNode, bool splitAtIntersectingGeometry)
        {
            if (GeneralPanels.Count > 0)
            {
                GeneralPanels[0].CreateNode(new UVNodeMasterNodeData(snapNode), splitAtIntersectingGeometry);
            }
        }

        /// <summary>
        /// The radius arrives as a script value and is converted first; only the first general
        /// panel's segments in the given index range change.
        /// </summary>
        public void SetRadiusOnSegments(int segIndexStart, int segIndexEnd, object radius)
        {
            var val = GeometryScriptCommandsBase.CoordinateConverter(radius);
            GeneralPanels.FirstOrDefault()?.SetRadius(segIndexStart, segIndexEnd, val);
        }

        public string GetPositionAndWatertightString(UVSegment segment)
        {
            return ParentPart?.GetPositionAndWatertightString(segment);
        }

        /// <summary>
        /// The reference normal is taken before the action runs, either as given or as the first
        /// face's outside. An undefined outside is cleared on the surface first. After the action,
        /// an explicit Outside2D is left alone; otherwise the direction may be flipped to match the
        /// reference.
        /// </summary>
        public void PreserveOutsideDuringGeometryOperation(Action geometryAction, Vector3D? referenceNormalVector = null)
        {
            if (geometryAction == null)
            {
                return;
            }

            var referenceNormal = referenceNormalVector ?? Surface.Faces.FirstOrDefault()?.Outside;

            if (!IsOutsideDefined())
            {
                Surface.Outside = default(Vector3DS);
            }

            geometryAction.Invoke();

            if (Outside2D != default(OutsideDirections2D))
            {
                return;
            }

            AdjustOutsideVectorIfNeeded(referenceNormal);
        }

        /// <summary>
        /// Acts only when the first face's new outside is more than 90 away from the reference,
        /// meaning it flipped. The side comes from crossing the first curve segment with the
        /// reference normal. A +X segment with a +Z normal gives (0, -1, 0), so if the plane's
        /// coordinate is Y the side is Left.
        /// </summary>
        private void AdjustOutsideVectorIfNeeded(Vector3D? referenceNormal)
        {
            if (referenceNormal == null)
            {
                return;
            }

            var outside = Surface.Faces.FirstOrDefault()?.Outside;
            if (outside == null)
            {
                return;
            }

            if (Vector3D.AngleBetween(outside.Value, referenceNormal.Value) > 90.0)
            {
                // need to switch between CCW and CW
                var vector = Vector3D.CrossProduct(GeneralPanels[0].Curve.CurvePoints[1].Point3D - GeneralPanels[0].Curve.CurvePoints[0].Point3D, referenceNormal.Value);
                var component = vector.GetComponent(GeneralPanels[0].LocationPlane.ToEnumCoordinate());
                var currentOutsideDirection = component > 0 ? OutsideDirections2D.Right : OutsideDirections2D.Left;
                Outside2D = currentOutsideDirection;
                Surface.Outside2D = Outside2D;

                // update surface
                Surface.SetLocalOutsideVectors();
            }
        }

        /// <summary>
        /// The interface's scriptable name reads and writes the base concept's ScriptableName.
        /// </summary>
        string ICrossSectionPanel.ScriptableName
        {
            get => base.ScriptableName;
            set => base.ScriptableName = value;
        }
    }
}
