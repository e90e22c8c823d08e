/*
 * Represents one editable point of a panel outline in the panel's own U/V plane and turns it into
 * a 3D curve point. SetProperties reads the U/V parameters, coordinate types, knuckle flag and
 * snap targets, and fills CurvePoint with a position and snapping information for the surface
 * builder. Nodes on different panels can be joined as master and slaves: a slave's GUI properties
 * read and write the master, and the MasterNode setter keeps the master's slave list and the
 * data-flow references in step. Edits from the UI or scripts run inside undo scopes and data-flow
 * suspension scopes, then request a "Geometry" update or call UpdateModel, which collects every
 * panel the node touches. On master-slave panels, OtherNodes pairs this node with the node at the
 * same index in each sibling panel, and most setters copy a change to those nodes as well.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using QuantityTypes;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// Properties marked XmlIgnore are views computed at run time. The expression, fallback-value
    /// and snap-name properties carry the node's editable state.
    /// </summary>
    [Serializable]
    public class UVNode : Concept, IPoint2D, IValidate
    {
        /// <summary>
        /// Sentinel name meaning "no snap object". SnapPanelUDefined and SnapPanelVDefined treat it
        /// like a blank name, and the default combo box item is stored under this key in
        /// intersectingPanels.
        /// </summary>
        public static string SnapPanelDefault = "<none>";
        public string Name { get; set; }

        /// <summary>
        /// An invalid state may be ignored if the master node, any slave or this node itself allows
        /// it. Only OutOfBounds can be waived (see CanIgnoreValidityOnNode), so every other
        /// validation kind returns false for the whole group.
        /// </summary>
        public bool CanIgnoreValidity(EnumValidation validation)
        {
            if (MasterNode.HasValue)
            {
                if (MasterNode.Value.CanIgnoreValidityOnNode(validation))
                    return true;
            }
            if (GetSlaves().Any(s => s.CanIgnoreValidityOnNode(validation)))
                return true;

            return CanIgnoreValidityOnNode(validation);
        }

        /// <summary>
        /// OutOfBounds is waived for nodes in AnyOtherTypeWhichFits edit mode and for nodes whose
        /// 3D panel has the EquivalentSubmergedPlanarSurface function type. ParentPanel3D is
        /// dereferenced here, so it must be set whenever the edit-mode check does not already
        /// return.
        /// </summary>
        private bool CanIgnoreValidityOnNode(EnumValidation validation)
        {
            if (validation != EnumValidation.OutOfBounds)
                return false;
            if (EditableMode == EditModeEnum.AnyOtherTypeWhichFits)
                return true;
            if (ParentPanel3D.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.EquivalentSubmergedPlanarSurface)
                return true;
            return false;
        }

        [XmlIgnore]
        public EnumValidation Validity { get; set; }

        /// <summary>
        /// Created lazily by the CurvePoint property. IsCurvePointDefined lets callers test for it
        /// without creating one.
        /// </summary>
        private CurvePoint curvePoint;

        [XmlIgnore]
        public CurvePoint CurvePoint => curvePoint ??= new CurvePoint();

        public bool IsCurvePointDefined() => curvePoint != null;

        private bool _isHighlighted;

        [XmlIgnore]
        public bool IsHighlighted
        {
            get => _isHighlighted;
            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            set
            {
                _isHighlighted = value;
                RaisePropertyChanged(() => IsHighlighted);
            }
        }

        /// <summary>
        /// Backing relational properties for the coordinate type of each axis; Init sets both to
        /// Global. Global makes UPos/VPos absolute, while FromPrevious and FromNext make them
        /// offsets from a neighbouring node's curve point, as computed in SetProperties.
        /// </summary>
        private RelationalProperty<EnumParameter<EnumCoordinateType>> _coordinateTypeU;
        private RelationalProperty<EnumParameter<EnumCoordinateType>> _coordinateTypeV;

        /// <summary>
        /// Wraps the parameter lazily in a RelationalProperty keyed by the field name.
        /// CoordinateTypeU and CoordinateTypeV are plain accessors over these parameters and skip
        /// the CanSetCoordinateType check that the GUI setters apply.
        /// </summary>
        public EnumParameter<EnumCoordinateType> CoordinateTypeUProperty => (_coordinateTypeU ??= new RelationalProperty<EnumParameter<EnumCoordinateType>>(this, nameof(_coordinateTypeU), CreateParameter<EnumParameter<EnumCoordinateType>>)).Value;
        public EnumCoordinateType CoordinateTypeU { get => CoordinateTypeUProperty.Value; set => CoordinateTypeUProperty.Value = value; }
        public EnumParameter<EnumCoordinateType> CoordinateTypeVProperty => (_coordinateTypeV ??= new RelationalProperty<EnumParameter<EnumCoordinateType>>(this, nameof(_coordinateTypeV), CreateParameter<EnumParameter<EnumCoordinateType>>)).Value;
        public EnumCoordinateType CoordinateTypeV { get => CoordinateTypeVProperty.Value; set => CoordinateTypeVProperty.Value = value; }


        /// <summary>
        /// GUI view of the U coordinate type. A slave shows and edits its master's value, so the
        /// group keeps one setting. The setter goes through SetCoordinateTypeUExpression, which
        /// silently ignores values that CanSetCoordinateType rejects and copies to sibling panels
        /// only when the panel is a master-slave panel.
        /// </summary>
        [XmlIgnore]
        public EnumCoordinateType CoordinateTypeUGUIExpression
        {
            get => MasterNode.HasValue ? MasterNode.Value._coordinateTypeU.Value.Value : _coordinateTypeU.Value.Value;
            set
            {
                if (MasterNode.HasValue)
                {
                    MasterNode.Value.CoordinateTypeUGUIExpression = value;
                    return;
                }

                SetCoordinateTypeUExpression(value, ParentPanel.IsMasterSlavePanels);
            }
        }

        /// <summary>
        /// Same as the U variant, for the V axis. CanSetCoordinateType inspects both axes of the
        /// neighbours, whichever axis is being set.
        /// </summary>
        [XmlIgnore]
        public EnumCoordinateType CoordinateTypeVGUIExpression
        {
            get => MasterNode.HasValue ? MasterNode.Value._coordinateTypeV.Value.Value : _coordinateTypeV.Value.Value;
            set
            {
                if (MasterNode.HasValue)
                {
                    MasterNode.Value.CoordinateTypeVGUIExpression = value;
                    return;
                }

                SetCoordinateTypeVExpression(value, ParentPanel.IsMasterSlavePanels);
            }
        }

        /// <summary>
        /// Returns the nodes at this node's list index in each of the parent panel's other panels,
        /// which assumes the sibling panels hold parallel node lists. Example: for node 3 with two
        /// other panels, the result is their node 3s in OtherPanels order. Without a parent panel
        /// the list is empty.
        /// </summary>
        [XmlIgnore]
        public List<UVNode> OtherNodes
        {
            get
            {
                if (ParentPanel == null)
                    return new List<UVNode>();

                return ParentPanel.OtherPanels.Select(p => p.UVNodes[ParentPanel.UVNodes.IndexOf(this)]).ToList();
            }
        }

        /// <summary>
        /// Decides whether a coordinate type is allowed at this node's position. Global is always
        /// accepted. FromPrevious needs a previous node and FromNext needs a next node, and neither
        /// may point at a node in AnyOtherTypeWhichFits mode. FromPrevious is refused if the
        /// previous node is relative in either direction or the next node uses FromPrevious.
        /// FromNext is refused if the next node is relative in either direction or the previous
        /// node uses FromNext. Each check looks at both axes of the neighbour.
        /// </summary>
        public bool CanSetCoordinateType(EnumCoordinateType value)
        {
            if (value == EnumCoordinateType.Global) return true;
            if (ParentPanel == null) return false;
            // Index of this node in the parent panel, reused by every check below.
            var panel = ParentPanel.UVNodes.IndexOf(this);

            if (value == EnumCoordinateType.FromPrevious && panel == 0)
                return false;
            if (value == EnumCoordinateType.FromNext && ParentPanel.UVNodes.IndexOf(this) == ParentPanel.UVNodes.Count - 1)
                return false;

            if (value == EnumCoordinateType.FromPrevious && panel > 0 &&
                ParentPanel.UVNodes[panel - 1].EditableMode == EditModeEnum.AnyOtherTypeWhichFits)
                return false;
            if (value == EnumCoordinateType.FromNext && panel < ParentPanel.UVNodes.Count - 1 &&
                ParentPanel.UVNodes[panel + 1].EditableMode == EditModeEnum.AnyOtherTypeWhichFits)
                return false;

            // Example: for nodes A, B and C where B's V type is FromPrevious, asking for
            // FromPrevious on C finds B relative and returns false, so C cannot be offset from a
            // node that is itself offset.
            if (value == EnumCoordinateType.FromPrevious && panel > 0)
            {
                if (ParentPanel.UVNodes[panel - 1].CoordinateTypeUProperty.Value == EnumCoordinateType.FromPrevious ||
                    ParentPanel.UVNodes[panel - 1].CoordinateTypeVProperty.Value == EnumCoordinateType.FromPrevious)
                    return false;
            }

            if (value == EnumCoordinateType.FromPrevious && panel < ParentPanel.UVNodes.Count - 1)
            {
                if (ParentPanel.UVNodes[panel + 1].CoordinateTypeUProperty.Value == EnumCoordinateType.FromPrevious ||
                    ParentPanel.UVNodes[panel + 1].CoordinateTypeVProperty.Value == EnumCoordinateType.FromPrevious)
                    return false;
            }

            if (value == EnumCoordinateType.FromPrevious && panel > 0)
            {
                if (ParentPanel.UVNodes[panel - 1].CoordinateTypeUProperty.Value == EnumCoordinateType.FromNext ||
                    ParentPanel.UVNodes[panel - 1].CoordinateTypeVProperty.Value == EnumCoordinateType.FromNext)
                    return false;
            }

            if (value == EnumCoordinateType.FromNext && panel < ParentPanel.UVNodes.Count - 1)
            {
                if (ParentPanel.UVNodes[panel + 1].CoordinateTypeUProperty.Value == EnumCoordinateType.FromNext ||
                    ParentPanel.UVNodes[panel + 1].CoordinateTypeVProperty.Value == EnumCoordinateType.FromNext)
                    return false;
            }

            if (value == EnumCoordinateType.FromNext && panel > 0)
            {
                if (ParentPanel.UVNodes[panel - 1].CoordinateTypeUProperty.Value == EnumCoordinateType.FromNext ||
                    ParentPanel.UVNodes[panel - 1].CoordinateTypeVProperty.Value == EnumCoordinateType.FromNext)
                    return false;
            }

            if (value == EnumCoordinateType.FromNext && panel < ParentPanel.UVNodes.Count - 1)
            {
                if (ParentPanel.UVNodes[panel + 1].CoordinateTypeUProperty.Value == EnumCoordinateType.FromPrevious ||
                    ParentPanel.UVNodes[panel + 1].CoordinateTypeVProperty.Value == EnumCoordinateType.FromPrevious)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Applies a U coordinate type inside one undo scope, and to the same-index nodes of
        /// sibling panels when setAll is true. A rejected value returns before any scope opens, so
        /// nothing is recorded. The Geometry update is requested only after both scopes are
        /// disposed, when all nodes already hold the new type.
        /// </summary>
        private void SetCoordinateTypeUExpression(EnumCoordinateType value, bool setAll)
        {
            if (CanSetCoordinateType(value) == false)
                return;
            using (var undoScope = BeginUndoScope())
            {
                using (new SuspendDataFlowServiceScope())
                {
                    CoordinateTypeUProperty.Value = value;

                    if (setAll)
                    {
                        foreach (UVNode on in OtherNodes)
                        {
                            on.CoordinateTypeUProperty.Value = value;
                        }
                    }

                }

                undoScope.Complete();
            }
            this.GetDataFlowService().UpdateAsync("Geometry");
        }
        /// <summary>
        /// V counterpart of SetCoordinateTypeUExpression, with the same order of scopes and update.
        /// </summary>
        private void SetCoordinateTypeVExpression(EnumCoordinateType type, bool setAll)
        {
            if (CanSetCoordinateType(type) == false)
                return;
            using (var undoScope = BeginUndoScope())
            {
                using (new SuspendDataFlowServiceScope())
                {
                    CoordinateTypeVProperty.Value = type;

                    if (setAll)
                    {
                        foreach (UVNode on in OtherNodes)
                        {
                            on.CoordinateTypeVProperty.Value = type;
                        }
                    }
                }

                undoScope.Complete();
            }
            this.GetDataFlowService().UpdateAsync("Geometry");
        }
        /// <summary>
        /// Lazily created length parameter for the U coordinate. Its meaning depends on
        /// CoordinateTypeU: an absolute position when Global, an offset from a neighbour when
        /// relative. UPosExpression and UPosFallbackValue expose its expression text and its
        /// fallback in metres.
        /// </summary>
        public LengthParameter UPos => (uPos ??= new RelationalProperty<LengthParameter>(this, nameof(UPos), CreateParameter<LengthParameter>)).Value;

        public string UPosExpression
        {
            get => UPos.Expression;
            set => UPos.Expression = value;
        }

        public double UPosFallbackValue
        {
            get => UPos.FallbackValueInMeter;
            set => UPos.FallbackValueInMeter = value;
        }
        /// <summary>
        /// Follows the ShouldSerialize naming pattern, so the XML serializer writes
        /// UPosFallbackValue only when the parameter reports that its fallback needs storing.
        /// </summary>
        public bool ShouldSerializeUPosFallbackValue()
        {
            return UPos.ShouldSerializeFallbackValueInMeter();
        }

        /// <summary>
        /// Created on first access to UPos, which Init performs. TryGetCoordinateAxisU reads this
        /// field directly, so it depends on that first access having happened.
        /// </summary>
        private RelationalProperty<LengthParameter> uPos;

        public LengthParameter VPos => (vPos ??= new RelationalProperty<LengthParameter>(this, nameof(VPos), CreateParameter<LengthParameter>)).Value;

        public string VPosExpression
        {
            get => VPos.Expression;
            set => VPos.Expression = value;
        }

        public double VPosFallbackValue
        {
            get => VPos.FallbackValueInMeter;
            set => VPos.FallbackValueInMeter = value;
        }

        public bool ShouldSerializeVPosFallbackValue()
        {
            return VPos.ShouldSerializeFallbackValueInMeter();
        }

        /// <summary>
        /// Backing field for VPos; TryGetCoordinateAxisV reads it directly.
        /// </summary>
        private RelationalProperty<LengthParameter> vPos;

        /// <summary>
        /// Expression shown in the UI for U; a slave displays and edits its master's expression.
        /// The setter hands the text to SetU, which spreads it to sibling panels and slaves. An
        /// undo scope runs inside a data-flow suspension scope, which is the reverse nesting of
        /// SetCoordinateTypeUExpression, and a Geometry update is requested afterwards.
        /// </summary>
        [XmlIgnore]
        public string UGUIExpression
        {
            get => MasterNode.HasValue ? MasterNode.Value.UPos.Expression : UPos.Expression;
            set
            {
                if (MasterNode.HasValue)
                {
                    MasterNode.Value.UGUIExpression = value;
                    return;
                }

                using (new SuspendDataFlowServiceScope())
                {
                    using (var undoScope = BeginUndoScope())
                    {
                        SetU(value);

                        undoScope.Complete();
                    }
                }

                DataFlowService.Service.UpdateAsync("Geometry");
            }
        }
        /// <summary>
        /// Parameter the UI binds to: the master's UPos for a slave, otherwise this node's own
        /// UPos.
        /// </summary>
        [XmlIgnore]
        public LengthParameter UGUI => MasterNode.HasValue ? MasterNode.Value.UPos : UPos;

        [XmlIgnore]
        public string VGUIExpression
        {
            get => MasterNode.HasValue ? MasterNode.Value.VPos.Expression : VPos.Expression;
            set
            {
                if (MasterNode.HasValue)
                {
                    MasterNode.Value.VGUIExpression = value;
                    return;
                }

                using (new SuspendDataFlowServiceScope())
                {
                    using (var undoScope = BeginUndoScope())
                    {
                        SetV(value);

                        undoScope.Complete();
                    }
                }

                DataFlowService.Service.UpdateAsync("Geometry");
            }
        }

        [XmlIgnore]
        public LengthParameter VGUI => MasterNode.HasValue ? MasterNode.Value.VPos : VPos;

        /// <summary>
        /// Scriptable name of the object the node snaps to along U, or SnapPanelDefault. The setter
        /// drops the data-flow reference of the old target, stores the new name, then adds a
        /// reference for the new target, so the data-flow graph links the node to its current
        /// target. The old reference is kept when U and V name the same object, because V still
        /// depends on it.
        /// </summary>
        public string SnapPanelU
        {
            get => snapPanelU;
            set
            {
                DeleteSnapPanelUDataFlowReference();
                SetValue(ref snapPanelU, value, nameof(SnapPanelU));
                UpdateSnapPanelDataFlowReference(value);
                NotifyChanged();
            }
        }

        public string SnapPanelV
        {
            get => snapPanelV;
            set
            {
                DeleteSnapPanelVDataFlowReference();
                SetValue(ref snapPanelV, value, () => SnapPanelV);
                UpdateSnapPanelDataFlowReference(value);
                NotifyChanged();
            }
        }

        /// <summary>
        /// Both snap names start as the sentinel, meaning no snapping.
        /// </summary>
        private string snapPanelU = SnapPanelDefault;
        private string snapPanelV = SnapPanelDefault;

        /// <summary>
        /// Combo box item for the U snap target. The getter reads the intersectingPanels cache,
        /// which only the IntersectingPanels getter fills, so it returns null until that list has
        /// been built or when the stored name is not in it. The setter ignores null and redirects
        /// slaves to the master. It writes the name to this node and to every same-index node of
        /// the sibling panels, lets the 3D panel react through OnSnapPanelChanged, then requests a
        /// Geometry update outside the scopes.
        /// </summary>
        [XmlIgnore]
        public SnapPanelComboBoxItem SnapPanelUGUIExpression
        {
            get
            {
                if (MasterNode.HasValue)
                    return MasterNode.Value.SnapPanelUGUIExpression;

                if (intersectingPanels.TryGetValue(snapPanelU, out var result) == false)
                    return null;

                return result;
            }
            set
            {
                if (value == null) return;
                if (MasterNode.HasValue)
                {
                    MasterNode.Value.SnapPanelUGUIExpression = value;
                    return;
                }

                using (var undoScope = BeginUndoScope())
                {
                    using (new SuspendDataFlowServiceScope())
                    {
                        SnapPanelU = value.SnapObjectName;

                        // This copy is not gated by IsMasterSlavePanels; it reaches every node
                        // that OtherNodes yields.
                        foreach (UVNode node in OtherNodes)
                        {
                            node.SnapPanelU = value.SnapObjectName;
                        }

                        ParentPanel3D?.OnSnapPanelChanged(this);
                    }

                    undoScope.Complete();
                }

                DataFlowService.Service.UpdateAsync("Geometry");
            }
        }

        /// <summary>
        /// V counterpart of the U snap item. Here undoScope.Complete is called inside the data-flow
        /// suspension scope instead of after it.
        /// </summary>
        [XmlIgnore]
        public SnapPanelComboBoxItem SnapPanelVGUIExpression
        {
            get
            {
                if (MasterNode.HasValue)
                    return MasterNode.Value.SnapPanelVGUIExpression;

                if (intersectingPanels.TryGetValue(snapPanelV, out var result) == false)
                    return null;

                return result;
            }
            set
            {
                if (value == null) return;
                if (MasterNode.HasValue)
                {
                    MasterNode.Value.SnapPanelVGUIExpression = value;
                    return;
                }

                using (var undoScope = BeginUndoScope())
                {
                    using (new SuspendDataFlowServiceScope())
                    {
                        SnapPanelV = value.SnapObjectName;

                        foreach (UVNode node in OtherNodes)
                        {
                            node.SnapPanelV = value.SnapObjectName;
                        }

                        ParentPanel3D?.OnSnapPanelChanged(this);

                        undoScope.Complete();
                    }
                }

                DataFlowService.Service.UpdateAsync("Geometry");
            }
        }

        /// <summary>
        /// The parent panel's snappable ancestor decides whether the target may be used, so
        /// ParentPanel must be set.
        /// </summary>
        public bool IsAllowedToSnapTo(IObjectSnappableTo trySnapTo)
        {
            return ParentPanel.SnappableAncestor.AllowSnappingTo(trySnapTo);
        }

        /// <summary>
        /// Knuckle flag stored as a bool parameter. SetProperties turns it into Knuckle angle codes
        /// on both sides of the curve point, and into Slave codes when it is false.
        /// </summary>
        public BoolParameter IsKnuckle => (_isKnuckle ??= new RelationalProperty<BoolParameter>(this, nameof(IsKnuckle), CreateParameter<BoolParameter>)).Value;

        public string IsKnuckleExpression
        {
            get => IsKnuckle.Expression;
            set => IsKnuckle.Expression = value;
        }

        /// <summary>
        /// Sets the knuckle flag on this node and on the same-index nodes of sibling panels in one
        /// undo scope. With updateModel true, UpdateModel runs while data flow is still suspended.
        /// SetGeometryProperties passes false and calls UpdateModel once itself.
        /// </summary>
        public void SetIsKnuckle(bool value, bool updateModel = true)
        {
            using (var undoScope = BeginUndoScope())
            {
                using (new SuspendDataFlowServiceScope())
                {
                    IsKnuckle.Value = value;
                    foreach (UVNode node in OtherNodes)
                    {
                        node.IsKnuckle.Value = value;
                    }

                    if (updateModel)
                    {
                        UpdateModel();
                    }
                }

                undoScope.Complete();
            }
        }

        private RelationalProperty<BoolParameter> _isKnuckle;

        /// <summary>
        /// Name-to-item cache behind IntersectingPanels and the snap GUI getters. Each
        /// IntersectingPanels read rebuilds it from scratch.
        /// </summary>
        private readonly Dictionary<string, SnapPanelComboBoxItem> intersectingPanels = new Dictionary<string, SnapPanelComboBoxItem>();

        /// <summary>
        /// Builds the snap-target list for the combo boxes, always starting with the default item;
        /// slaves return their master's list. When the node's part is the current 3D model, only
        /// the node's present U and V targets are listed (flagged true), and V is skipped if it
        /// names the same object as U. Otherwise every object the snappable ancestor reports as
        /// referenceable in this node's snap context is listed once by scriptable name, flagged
        /// false.
        /// </summary>
        [XmlIgnore]
        public List<SnapPanelComboBoxItem> IntersectingPanels
        {
            get
            {
                if (MasterNode.HasValue)
                    return MasterNode.Value.IntersectingPanels;

                intersectingPanels.Clear();
                intersectingPanels.Add(SnapPanelDefault, SnapPanelComboBoxItem.CreateDefaultItem());

                if (AncestorPart == PluginWorkspace.CurrentInstance().Current3DModel)
                {
                    if (SnapPanelUDefined())
                    {
                        intersectingPanels.Add(snapPanelU, new SnapPanelComboBoxItem(GetSnapObjectU(), true));
                    }
                    if (SnapPanelVDefined() && !intersectingPanels.ContainsKey(snapPanelV))
                    {
                        intersectingPanels.Add(snapPanelV, new SnapPanelComboBoxItem(GetSnapObjectV(), true));
                    }

                    return intersectingPanels.Values.ToList();
                }

                // A null ancestor or a null result leaves only the default entry.
                IEnumerable<IObjectSnappableTo> objs = SnappableAncestor?
                    .GetReferenceableSnapObjects(GetSnapContext());
                if (objs != null)
                    foreach (IObjectSnappableTo panel in objs)
                    {
                        if (!intersectingPanels.ContainsKey(panel.ScriptableName))
                            intersectingPanels.Add(panel.ScriptableName, new SnapPanelComboBoxItem(panel, false));
                    }

                return intersectingPanels.Values.ToList();
            }
        }

        private IObjectSnappingContext GetSnapContext()
        {
            return ParentPanel.GetSnapContext();
        }

        /// <summary>
        /// When set, Text assignments from the binding are not applied. SetText only re-raises the
        /// change notifications, so bound controls read the current value again.
        /// </summary>
        [XmlIgnore] public bool SuspendTextBindingUpdateFromTarget { get; set; }
        /// <summary>
        /// Displays the coordinates as "(u, v)". When both expressions are valid, each is shown as
        /// typed, unless it is a simple expression; then a whole-millimetre number is shown. That
        /// number is the parameter value if it agrees with the actual position within 0.5 mm,
        /// otherwise the actual position. Example: X = 1.2345 m gives 1234.5 mm, and with a
        /// parameter of 1234 mm the difference is exactly 0.5, not above it, so "1234 mm" is shown.
        /// When either expression is invalid, the actual X and Y are shown.
        /// </summary>
        [XmlIgnore]
        public string Text
        {
            get
            {
                if (UGUI.IsExpressionValid(UGUI.Expression) && VGUI.IsExpressionValid(VGUI.Expression))
                {
                    var uExpression = UGUI.Expression;
                    if (UGUI.HasSimpleExpression())
                    {
                        // X and Y come from the 3D curve point, so they show where the node really
                        // is, which can differ from the parameter.
                        var displayedU = X * 1000;
                        var actualU = Math.Abs(displayedU - UGUI.ValueInMillimeter) > 0.5
                            ? displayedU
                            : UGUI.ValueInMillimeter;
                        uExpression = actualU.ToString("0", CultureInfo.InvariantCulture) + " mm";
                    }

                    var vExpression = VGUI.Expression;
                    if (VGUI.HasSimpleExpression())
                    {
                        var displayedV = Y * 1000;
                        var actualV = Math.Abs(displayedV - VGUI.ValueInMillimeter) > 0.5
                            ? displayedV
                            : VGUI.ValueInMillimeter;
                        vExpression = actualV.ToString("0", CultureInfo.InvariantCulture) + " mm";
                    }
                    return $"({uExpression}, {vExpression})";
                }
                return "(" + (X * 1000).ToString("0", CultureInfo.InvariantCulture) + " mm, " + (Y * 1000).ToString("0", CultureInfo.InvariantCulture) + " mm)";
            }
            set => SetText(value, false);
        }
        /// <summary>
        /// Always the actual position in whole millimetres, ignoring expressions.
        /// </summary>
        [XmlIgnore]
        public string Tooltip
        {
            get => "(" + (X * 1000).ToString("0", CultureInfo.InvariantCulture) + " mm, " + (Y * 1000).ToString("0", CultureInfo.InvariantCulture) + " mm)";
        }

        /// <summary>
        /// Same value as Text. Assigning through this property reports rejected input in a message
        /// box instead of the log.
        /// </summary>
        [XmlIgnore]
        public string TextWithMessageBox
        {
            get => Text;
            set => SetText(value, true);
        }

        /// <summary>
        /// Applies user-entered "(u, v)" text. After the suspension, no-change and master checks,
        /// the text is parsed. It is rejected before anything is modified when another node of the
        /// panel already sits at the new point, or when the snap intersection cannot be built. The
        /// change runs in a geometry undo scope labelled with the equivalent script statement. The
        /// model-changed message and the property notifications follow even when the inner try
        /// caught an error.
        /// </summary>
        private void SetText(string text, bool showMessageBox)
        {
            if (SuspendTextBindingUpdateFromTarget)
            {
                RaisePropertyChanged("Text");
                RaisePropertyChanged("TextWithMessageBox");
                return;
            }
            // Text equal to the current display is a no-op, so writing back the shown value
            // changes nothing.
            if (Text == text)
                return;

            // The master is set through Text, which passes false, so a forwarded edit reports
            // problems in the log rather than in a message box.
            if (MasterNode.HasValue)
            {
                MasterNode.Value.Text = text;
                return;
            }

            // ParseUV throws on malformed text. The call is outside the try block below, so the
            // exception reaches the caller.
            double uInMM, vInMM;
            ParseUV(text, out uInMM, out vInMM, out var uString, out var uStringObject, out var vString,
                out var vStringObject);
            // When a coordinate was given as a parameter expression, the expression text is used
            // instead of its millimetre value, so the node stays linked to that expression.
            var uStringToUse = uString;
            if (!string.IsNullOrEmpty(uStringObject))
                uStringToUse = uStringObject;
            var vStringToUse = vString;
            if (!string.IsNullOrEmpty(vStringObject))
                vStringToUse = vStringObject;

            // Parsed values are in millimetres and node positions in metres, hence the division by
            // 1000. For example, "(1500, 250)" is checked at (1.5, 0.25).
            if (IsEqualToOtherNodeOnPanel(uInMM / 1000.0, vInMM / 1000.0))
            {
                if (showMessageBox)
                    ShowNodeModellingMessageBox.EqualNodeOnSamePanelExists();
                else
                    LogService.Warning("Modelling", $"On {GetDescription()}: Another node on the same panel already exists on this position. Changes will not be applied");
                return;
            }

            // Both coordinates are checked as Global, since text entry always sets absolute
            // values. No snap items are passed, so the node's current snap targets are used.
            if (!SnapPanelIntersectionVerified(uStringToUse, EnumCoordinateType.Global, vStringToUse, EnumCoordinateType.Global, true))
            {
                if (showMessageBox)
                    ShowNodeModellingMessageBox.IntersectionWithSnapPanelNotFound();
                else
                    LogService.Warning("Modelling", $"On {GetDescription()}: Intersection with snap panel not found");
                return;
            }

            UVNode nodeToSnapTo = null;
            // The scope is named after the script statement that makes the same change, for
            // example Node.Text = "(1500, 250)";.
            using (var geomScope = GeometryPart.BeginGeometryUndoScope($"{ScriptableName}.Text = \"{text}\";"))
            {
                try
                {
                    // The move scope is completed with the node snapped to, or null. The outer
                    // geometry scope is completed only when no exception occurs.
                    using (var moveScope = new EditUVNodeUndoTransactionScope(this))
                    {
                        using (new SuspendDataFlowServiceScope(true))
                        {
                            // Radii of the segments at this node are reset before the node moves.
                            ConvertRadiusToSplineOnConnectedSegments();
                            // Without a snap panel, a node of another matching 3D panel lying at
                            // the new point becomes this node's master. Its coordinates are then
                            // used instead of the typed ones.
                            if (!SnapPanelDefined())
                            {
                                nodeToSnapTo = TrySnapToNode(uInMM / 1000.0, vInMM / 1000.0);
                            }

                            if (nodeToSnapTo == null)
                            {
                                // Because applyToAll is true, on master-slave panels the
                                // same-index nodes of sibling panels move too.
                                SetUAndV(uStringToUse, EnumCoordinateType.Global, vStringToUse, EnumCoordinateType.Global, true);
                            }
                        }

                        moveScope.Complete(nodeToSnapTo);
                    }

                    geomScope.Complete();
                }
                catch (Exception exception)
                {
                    LogService.Warning("Modelling", $"Error on {GetDescription()}: An unexpected error occured while setting new coordinates.", exception, true, false, true);
                }
            }

            // GetChangeMode reports Structure when the node has no 3D panel and Geometry
            // otherwise.
            PluginWorkspace.PublishModelChangedMessage(GeometryPart, GetChangeMode());
            RaisePropertyChanged("Text");
            RaisePropertyChanged("UPos");
            RaisePropertyChanged("VPos");
        }

        /// <summary>
        /// True when another node of the same panel lies within the snap tolerance of (u, v). The
        /// comparison uses squared distances, so no square root is taken, and the other nodes'
        /// positions are their actual U/V values from their curve points.
        /// </summary>
        private bool IsEqualToOtherNodeOnPanel(double u, double v)
        {
            GeneralPanel panel = ParentPanel;
            if (panel == null)
                return false;

            foreach (UVNode node in panel.UVNodes.Where(n => n != this))
            {
                var closePoint = new Point2D(node.X, node.Y);
                var point = new Point2D(u, v);

                if (closePoint.DistanceToSquared(point) < Tolerance.SnapSquared)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Label used in log messages: "&lt;panel name&gt; - Node &lt;index&gt;" when the panel
        /// hierarchy is known, otherwise the scriptable name.
        /// </summary>
        private string GetDescription()
        {
            if (ParentPanel3D != null && ParentPanel != null)
                return $"{ParentPanel3D.Name} - Node {ParentPanel.UVNodes.IndexOf(this)}";

            return ScriptableName;
        }

        /// <summary>
        /// Skipped when both axes name the same object, because the other axis still needs the
        /// reference.
        /// </summary>
        private void DeleteSnapPanelUDataFlowReference()
        {
            if (SnapPanelU == SnapPanelV)
                return;

            IObjectSnappableTo snapObject = GetSnapObjectU();
            ClearDataFlowReference(snapObject);
        }

        private void DeleteSnapPanelVDataFlowReference()
        {
            if (SnapPanelU == SnapPanelV)
                return;

            IObjectSnappableTo snapObject = GetSnapObjectV();
            ClearDataFlowReference(snapObject);
        }

        /// <summary>
        /// Removes the reference to the snap object and, when the object sits inside another panel,
        /// the reference to that panel as well. This mirrors what UpdateSnapPanelDataFlowReference
        /// adds.
        /// </summary>
        private void ClearDataFlowReference(IObjectSnappableTo obj)
        {
            if (SnapObjectHasPanelAncestor(obj, out IDataFlowSource panelAncestor))
            {
                DataFlowEntry?.ClearReference(panelAncestor);
            }
            DataFlowEntry?.ClearReference(obj);
        }

        /// <summary>
        /// True when the object has an IPanel ancestor that is a data-flow source and differs from
        /// this node's own IPanel ancestor; that panel is then returned. Objects in the node's own
        /// panel, or without a panel ancestor, give false.
        /// </summary>
        private bool SnapObjectHasPanelAncestor(IRelationalObject obj, out IDataFlowSource panelAncestor)
        {
            if (obj != null && obj.HasAncestorOfType<IPanel>(out var panel)
                            && panel is IDataFlowSource panelAncestorLocal && this.HasAncestorOfType<IPanel>(out var childAncestorPanel) &&
                            panel != childAncestorPanel)
            {
                panelAncestor = panelAncestorLocal;
                return true;
            }

            panelAncestor = null;
            return false;
        }

        /// <summary>
        /// Adds a data-flow reference for the named snap object. The reference goes to the object's
        /// containing panel when that is another panel, and to the object itself otherwise; names
        /// that do not resolve add nothing.
        /// </summary>
        private void UpdateSnapPanelDataFlowReference(string name)
        {
            var snapAndLimitObject = GetSnapUVObject(name);
            if (SnapObjectHasPanelAncestor(snapAndLimitObject, out IDataFlowSource panelAncestor))
                AddReference(panelAncestor);
            else if (snapAndLimitObject != null)
                AddReference(snapAndLimitObject);
        }

        /// <summary>
        /// For a slave, the part's rules are applied to the master's 3D panel instead of this
        /// node's own.
        /// </summary>
        public List<GeneralPanel3DBase> GetReferenceableGeneralPanels()
        {
            if (MasterNode.HasValue)
                return ParentPanel.ParentPart.GetReferenceablePanels(MasterNode.Value.ParentPanel3D).OfType<GeneralPanel3DBase>().ToList();

            return ParentPanel.ParentPart.GetReferenceablePanels(ParentPanel3D).OfType<GeneralPanel3DBase>().ToList();
        }

        public GeometryPartConceptModel GeometryPart => this.GetAncestor<GeometryPartConceptModel>();

        /// <summary>
        /// Direct parent, or null when the node is not inside a GeneralPanel; the 3D panel is one
        /// level further up.
        /// </summary>
        public GeneralPanel ParentPanel => this.GetParent() as GeneralPanel;

        public GeneralPanel3DBase ParentPanel3D => ParentPanel?.GetParent() as GeneralPanel3DBase;

        public ISnappable SnappableAncestor => ParentPanel?.SnappableAncestor;

        [XmlIgnore]
        public GeometryPartConceptModel AncestorPart => this.GetAncestor<GeometryPartConceptModel>();

        /// <summary>
        /// Writes the U expression to this node, to the same-index nodes of sibling panels on
        /// master-slave panels, and recursively to every slave. GetSlaves returns nothing for a
        /// slave, so the recursion goes only one level deep.
        /// </summary>
        private void SetU(string expression)
        {
            if (ParentPanel.IsMasterSlavePanels)
            {
                UPos.Expression = expression;

                foreach (var node in OtherNodes)
                {
                    node.UPos.Expression = expression;
                }
            }
            else
            {
                UPos.Expression = expression;
            }

            foreach (var slave in GetSlaves())
            {
                slave.SetU(expression);
            }
        }

        private void SetV(string expression)
        {
            if (ParentPanel.IsMasterSlavePanels)
            {
                VPos.Expression = expression;

                foreach (var node in OtherNodes)
                {
                    node.VPos.Expression = expression;
                }
            }
            else
            {
                VPos.Expression = expression;
            }

            foreach (var slave in GetSlaves())
            {
                slave.SetV(expression);
            }
        }

        /// <summary>
        /// Script entry that sets both coordinates first, then the snap targets. A snappable object
        /// changes the target only if its name differs from the current one; any other argument,
        /// including null, clears an existing target by selecting the default item. Snap changes go
        /// through the GUI setters and so bring their own undo scopes and Geometry updates, while
        /// SetU and SetV open no scopes.
        /// </summary>
        [ScriptingVisible]
        public void SetPoint(object u, object v, object snapU, object snapV)
        {
            // Converts each script argument into the expression string that SetU and SetV take.
            SetU(GeometryScriptCommandsBase.CoordinateConverter(u));
            SetV(GeometryScriptCommandsBase.CoordinateConverter(v));

            if (snapU is IObjectSnappableTo snappableObjectU)
            {
                if (SnapPanelU != snappableObjectU.ScriptableName)
                    SnapPanelUGUIExpression = new SnapPanelComboBoxItem(snappableObjectU, false);
            }
            else
            {
                if (GetSnapObjectU() != null)
                {
                    SnapPanelUGUIExpression = SnapPanelComboBoxItem.CreateDefaultItem();
                }
            }

            if (snapV is IObjectSnappableTo snappableObjectV)
            {
                if (SnapPanelV != snappableObjectV.ScriptableName)
                    SnapPanelVGUIExpression = new SnapPanelComboBoxItem(snappableObjectV, false);
            }
            else
            {
                if (GetSnapObjectV() != null)
                {
                    SnapPanelVGUIExpression = SnapPanelComboBoxItem.CreateDefaultItem();
                }
            }
        }

        /// <summary>
        /// Sets coordinate types and expressions for the master/slave group. A slave forwards the
        /// call to its master. The master applies the values to itself and to every slave, and with
        /// applyToAll on master-slave panels also to the same-index nodes of sibling panels. All of
        /// this happens inside one data-flow suspension scope.
        /// </summary>
        public void SetUAndV(string uString, EnumCoordinateType coordinateTypeU, string vString,
            EnumCoordinateType coordinateTypeV, bool applyToAll)
        {
            using (new SuspendDataFlowServiceScope())
            {
                if (MasterNode.HasValue)
                {
                    MasterNode.Value.SetUAndV(uString, coordinateTypeU, vString, coordinateTypeV, applyToAll);
                    return;
                }

                SetUAndVCore(uString, coordinateTypeU, vString, coordinateTypeV);
                foreach (UVNode slave in GetSlaves())
                {
                    slave.SetUAndVCore(uString, coordinateTypeU, vString, coordinateTypeV);
                }

                if (applyToAll && ParentPanel?.IsMasterSlavePanels == true)
                {
                    foreach (UVNode node in OtherNodes)
                    {
                        node.SetUAndVCore(uString, coordinateTypeU, vString, coordinateTypeV);
                    }
                }
            }
        }

        /// <summary>
        /// Numeric variant taking metres. It requires a parent panel when applyToAll is true,
        /// because IsMasterSlavePanels is read without a null check.
        /// </summary>
        public void SetUAndV(double uInMeter, EnumCoordinateType coordinateTypeU, double vInMeter,
            EnumCoordinateType coordinateTypeV, bool applyToAll)
        {
            using (new SuspendDataFlowServiceScope())
            {
                if (MasterNode.HasValue)
                {
                    MasterNode.Value.SetUAndV(uInMeter, coordinateTypeU, vInMeter, coordinateTypeV, applyToAll);
                    return;
                }

                SetUAndVCore(uInMeter, coordinateTypeU, vInMeter, coordinateTypeV);
                foreach (UVNode slave in GetSlaves())
                {
                    slave.SetUAndVCore(uInMeter, coordinateTypeU, vInMeter, coordinateTypeV);
                }

                if (applyToAll && ParentPanel.IsMasterSlavePanels)
                {
                    foreach (UVNode node in OtherNodes)
                    {
                        node.SetUAndVCore(uInMeter, coordinateTypeU, vInMeter, coordinateTypeV);
                    }
                }
            }
        }

        /// <summary>
        /// Checks, in a throwaway copy, whether the new values still let the snap curve be built.
        /// The check runs only when a snap target is involved, VerifySnappingBeforeUpdate is set
        /// and the node has sibling-panel partners; otherwise it returns true. The copied 3D panel
        /// is attached to the geometry part, the matching node receives the values, and curve
        /// points are computed for it and its partners.
        /// CrossSectionSurfaceBuilder.CanBuildSnapCurve then decides, using the first partner. Any
        /// exception is logged and counts as false, and the copy is always detached in finally.
        /// </summary>
        public bool SnapPanelIntersectionVerified(string uString, EnumCoordinateType coordinateTypeU, string vString,
            EnumCoordinateType coordinateTypeV, bool applyToAll, SnapPanelComboBoxItem snapU = null, SnapPanelComboBoxItem snapV = null)
        {
            // An explicit snap item overrides the stored name; a null item keeps the current snap
            // target.
            bool hasSnapU = snapU?.IsDefined() ?? SnapPanelUDefined();
            bool hasSnapV = snapV?.IsDefined() ?? SnapPanelVDefined();

            if ((hasSnapU || hasSnapV) && VerifySnappingBeforeUpdate && OtherNodes.Count > 0)
            {
                using (new InitializationScope(true, false))
                {
                    GeneralPanel3D tempParentPanel = new GeneralPanel3D();
                    try
                    {
                        tempParentPanel.CopyFrom(ParentPanel3D);
                        tempParentPanel.SetParent(GeometryPart);

                        int nodeIndex = ParentPanel.UVNodes.IndexOf(this);
                        int panelIndex = ParentPanel3D.GeneralPanels.IndexOf(ParentPanel);
                        var uvNode = tempParentPanel.GeneralPanels[panelIndex].UVNodes[nodeIndex];
                        uvNode.SetUAndV(uString, coordinateTypeU, vString, coordinateTypeV, applyToAll);
                        // The setter ignores a null item, so the copy then keeps the snap names it
                        // copied from this panel.
                        uvNode.SnapPanelUGUIExpression = snapU;
                        uvNode.SnapPanelVGUIExpression = snapV;

                        uvNode.SetProperties();
                        foreach (UVNode node in uvNode.OtherNodes)
                        {
                            node.SetProperties();
                        }

                        return CrossSectionSurfaceBuilder.CanBuildSnapCurve(uvNode.CurvePoint, uvNode.OtherNodes.First().CurvePoint);
                    }
                    catch (Exception ex)
                    {
                        LogService.Error(ex);
                        return false;
                    }
                    finally
                    {
                        tempParentPanel.SetParent(null);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// True when either snap name equals the object's scriptable name. For a 3D panel it is
        /// also true when the panel holds this node's master or a node whose master is this node.
        /// </summary>
        public bool IsSnappedTo(IObjectSnappableTo snapObject)
        {
            if (SnapPanelU == snapObject.ScriptableName || SnapPanelV == snapObject.ScriptableName)
            {
                return true;
            }

            if (snapObject is not GeneralPanel3DBase panel3D)
            {
                return false;
            }

            if (MasterNode.HasValue && panel3D.GeneralPanels.Any(x => x.UVNodes.Any(n => n == MasterNode.Value)))
                return true;

            return panel3D.GeneralPanels.Any(x => x.UVNodes.Any(n => n.MasterNode.Value == this));
        }
        /// <summary>
        /// Core write without master/slave handling. Coordinate types are assigned only when they
        /// differ; expressions are always assigned.
        /// </summary>
        private void SetUAndVCore(string uString, EnumCoordinateType coordinateTypeU, string vString, EnumCoordinateType coordinateTypeV)
        {
            using (new SuspendDataFlowServiceScope())
            {
                if (CoordinateTypeUProperty.Value != coordinateTypeU)
                {
                    CoordinateTypeUProperty.Value = coordinateTypeU;
                }

                if (CoordinateTypeVProperty.Value != coordinateTypeV)
                {
                    CoordinateTypeVProperty.Value = coordinateTypeV;
                }

                UPos.Expression = uString;
                VPos.Expression = vString;
            }
        }

        /// <summary>
        /// Numeric core write: values are taken as metres and set through ValueInMeter rather than
        /// as expressions.
        /// </summary>
        private void SetUAndVCore(double uInMeter, EnumCoordinateType coordinateTypeU, double vInMeter, EnumCoordinateType coordinateTypeV)
        {
            using (new SuspendDataFlowServiceScope())
            {
                if (CoordinateTypeUProperty.Value != coordinateTypeU)
                {
                    CoordinateTypeUProperty.Value = coordinateTypeU;
                }

                if (CoordinateTypeVProperty.Value != coordinateTypeV)
                {
                    CoordinateTypeVProperty.Value = coordinateTypeV;
                }

                UPos.ValueInMeter = uInMeter;
                VPos.ValueInMeter = vInMeter;
            }
        }

        /// <summary>
        /// Takes the intersection point's expressions as Global coordinates, so any relative
        /// coordinate type is replaced.
        /// </summary>
        internal void SetUAndVFromPoint(UVSegmentIntersectionPoint point, bool applyToAll)
        {
            SetUAndV(point.U.Expression, EnumCoordinateType.Global, point.V.Expression, EnumCoordinateType.Global, applyToAll);
        }

        /// <summary>
        /// Turns one coordinate text into millimetres by trying, in turn, a plain number, a length
        /// with a unit, and a parameter expression. Only the expression case fills
        /// expressionObject, which tells SetText to keep the text. Blank or unparseable input
        /// throws.
        /// </summary>
        private static double ParseExpressionToMM(string expression, out string expressionObject)
        {
            expressionObject = "";

            // Note: Any input is interpreted in mm!!
            if (string.IsNullOrWhiteSpace(expression))
                throw new Exception("Parsing error. Not able to compute coordinates from input text");
            // Plain numbers use the invariant culture, so "12.5" is accepted. A comma never
            // reaches this point because ParseUV splits on commas.
            if (double.TryParse(expression, NumberStyles.Any, CultureInfo.InvariantCulture, out var value))
                return value;
            // Lengths with a unit are converted to millimetres; for example, a parsed length of
            // 1.5 m yields 1500.
            if (Length.TryParse(expression, CultureInfo.InvariantCulture, null, out var intput))
                return intput.ConvertTo(Length.Millimetre);

            LengthParameter parameter = new LengthParameter();
            if (parameter.IsExpressionValid(expression))
            {
                parameter.Expression = expression;
                expressionObject = expression;
                return parameter.ValueInMillimeter;
            }

            throw new Exception("Parsing error. Not able to compute coordinates from input text");
        }

        /// <summary>
        /// Splits "(u, v)" text at the comma and parses each half with ParseExpressionToMM. Exactly
        /// one comma is required, so an expression that contains a comma is rejected. The leading
        /// "(" and spaces are stripped from u, and the trailing ")" and surrounding spaces from v.
        /// The returned strings are the millimetre values with at most one decimal: "(1500, 12.34)"
        /// gives "1500 mm" and "12.3 mm". The Object outputs carry any expression text.
        /// </summary>
        private static void ParseUV(string expression, out double uInMM, out double vInMM, out string uString, out string uStringObject, out string vString, out string vStringObject)
        {
            uStringObject = "";
            vStringObject = "";
            uString = "";
            vString = "";
            uInMM = vInMM = 0;

            var values = expression.Split(",".ToCharArray());
            if (values.Length != 2)
            {
                throw new Exception("Parsing error. Not able to compute coordinates from input text");
            }

            uString = values[0].TrimStart("( ".ToCharArray());
            uString = uString.TrimEnd(" ".ToCharArray());

            vString = values[1].TrimEnd(")".ToCharArray());
            vString = vString.Trim();

            uInMM = ParseExpressionToMM(uString, out uStringObject);
            vInMM = ParseExpressionToMM(vString, out vStringObject);

            uString = uInMM.ToString("0.# mm", CultureInfo.InvariantCulture);
            vString = vInMM.ToString("0.# mm", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Recomputes the node's curve point from its parameters. A slave takes its master's 3D
        /// point projected onto this panel's location plane and records the master in the
        /// connection info. Otherwise the point comes from U/V. With both axes Global and a snap
        /// target set, the snap object's surfaces or curves and the axis to intersect along are
        /// stored for the surface builder. With a relative axis, the coordinate is the neighbour's
        /// curve point plus the offset. otherNode and snapContext are used only in the snap
        /// branches.
        /// </summary>
        public void SetProperties(UVNode otherNode = null, IObjectSnappingContext snapContext = null)
        {
            CurvePoint.ConnectionNodeSurfaceInfo = null;
            CurvePoint.ResetDirectionInOut();
            // A knuckle codes both sides of the point as Knuckle; otherwise both are Slave.
            CurvePoint.AngleInCode = IsKnuckle.Value ? EnumAngleCode.Knuckle : EnumAngleCode.Slave;
            CurvePoint.AngleOutCode = IsKnuckle.Value ? EnumAngleCode.Knuckle : EnumAngleCode.Slave;
            if (MasterNode.HasValue)
            {
                // Reads the master's curve point as it currently stands, so the master must be
                // computed first for the slave to be up to date.
                CurvePoint.ConnectionNodeSurfaceInfo = new ConnectionNodeSurfaceCurvePointInfo { MasterNode = MasterNode.Value.CurvePoint, MasterNodeSurface = MasterNode.Value.ParentPanel3D?.Surface as ConnectionNodeSurface};
                CurvePoint.Point3D = GetXYZProjected(MasterNode.Value.CurvePoint.Point3D);
            }
            else
            {
                CurvePoint.Point3D = GetInitialXYZFromUV();
                if (CoordinateTypeUProperty.Value == EnumCoordinateType.Global
                    && CoordinateTypeVProperty.Value == EnumCoordinateType.Global
                    && GeometryPart != null)
                {
                    bool hasPanelU = SnapPanelUDefined();
                    bool hasPanelV = SnapPanelVDefined();

                    // The connection info stays null when the snap object cannot be found or may
                    // not be snapped to, so the node is then placed from U/V only.
                    if (hasPanelU || hasPanelV)
                    {
                        CurvePoint.ConnectionNodeSurfaceInfo = null;
                        var snapUvObject = GetSnapUVObject();
                        if (snapUvObject == null)
                            return;

                        if (IsAllowedToSnapTo(snapUvObject) == false)
                            return;

                        CurvePoint.ConnectionNodeSurfaceInfo = new ConnectionNodeSurfaceCurvePointInfo();

                        // A surface target is recorded as an intersecting surface. A target that
                        // is also curve-snappable goes through the curve branch as well.
                        if (snapUvObject is SurfaceConceptBase panelSnap && panelSnap.Surface != null)
                            CurvePoint.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Add(panelSnap.Surface);

                        if (snapUvObject is ICurveSnappableTo snappableCurve)
                        {
                            Curve curve;
                            // Curve targets that are not surfaces and belong to another,
                            // non-parallel panel are intersected along a plane. That is the
                            // generic plane when this panel is projected onto an ancestor or lies
                            // in an arbitrary plane, and otherwise the panel's axis plane at its
                            // location value. This branch returns before the nearest-axis and
                            // start/end settings below.
                            if (!(snapUvObject is SurfaceConceptBase) && ArePanelsIntersecting(snappableCurve.GetAncestor<IPanel>(), this.GetAncestor<IPanel>(), CurvePoint.Point3D))
                            {
                                if (ParentPanel.NeedsToBeProjectedOntoAncestorPanel() || ParentPanel.LocationPlane == EnumProjection.Plane)
                                {
                                    CurvePoint.ConnectionNodeSurfaceInfo.IntersectionAxis = EnumSnapPlane.Plane;
                                }
                                else
                                {
                                    CurvePoint.ConnectionNodeSurfaceInfo.IntersectionAxis = ParentPanel.LocationPlane.ToEnumSnapPlane();
                                    CurvePoint.ConnectionNodeSurfaceInfo.IntersectionValue = ParentPanel.LocationPlaneValue.ValueInMeter;
                                }

                                // A stiffener target with a partner node yields a curve offset for
                                // the parent stiffener. The offset uses this point, the partner's
                                // point from its U/V, and the panel's U and V axes, which are
                                // Undefined when an axis is not fixed.
                                if (snapUvObject is IStiffenerSnappableTo stiffenerSnappableTo && otherNode != null)
                                {
                                    Point3D otherNodePoint = otherNode.GetInitialXYZFromUV();
                                    IStiffener parentStiffener = this.GetAncestor<IStiffener>();
                                    TryGetCoordinateAxisU(out var u);
                                    EnumIntersectPlane intersectionAxisU = u?.Item1 ?? EnumIntersectPlane.Undefined;
                                    TryGetCoordinateAxisV(out var v);
                                    EnumIntersectPlane intersectionAxisV = v?.Item1 ?? EnumIntersectPlane.Undefined;

                                    curve = stiffenerSnappableTo.GetCurveWithOffset(
                                        CurvePoint.Point3D,
                                        otherNodePoint,
                                        parentStiffener,
                                        intersectionAxisU.ToEnumCoordinate(),
                                        intersectionAxisV.ToEnumCoordinate());
                                }
                                else
                                {
                                    curve = snappableCurve.GetCurve();
                                }

                                if (curve != null)
                                {
                                    CurvePoint.ConnectionNodeSurfaceInfo.IntersectingCurves.Add(curve);
                                }
                                return;
                            }

                            // Curve targets in the same panel or a parallel one fall through to
                            // here: the plain curve is added, and the axis settings below still
                            // apply.
                            curve = snappableCurve.GetCurve();
                            if (curve != null)
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.IntersectingCurves.Add(curve);
                            }
                        }
                        else
                        {
                            // A surface target of a node that has no 3D panel is intersected with
                            // the surface of the node's ancestor panel. With a snap context,
                            // results are cached per panel pair. On a cache miss they are
                            // computed, starting from the target's side when the target is
                            // piecewise planar.
                            if (snapUvObject is SurfaceConceptBase panel && ParentPanel3D == null)
                            {
                                SurfaceConceptBase surfaceConcept = GetAncestorPanelSurface(out IPanel ancestorPanel);
                                if (surfaceConcept != null)
                                {
                                    List<Curve> intersections = null;
                                    if (ancestorPanel != null && snapContext != null)
                                    {
                                        intersections = snapContext.GetIntersectionCurves(panel, ancestorPanel);
                                    }
                                    if (intersections == null || intersections.Count <= 0)
                                    {
                                        intersections = panel.Surface.IsPiecewisePlane()
                                            ? panel.Surface.GetIntersectionCurves(surfaceConcept.Surface)
                                            : surfaceConcept.Surface.GetIntersectionCurves(panel.Surface);

                                        snapContext?.AddIntersectionCurves(panel, ancestorPanel, intersections);
                                    }

                                    CurvePoint.ConnectionNodeSurfaceInfo.IntersectingCurves.AddRange(intersections);
                                }
                            }
                        }

                        // When both axes snap there is no fixed intersection plane, only the
                        // nearest world axes for U and V as hints.
                        if (hasPanelU && hasPanelV)
                        {
                            CurvePoint.ConnectionNodeSurfaceInfo.IntersectionAxis = EnumSnapPlane.Undefined;
                            if (TryGetNearestXYZAxisToU(out var uAxis))
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.NearestAxis = uAxis.Item1;
                                CurvePoint.ConnectionNodeSurfaceInfo.NearestValue = uAxis.Item2;
                            }

                            if (TryGetNearestXYZAxisToV(out var vAxis))
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.NearestAxis2 = vAxis.Item1;
                                CurvePoint.ConnectionNodeSurfaceInfo.NearestValue2 = vAxis.Item2;
                            }
                        }
                        else if (hasPanelU)
                        {
                            // When only U snaps, the point keeps its V coordinate, so the
                            // intersection plane is the V axis at VPos, and the nearest axis for U
                            // serves as a hint. Example: with V on the Z axis and VPos at 3.2 m,
                            // the snap is sought in the plane Z = 3.2.
                            if (TryGetCoordinateAxisV(out var vAxis))
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.IntersectionAxis =
                                    vAxis.Item1.ToEnumSnapPlane();
                                CurvePoint.ConnectionNodeSurfaceInfo.IntersectionValue = vAxis.Item2;
                            }
                            else
                            {
                                // Fallback for tube type panels.
                                CurvePoint.ConnectionNodeSurfaceInfo.IntersectionAxis = EnumSnapPlane.Undefined;
                            }

                            if (TryGetNearestXYZAxisToU(out var uAxis))
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.NearestAxis = uAxis.Item1;
                                CurvePoint.ConnectionNodeSurfaceInfo.NearestValue = uAxis.Item2;
                            }
                        }
                        else
                        {
                            // Mirror case when only V snaps: the intersection plane is the U axis
                            // at UPos.
                            if (TryGetCoordinateAxisU(out var uAxis))
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.IntersectionAxis =
                                    uAxis.Item1.ToEnumSnapPlane();
                                CurvePoint.ConnectionNodeSurfaceInfo.IntersectionValue = uAxis.Item2;
                            }
                            else
                            {
                                // Fallback for tube type panels.
                                CurvePoint.ConnectionNodeSurfaceInfo.IntersectionAxis = EnumSnapPlane.Undefined;
                            }

                            if (TryGetNearestXYZAxisToV(out var vAxis))
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.NearestAxis = vAxis.Item1;
                                CurvePoint.ConnectionNodeSurfaceInfo.NearestValue = vAxis.Item2;
                            }
                        }

                        // Start/end info always describes the panel's own location plane and
                        // value.
                        CurvePoint.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis = ParentPanel.LocationPlane.ToEnumIntersection();
                        CurvePoint.ConnectionNodeSurfaceInfo.IntersectionStartEndValue = ParentPanel.LocationPlaneValue.ValueInMeter;
                    }
                }
                else
                {
                    // Relative coordinates: a new connection info records the neighbour's curve
                    // point as reference and the offset along the world axis that the panel axis
                    // maps to. For U that is world Y on an X-located panel and world X otherwise.
                    // For V it is world Y on a Z-located panel and world Z otherwise. Example: on
                    // an X-located panel, a previous node at Y = 2.0 m and UPos 0.5 m give Y = 2.5
                    // m.
                    CurvePoint.ConnectionNodeSurfaceInfo = new ConnectionNodeSurfaceCurvePointInfo();
                    if (CoordinateTypeUProperty.Value == EnumCoordinateType.FromPrevious)
                    {
                        int panel = ParentPanel.UVNodes.IndexOf(this);
                        // The first node has no previous node; this return also skips the V
                        // handling below.
                        if (panel == 0)
                            return;
                        var refP = ParentPanel.UVNodes[panel - 1].CurvePoint;
                        if (refP != null)
                        {
                            CurvePoint.ConnectionNodeSurfaceInfo.RefPoint = refP;
                            if (ParentPanel.LocationPlane == EnumProjection.X)
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.YRelativeToRefPoint = UPos.ValueInMeter;
                                CurvePoint.Y = refP.Y + UPos.ValueInMeter;
                            }
                            else
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.XRelativeToRefPoint = UPos.ValueInMeter;
                                CurvePoint.X = refP.X + UPos.ValueInMeter;
                            }
                        }
                    }
                    else if (CoordinateTypeUProperty.Value == EnumCoordinateType.FromNext)
                    {
                        int panel = ParentPanel.UVNodes.IndexOf(this);
                        // The last node has no next node; this return also skips the V handling
                        // below.
                        if (panel == ParentPanel.UVNodes.Count - 1)
                            return;
                        var refP = ParentPanel.UVNodes[panel + 1].CurvePoint;
                        if (refP != null)
                        {
                            CurvePoint.ConnectionNodeSurfaceInfo.RefPoint = refP;
                            if (ParentPanel.LocationPlane == EnumProjection.X)
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.YRelativeToRefPoint = UPos.ValueInMeter;
                                CurvePoint.Y = refP.Y + UPos.ValueInMeter;
                            }
                            else
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.XRelativeToRefPoint = UPos.ValueInMeter;
                                CurvePoint.X = refP.X + UPos.ValueInMeter;
                            }
                        }
                    }


                    // When both axes are relative, RefPoint ends up holding the V reference.
                    if (CoordinateTypeVProperty.Value == EnumCoordinateType.FromPrevious)
                    {
                        int panel = ParentPanel.UVNodes.IndexOf(this);
                        if (panel == 0)
                            return;
                        var refP = ParentPanel.UVNodes[panel - 1].CurvePoint;
                        if (refP != null)
                        {
                            CurvePoint.ConnectionNodeSurfaceInfo.RefPoint = refP;
                            if (ParentPanel.LocationPlane == EnumProjection.Z)
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.YRelativeToRefPoint = VPos.ValueInMeter;
                                CurvePoint.Y = refP.Y + VPos.ValueInMeter;
                            }
                            else
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.ZRelativeToRefPoint = VPos.ValueInMeter;
                                CurvePoint.Z = refP.Z + VPos.ValueInMeter;
                            }
                        }
                    }
                    else if (CoordinateTypeVProperty.Value == EnumCoordinateType.FromNext)
                    {
                        int panel = ParentPanel.UVNodes.IndexOf(this);
                        if (panel == ParentPanel.UVNodes.Count - 1)
                            return;
                        var refP = ParentPanel.UVNodes[panel + 1].CurvePoint;
                        if (refP != null)
                        {
                            CurvePoint.ConnectionNodeSurfaceInfo.RefPoint = refP;
                            if (ParentPanel.LocationPlane == EnumProjection.Z)
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.YRelativeToRefPoint = VPos.ValueInMeter;
                                CurvePoint.Y = refP.Y + VPos.ValueInMeter;
                            }
                            else
                            {
                                CurvePoint.ConnectionNodeSurfaceInfo.ZRelativeToRefPoint = VPos.ValueInMeter;
                                CurvePoint.Z = refP.Z + VPos.ValueInMeter;
                            }
                        }
                    }
                }
            }
        }

        private bool IsInPlaneOfUnderlyingSurface(Curve curve)
        {
            var surfaceConcept = GetAncestorPanelSurface(out _);
            return surfaceConcept != null && surfaceConcept.Surface.IsPlane(out var plane) && curve.IsInPlane(plane);
        }

        /// <summary>
        /// Returns the 3D panel directly when there is one. Otherwise it finds the nearest IPanel
        /// ancestor, returns it through ancestorPanel, and takes the first surface concept among
        /// that panel's data-flow sources.
        /// </summary>
        private SurfaceConceptBase GetAncestorPanelSurface(out IPanel ancestorPanel)
        {
            ancestorPanel = null;
            if (ParentPanel3D != null)
                return ParentPanel3D;

            ancestorPanel = this.GetAncestor<IPanel>();
            return GetAncestorPanelSurface(ancestorPanel);
        }

        private SurfaceConceptBase GetAncestorPanelSurface(IDataFlowObject panel)
        {
            // Gives null when the panel has no entry of the concrete DataFlowEntry type.
            if (panel?.DataFlowEntry is not DataFlowEntry df)
                return null;

            return df.Sources.OfType<SurfaceConceptBase>().FirstOrDefault();
        }

        /// <summary>
        /// For panels in an arbitrary plane, picks the world axis with the biggest component of the
        /// projection's U vector and pairs it with the curve point's coordinate on that axis; a U
        /// vector of (0.2, 0.9, 0.1) picks Y. Axis-located panels use the fixed U axis and UPos
        /// instead.
        /// </summary>
        private bool TryGetNearestXYZAxisToU(out Tuple<EnumIntersectPlane, double> axis)
        {
            GeneralPanel parentPanel = ParentPanel;
            axis = null;

            if (parentPanel.LocationPlane == EnumProjection.Plane)
            {
                var projection = parentPanel.GetProjection();
                if (projection == null)
                {
                    axis = null;
                    return false;
                }

                var component = projection.GetUAxisVector().GetBiggestComponent();
                axis = new Tuple<EnumIntersectPlane, double>(component.ToEnumIntersectPlane(),
                    CurvePoint.GetCoordinate(component));
                return axis.Item1 != EnumIntersectPlane.Undefined;
            }

            return TryGetCoordinateAxisU(out axis);
        }

        private bool TryGetNearestXYZAxisToV(out Tuple<EnumIntersectPlane, double> axis)
        {
            GeneralPanel parentPanel = ParentPanel;
            axis = null;
            if (parentPanel.LocationPlane == EnumProjection.Plane)
            {
                var projection = parentPanel.GetProjection();
                if (projection == null)
                {
                    axis = null;
                    return false;
                }

                var component = projection.GetVAxisVector().GetBiggestComponent();
                axis = new Tuple<EnumIntersectPlane, double>(component.ToEnumIntersectPlane(),
                    CurvePoint.GetCoordinate(component));
                return axis.Item1 != EnumIntersectPlane.Undefined;
            }

            return TryGetCoordinateAxisV(out axis);
        }

        /// <summary>
        /// Succeeds only when the parent panel reports a fixed world axis for U. The value returned
        /// is UPos in metres, not the curve point's coordinate.
        /// </summary>
        private bool TryGetCoordinateAxisU(out Tuple<EnumIntersectPlane, double> axis)
        {
            axis = null;
            var parent = ParentPanel;
            if (parent?.TryGetCoordinateAxisU(out var vector) == true)
                axis = new Tuple<EnumIntersectPlane, double>(vector, uPos.Value.ValueInMeter);
            return axis != null;
        }

        private bool TryGetCoordinateAxisV(out Tuple<EnumIntersectPlane, double> axis)
        {
            axis = null;
            var parent = ParentPanel;
            if (parent?.TryGetCoordinateAxisV(out var vector) == true)
                axis = new Tuple<EnumIntersectPlane, double>(vector, vPos.Value.ValueInMeter);
            return axis != null;
        }

        /// <summary>
        /// Maps UPos and VPos through the parent panel to a 3D point. Without a parent panel or a
        /// mapped point, the default Point3D is returned.
        /// </summary>
        public Point3D GetInitialXYZFromUV()
        {
            var point = ParentPanel?.Get3DPointFromUV(UPos.ValueInMeter, VPos.ValueInMeter);
            if (point == null)
                return new Point3D();
            return point.Point3D;
        }

        /// <summary>
        /// Projects a 3D point onto the panel's location. For an axis plane the matching coordinate
        /// is replaced by the plane value, so on an X = 5 panel the point (1, 2, 3) becomes (5, 2,
        /// 3). Arbitrary planes use a true projection, and without a parent panel a default point
        /// results.
        /// </summary>
        public Point3D GetXYZProjected(Point3D point)
        {
            if (ParentPanel != null && ParentPanel.LocationPlane == EnumProjection.X)
                return new Point3D(ParentPanel.LocationPlaneValue.ValueInMeter, point.Y, point.Z);
            else if (ParentPanel != null && ParentPanel.LocationPlane == EnumProjection.Y)
                return new Point3D(point.X, ParentPanel.LocationPlaneValue.ValueInMeter, point.Z);
            else if (ParentPanel != null && ParentPanel.LocationPlane == EnumProjection.Z)
                return new Point3D(point.X, point.Y, ParentPanel.LocationPlaneValue.ValueInMeter);
            else if (ParentPanel != null && ParentPanel.LocationPlane == EnumProjection.Plane)
                return ParentPanel.GetPlane().ProjectPoint(point);
            else
                return new Point3D();
        }

        /// <summary>
        /// Reverses the location by dropping the location axis: on an X-located panel, (1, 2, 3)
        /// gives U = 2 and V = 3. Arbitrary planes use the projection's world-to-local transform,
        /// and anything else gives a default Point2D.
        /// </summary>
        public Point2D GetUVFromXYZ(Point3D point3D)
        {
            if (ParentPanel != null && ParentPanel.LocationPlane == EnumProjection.X)
                return new Point2D(point3D.Y, point3D.Z);
            else if (ParentPanel != null && ParentPanel.LocationPlane == EnumProjection.Y)
                return new Point2D(point3D.X, point3D.Z);
            else if (ParentPanel != null && ParentPanel.LocationPlane == EnumProjection.Z)
                return new Point2D(point3D.X, point3D.Y);
            else if (TryGetProjectionPlaneFromParentPanel(out Projection2D projectionPlane))
            {
                var point2d = projectionPlane.WorldToLocal.Transform(point3D);
                return new Point2D(point2d.X, point2d.Y);
            }
            else
                return new Point2D();
        }

        private bool TryGetProjectionPlaneFromParentPanel(out Projection2D projection)
        {
            GeneralPanel parentPanel = ParentPanel;
            projection = null;
            // Only panels located in an arbitrary plane are asked for a projection.
            if (parentPanel is { LocationPlane: EnumProjection.Plane })
                projection = parentPanel.GetProjection();

            return projection != null;
        }

        public Point2D GetActualUVFromXYZ()
        {
            return GetUVFromXYZ(CurvePoint.Point3D);
        }

        /// <summary>
        /// Direction along the outline from actual positions: from the previous node to this one,
        /// or, for the first node, from this node to the second. With fewer than two nodes a
        /// default vector is returned. Example: a previous node at (1, 0) and this node at (4, 1)
        /// give (3, 1).
        /// </summary>
        public Vector2D GetUVDirectionVector()
        {
            GeneralPanel parent = ParentPanel;
            if (parent == null || parent.UVNodes.Count < 2)
                return new Vector2D();

            if (parent.UVNodes[0] == this)
            {
                var uvt = GetActualUVFromXYZ();
                return parent.UVNodes[1].GetActualUVFromXYZ() - uvt;
            }

            var uvp = GetActualUVFromXYZ();
            int index = parent.UVNodes.IndexOf(this);
            var uvy = parent.UVNodes[index - 1].GetActualUVFromXYZ();
            return uvp - uvy;
        }

        /// <summary>
        /// Arc length along the parent panel's curve up to this node, or -1 when there is no curve.
        /// </summary>
        public double CurveLength => ParentPanel?.Curve == null || CurvePoint == null ? -1 : ParentPanel.GetArcLengthAtPoint(CurvePoint.Point3D);
        /// <summary>
        /// Actual U taken from the curve point. Assigning writes a metre expression, so 1.5 becomes
        /// "1.5m", through UpdateValueWithoutDataFlow.
        /// </summary>
        [XmlIgnore]
        public double X
        {
            get => GetActualUVFromXYZ().X;
            set
            {
                UPos.UpdateValueWithoutDataFlow($"{value.ToString(CultureInfo.InvariantCulture)}m");
                RaisePropertyChanged("Text");
            }
        }

        [XmlIgnore]
        public double Y
        {
            get => GetActualUVFromXYZ().Y;
            set
            {
                VPos.UpdateValueWithoutDataFlow($"{value.ToString(CultureInfo.InvariantCulture)}m");
                RaisePropertyChanged("Text");
            }
        }

        /// <summary>
        /// Label for the U axis: "X" on general cross-section parts, otherwise the name of the
        /// panel's fixed world axis, with "U" as the fallback.
        /// </summary>
        public string UAxisName
        {
            get
            {
                var parent = ParentPanel;
                if (parent == null)
                    return "U";
                if (parent.ParentPart is ICrossSectionPart { IsGeneralCrossSection: true })
                    return "X";
                if (parent.TryGetCoordinateAxisU(out var uAxis))
                    return uAxis.ToString();
                return "U";
            }
        }

        public string VAxisName
        {
            get
            {
                var parent = ParentPanel;
                if (parent == null)
                    return "V";
                if (parent.ParentPart is ICrossSectionPart { IsGeneralCrossSection: true })
                    return "Y";

                if (parent.TryGetCoordinateAxisV(out var vAxis))
                    return vAxis.ToString();
                return "V";
            }
        }

        /// <summary>
        /// The node's point in the world, where its curve point lies.
        /// </summary>
        public Point3D Get3DPoint() => CurvePoint.Point3D;

        [XmlIgnore]
        public double Nx { get; set; }

        [XmlIgnore]
        public double Ny { get; set; }

        private EditModeEnum _editableMode = EditModeEnum.Free;
        public EditModeEnum EditableMode
        {
            get => _editableMode;
            set => _editableMode = value;
        }

        public Type CoordinateEnumType => typeof(EnumCoordinateType);

        [XmlIgnore]
        public List<EnumCoordinateType> CoordinateEnumTypes { get; private set; }

        /// <summary>
        /// Nodes whose MasterNode points at this node. The list is filled and emptied through the
        /// MasterNode setter of those nodes.
        /// </summary>
        private readonly List<UVNode> slaves = new List<UVNode>();

        /// <summary>
        /// Both constructors end in Init, so every node gets its parameters, change handlers and
        /// split command.
        /// </summary>
        public UVNode()
        {
            Init();
        }

        public UVNode(CompositeConcept parent, string name)
            : base(parent, name)
        {
            Init();
        }

        /// <summary>
        /// Creates the default parameters inside an InitializationScope and subscribes to UPos/VPos
        /// changes, so that Text and the position properties refresh in bound views. Touching UPos
        /// here also creates the uPos field that TryGetCoordinateAxisU reads directly.
        /// </summary>
        private void Init()
        {
            SplitCommand = new DelegateCommand(SplitAtNode);
            using (new InitializationScope())
            {
                CoordinateTypeUProperty.Value = EnumCoordinateType.Global;
                CoordinateTypeVProperty.Value = EnumCoordinateType.Global;
                UPos.PropertyChanged += OnUPosChanged;
                VPos.PropertyChanged += OnVPosChanged;
                IsKnuckle.Value = false;
            }

            // Choices offered for the coordinate type; CanSetCoordinateType still filters them per
            // node.
            CoordinateEnumTypes = new List<EnumCoordinateType>()
            {
                EnumCoordinateType.Global,
                EnumCoordinateType.FromPrevious,
                EnumCoordinateType.FromNext,
            };
        }

        private void OnUPosChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            RaisePropertyChanged("UPos");
            RaisePropertyChanged("Text");
        }

        private void OnVPosChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            RaisePropertyChanged("VPos");
            RaisePropertyChanged("Text");
        }

        /// <summary>
        /// Marks all panels affected by this node as stale for datafow purposes, and starts a recalculation of their shape.
        /// </summary>
        public void UpdateModel(bool includeMasterSlaveNodes = true, UVNode newlySetMaster = null)
        {
            // A newly chosen master's 3D panel is excluded from the update.
            UpdateModel(new List<UVNode> { this }, includeMasterSlaveNodes, newlySetMaster == null ? null : new List<GeneralPanel3DBase> { newlySetMaster.ParentPanel3D });
        }

        /// <summary>
        /// Marks all panels affected by the list of nodes as stale for datafow purposes, and starts a recalculation of their shapes.
        /// Use this method to perform a group update, e.g. when master/slave nodes are updated for several nodes.
        /// </summary>
        public static void UpdateModel(List<UVNode> nodes, bool includeMasterSlaveNodes = true, List<GeneralPanel3DBase> panelsExcludedFromUpdate = null)
        {
            // Nothing happens for a null or empty list, or when the nodes do not all belong to one
            // geometry part.
            if (nodes == null || !nodes.Any())
                return;

            var gp = nodes.First().GeometryPart;
            if (gp == null || nodes.Any(n => n.GeometryPart != gp))
                return;

            var allAffectedPanels = GetAffectedPanels(nodes, includeMasterSlaveNodes, panelsExcludedFromUpdate);
            gp.OnNodesCreatedOrMovedOrDeleted(nodes, allAffectedPanels);
        }

        /// <summary>
        /// Union of the panels each node affects, minus the excluded ones; duplicates collapse in
        /// the set.
        /// </summary>
        internal static HashSet<SurfaceConceptBase> GetAffectedPanels(IList<UVNode> nodes, bool includeMasterSlaveNodes, List<GeneralPanel3DBase> panelsExcludedFromUpdate = null)
        {
            HashSet<SurfaceConceptBase> panelSet = new HashSet<SurfaceConceptBase>();
            foreach (UVNode node in nodes)
            {
                HashSet<SurfaceConceptBase> affectedPanels = node.GetAffectedPanels(includeMasterSlaveNodes);
                panelSet.UnionWith(affectedPanels.Where(p => panelsExcludedFromUpdate == null || !panelsExcludedFromUpdate.Contains(p)));
            }

            return panelSet;
        }

        /// <summary>
        /// Returns the same union, and also each node's full affected set before exclusion. A node
        /// listed twice makes Dictionary.Add throw.
        /// </summary>
        internal static HashSet<SurfaceConceptBase> GetAffectedPanels(IEnumerable<UVNode> nodes, bool includeMasterSlaveNodes, out Dictionary<UVNode, HashSet<SurfaceConceptBase>> affectedPanelsForEachNode, List<GeneralPanel3DBase> panelsExcludedFromUpdate = null)
        {
            HashSet<SurfaceConceptBase> panelSet = new HashSet<SurfaceConceptBase>();
            affectedPanelsForEachNode = new Dictionary<UVNode, HashSet<SurfaceConceptBase>>();
            foreach (UVNode node in nodes)
            {
                HashSet<SurfaceConceptBase> affectedPanels = node.GetAffectedPanels(includeMasterSlaveNodes);
                affectedPanelsForEachNode.Add(node, affectedPanels);
                panelSet.UnionWith(affectedPanels.Where(p => panelsExcludedFromUpdate == null || !panelsExcludedFromUpdate.Contains(p)));
            }

            return panelSet;
        }
    


        /// <summary>
        /// Adds the data-flow reference for the U snap target, or for V only when U is unset. A
        /// slave also references its master's 3D panel.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            base.UpdateDataFlowRelations();
            if (SnapPanelU != SnapPanelDefault)
                UpdateSnapPanelDataFlowReference(SnapPanelU);
            else if (SnapPanelV != SnapPanelDefault)
                UpdateSnapPanelDataFlowReference(SnapPanelV);

            if (MasterNode.HasValue)
            {
                AddReference(MasterNode.Value.ParentPanel3D);
            }
        }
        /// <summary>
        /// After loading, a master stored only by id is resolved among the geometry part's nodes.
        /// Snap names are checked only for nodes without a pending master: names that the scripting
        /// service does not know are reset to the default.
        /// </summary>
        protected override void OnDeserialized()
        {
            if (_masterNode.Value == null && _masterNode.Id != Guid.Empty)
            {
                var descendants = this.GetAncestor<GeometryPartConceptModel>(false)?.GetDescendantsOfTypeUVNode_OnDeserialized();
                ResolveReference(ref _masterNode, descendants, master => MasterNode = master);
            }
            else
            {
                if (SnapPanelUDefined() && SnapObjectExistsInScriptingService(SnapPanelU) == false)
                {
                    SnapPanelU = SnapPanelDefault;
                }

                if (SnapPanelVDefined() && SnapObjectExistsInScriptingService(SnapPanelV) == false)
                {
                    SnapPanelV = SnapPanelDefault;
                }
            }
        }

        /// <summary>
        /// Returns false when no scripting service is available.
        /// </summary>
        private bool SnapObjectExistsInScriptingService(string snapObject)
        {
            IScriptingService scriptingService = GetScriptingService();
            if (scriptingService == null)
                return false;
            return GetScriptingService()?.HasVariable(snapObject) == true;
        }

        /// <summary>
        /// Sets the master and registers this node as a referrer on it; null is ignored.
        /// </summary>
        public void SetMasterNodeReference(UVNode master)
        {
            if (master == null)
                return;

            MasterNode = master;
            ((IRelationalObject)_masterNode.Value)?.AddReferrer(this);
        }
        /// <summary>
        /// Attaching to a parent notifies this node's data-flow entry of a change.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            DataFlowEntry?.NotifyChanged(this);
        }

        // Free up UVNodes shared by several panels
        internal void ManageSlaveNodesWhenDeletingMaster(IReadOnlyList<GeneralPanel3DBase> panelsToIgnore = null)
        {
            // Detaches nodes before this one is deleted, skipping nodes whose 3D panel is in
            // panelsToIgnore. A slave just leaves its master, and a master with a single slave
            // frees it. With more slaves, all are freed and then regrouped under the one whose 3D
            // panel comes first in the part's sorted panel list. The slave list is copied first
            // because ClearMaster removes each slave from it.
            using (new SuspendDataFlowServiceScope(true))
            {
                var master = GetMaster();
                if (master != null)
                {

                    if (panelsToIgnore == null || !panelsToIgnore.Contains(master.ParentPanel3D))
                    {
                        ClearMaster();
                    }

                    return;
                }

                // if there are no remaining slaves, there's nothing to do
                int numberOfRemainingSlaves = slaves.Count;
                if (numberOfRemainingSlaves == 0)
                    return;

                // If there is only one slave left, then make it the master
                if (numberOfRemainingSlaves == 1)
                {
                    if (panelsToIgnore == null || !panelsToIgnore.Contains(slaves[0]?.ParentPanel3D))
                    {
                        var singleSlave = slaves[0];
                        singleSlave?.ClearMaster();
                    }

                    return;
                }

                //  If there are more slaves, make one of them the master of all the others
                List<UVNode> clonedslaves = slaves.ToList();

                List<UVNode> remainingSlaves = new List<UVNode>();
                foreach (UVNode slave in clonedslaves)
                {
                    if (panelsToIgnore != null)
                    {
                        if (panelsToIgnore.Contains(slave?.ParentPanel3D))
                            continue;
                    }

                    slave?.ClearMaster();
                    remainingSlaves.Add(slave);
                }

                if (remainingSlaves.Count > 0)
                {
                    // Example: slaves on panels at sorted positions 4, 1 and 7 form a group led by
                    // the node at position 1.
                    List<SurfaceConceptBase> sortedPanels = ParentPanel3D.ParentPart.PanelsToSortedList();
                    var sorted = remainingSlaves
                        .Select(slave => new Tuple<UVNode, int>(slave, sortedPanels.IndexOf(slave.ParentPanel3D)))
                        .ToList()
                        .OrderBy(tup => tup.Item2)
                        .Select(tup => tup.Item1)
                        .ToList();

                    for (int i = 1; i < sorted.Count; i++)
                    {
                        sorted[i].SetMasterNode(sorted.First(), true);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the stored expressions, not the actual position.
        /// </summary>
        public override string ToString()
        {
            return $"({UPos.Expression}, {VPos.Expression})";
        }

        /// <summary>
        /// Actual position in whole millimetres, in the same format as Tooltip.
        /// </summary>
        public string ToPointCoordinateString()
        {
            return $"({(X * 1000).ToString("0", CultureInfo.InvariantCulture)} mm, {(Y * 1000).ToString("0", CultureInfo.InvariantCulture)} mm)";
        }

        /// <summary>
        /// Formats the curve point's coordinates on the two axes other than the given location
        /// plane; any other value falls back to the actual U/V.
        /// </summary>
        public string ToPointCoordinateString(EnumCoordinate locationPlane)
        {

            switch (locationPlane)
            {
                case EnumCoordinate.X:
                    return $"({(CurvePoint.Y * 1000).ToString("0", CultureInfo.InvariantCulture)} mm, {(CurvePoint.Z * 1000).ToString("0", CultureInfo.InvariantCulture)} mm)";
                case EnumCoordinate.Y:
                    return $"({(CurvePoint.X * 1000).ToString("0", CultureInfo.InvariantCulture)} mm, {(CurvePoint.Z * 1000).ToString("0", CultureInfo.InvariantCulture)} mm)";
                case EnumCoordinate.Z:
                    return $"({(CurvePoint.X * 1000).ToString("0", CultureInfo.InvariantCulture)} mm, {(CurvePoint.Y * 1000).ToString("0", CultureInfo.InvariantCulture)} mm)";
            }

            return ToPointCoordinateString();
        }

        public bool SnapPanelDefined()
        {
            return SnapPanelUDefined() || SnapPanelVDefined();
        }

        /// <summary>
        /// True only when the last SetProperties produced connection info that reports a successful
        /// snap.
        /// </summary>
        public bool SnapPanelSuccessful()
        {
            return CurvePoint?.ConnectionNodeSurfaceInfo?.IsSnapSuccessful == true;
        }

        /// <summary>
        /// Blank names and the sentinel both mean no snap target.
        /// </summary>
        public bool SnapPanelUDefined()
        {
            return string.IsNullOrWhiteSpace(SnapPanelU) == false && SnapPanelU != SnapPanelDefault;
        }

        public bool SnapPanelVDefined()
        {
            return string.IsNullOrWhiteSpace(SnapPanelV) == false && SnapPanelV != SnapPanelDefault;
        }

        [XmlIgnore]
        public bool VerifySnappingBeforeUpdate { get; set; }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {

        }

        /// <summary>
        /// Surface of the named snap concept. The list is empty when the concept is missing, has no
        /// surface or is this node's own 3D panel.
        /// </summary>
        private List<Surface> GetSnapSurfaces(string snapPanel)
        {
            var concept = GeometryPart?.FindSurfaceConcept(snapPanel);
            if (concept != null && concept != ParentPanel3D && concept.Surface != null)
                return new List<Surface> { concept.Surface };

            return new List<Surface>();
        }

        /// <summary>
        /// The U target is used first; V only when U is unset.
        /// </summary>
        public SurfaceConceptBase GetSnapPanel()
        {
            if (SnapPanelUDefined())
            {
                return GeometryPart?.FindSurfaceConcept(SnapPanelU) as SurfaceConceptBase;
            }

            if (SnapPanelVDefined())
            {
                return GeometryPart?.FindSurfaceConcept(SnapPanelV) as SurfaceConceptBase;
            }

            return null;
        }
        /// <summary>
        /// Cross-section calculation parts look the target up as a surface concept. Other parts
        /// resolve the name through the scripting service, U before V. Any exception becomes null.
        /// </summary>
        public IObjectSnappableTo GetSnapUVObject()
        {
            try
            {
                if (ParentPanel3D?.ParentPart is ICrossSectionCalculationPart)
                {
                    return GetSnapPanel();
                }

                return GetSnapObjectU() ?? GetSnapObjectV();
            }
            catch (Exception)
            {
                return null;
            }
        }
        public IObjectSnappableTo GetSnapObjectU()
        {
            try
            {
                return SnapPanelUDefined() ? GetScriptingService()?.GetValue<IObjectSnappableTo>(SnapPanelU) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public IObjectSnappableTo GetSnapObjectV()
        {
            try
            {
                return SnapPanelVDefined() ? GetScriptingService()?.GetValue<IObjectSnappableTo>(SnapPanelV) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private IObjectSnappableTo GetSnapUVObject(string scriptableName)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(scriptableName))
                    return null;
                return GetScriptingService()?.GetValue<IObjectSnappableTo>(scriptableName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Decides whether a curve target in another panel must be cut with a plane. The same panel
        /// never qualifies, and an outer shell always does. Otherwise the normals at the point must
        /// differ from 0, 180 and 360 degrees by more than the discontinuity tolerance, meaning the
        /// panels are not parallel there.
        /// </summary>
        private static bool ArePanelsIntersecting(IPanel panel1, IPanel panel2, Point3D point)
        {
            if (panel1 == panel2)
                return false;

            // snap must happen between "free" panels such as shell, cylinders, knuckles and similar curved
            if (panel1.IsOuterShell || panel2.IsOuterShell)
                // a shell is defined by planes
                return true;
            var panel1Normal = panel1.GetPanelNormal(point);
            var panel2Normal = panel2.GetPanelNormal(point);
            var angle = Math.Abs(Vector3D.AngleBetween(panel1Normal, panel2Normal));
            return angle > Tolerance.AngleCurveDiscontinuity && Math.Abs(angle-180) > Tolerance.AngleCurveDiscontinuity
                                                             && Math.Abs(angle - 360) > Tolerance.AngleCurveDiscontinuity;
        }

        /// <summary>
        /// Copies editable state from another node, optionally transformed. The curve point is
        /// copied before U/V because CopyUVFrom may read the copied position for panels located in
        /// an arbitrary plane.
        /// </summary>
        public void CopyFrom(UVNode originalNode, TransformationInfo transInfo, ICopyMappings mapping)
        {
            using (new SuspendDataFlowServiceScope())
            {
                EditableMode = originalNode.EditableMode;
                CopySnapPanelsFrom(originalNode, mapping);
                CopyCurvePointFrom(originalNode, transInfo);
                CopyUVFrom(originalNode, transInfo, mapping);
                IsKnuckle.Expression = originalNode.IsKnuckle.Expression;
            }
        }

        private void CopySnapPanelsFrom(UVNode originalNode, ICopyMappings mapping)
        {
            if (originalNode.SnapPanelUDefined())
                SnapPanelU = TransformSnapPanelString(originalNode.SnapPanelU, GeometryPart, mapping);

            if (originalNode.SnapPanelVDefined())
                SnapPanelV = TransformSnapPanelString(originalNode.SnapPanelV, GeometryPart, mapping);
        }

        /// <summary>
        /// Uses the transformed counterpart of the target in the part first, then a copy recorded
        /// in the mapping, and otherwise keeps the original name.
        /// </summary>
        public string TransformSnapPanelString(string originalPanelName, IGeometryPartConcept part, ICopyMappings mapping)
        {
            if (part?.FindTransformedSurface(originalPanelName) is SurfaceConceptBase transformedPanel)
                return transformedPanel.ScriptableName;

            var copiedObject = mapping?.GetCopy<IObjectSnappableTo>(originalPanelName, GetScriptingService());
            if (copiedObject != null)
                return copiedObject.ScriptableName;

            return originalPanelName;
        }

        /// <summary>
        /// After the point is copied, the stored intersecting surfaces are replaced by this part's
        /// surface for the U target, or for the V target when U is unset.
        /// </summary>
        private void CopyCurvePointFrom(UVNode originalNode, TransformationInfo transInfo)
        {
            CurvePoint.CopyFrom(originalNode.CurvePoint, transInfo);
            if (CurvePoint.ConnectionNodeSurfaceInfo == null)
                return;

            CurvePoint.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Clear();
            if (SnapPanelUDefined())
            {
                CurvePoint.ConnectionNodeSurfaceInfo.IntersectingSurfaces.AddRange(GetSnapSurfaces(snapPanelU));
            }
            else if (SnapPanelVDefined())
            {
                CurvePoint.ConnectionNodeSurfaceInfo.IntersectingSurfaces.AddRange(GetSnapSurfaces(snapPanelV));
            }
        }

        /// <summary>
        /// Rebuilds master/slave links for a copy. If the original was a slave, and originals are
        /// reused while its master has no copy, this node takes over that master and the original
        /// is detached; otherwise this node follows the first copy of the original, where allowed.
        /// If the original had slaves, each uncopied slave moves to this node when originals are
        /// reused, otherwise that slave's copies are attached here. Finally the original itself may
        /// become this node's slave.
        /// </summary>
        public void UpdateMasterSlaves(UVNode originalNode, ICopyMappings nodeMap, bool useOriginalNodes)
        {
            using (new SuspendDataFlowServiceScope(true))
            {
                if (originalNode.MasterNode.HasValue)
                {
                    List<UVNode> masterCopies = nodeMap?.GetCopies<UVNode>(originalNode.MasterNode.Value);
                    List<UVNode> nodeCopies = nodeMap?.GetCopies<UVNode>(originalNode);
                    if (useOriginalNodes && (masterCopies == null || !masterCopies.Any()))
                    {
                        if (CanSetMasterNode(originalNode.MasterNode.Value))
                            MasterNode = originalNode.MasterNode;

                        originalNode.ClearMaster();
                    }
                    else if (nodeCopies != null && nodeCopies.Any() && CanSetMasterNode(nodeCopies.FirstOrDefault()))
                    {
                        MasterNode = nodeCopies.FirstOrDefault();
                    }
                }

                if (originalNode.slaves.Any())
                {
                    foreach (UVNode slave in originalNode.slaves.ToList())
                    {
                        List<UVNode> slaveCopies = nodeMap?.GetCopies<UVNode>(slave);
                        if (useOriginalNodes && (slaveCopies == null || !slaveCopies.Any()) && slave.CanSetMasterNode(this))
                        {
                            slave.MasterNode = this;
                            continue;
                        }

                        if (slaveCopies != null && slaveCopies.Any())
                        {
                            foreach (UVNode slaveCopy in slaveCopies)
                            {
                                if (slaveCopy.CanSetMasterNode(this))
                                    slaveCopy.MasterNode = this;
                            }
                        }
                    }

                    List<UVNode> originalCopies = nodeMap?.GetCopies<UVNode>(originalNode);
                    if (useOriginalNodes && (originalCopies == null || !originalCopies.Any()) && originalNode.CanSetMasterNode(this))
                    {
                        originalNode.MasterNode = this;
                    }
                }
            }
        }

        /// <summary>
        /// Relative coordinates are copied as offsets along the panel axis, and axis-fixed
        /// coordinates are transformed along that world axis. For panels in an arbitrary plane, the
        /// value comes from the copied curve point. Coordinate types are set last, after the
        /// values.
        /// </summary>
        private void CopyUVFrom(UVNode originalNode, TransformationInfo transInfo, ICopyMappings mapping)
        {
            Point2D actualUV = ParentPanel.LocationPlane == EnumProjection.Plane ? GetActualUVFromXYZ() : null;

            if (originalNode.CoordinateTypeUProperty.Value == EnumCoordinateType.FromNext || originalNode.CoordinateTypeUProperty.Value == EnumCoordinateType.FromPrevious)
            {
                Helpers.TransformationInfoExtensions.CopyFromRelative(UPos, originalNode.UPos, ParentPanel.UAxis(), transInfo, mapping);
            }
            else if (TryGetCoordinateAxisU(out var uAxis))
            {
                Helpers.TransformationInfoExtensions.CopyFrom(UPos, originalNode.UPos, uAxis.Item1.ToEnumCoordinate(), transInfo, mapping);
            }
            else if (actualUV != null)
            {
                UPos.ValueInMeter = actualUV.X;
            }

            if (originalNode.CoordinateTypeVProperty.Value == EnumCoordinateType.FromNext || originalNode.CoordinateTypeVProperty.Value == EnumCoordinateType.FromPrevious)
            {
                Helpers.TransformationInfoExtensions.CopyFromRelative(VPos, originalNode.VPos, ParentPanel.VAxis(), transInfo, mapping);
            }
            else if (TryGetCoordinateAxisV(out var vAxis))
            {
                Helpers.TransformationInfoExtensions.CopyFrom(VPos, originalNode.VPos, vAxis.Item1.ToEnumCoordinate(), transInfo, mapping);
            }
            else if (actualUV != null)
            {
                VPos.ValueInMeter = actualUV.Y;
            }

            CoordinateTypeUProperty.Value = originalNode.CoordinateTypeUProperty.Value;
            CoordinateTypeVProperty.Value = originalNode.CoordinateTypeVProperty.Value;
        }

        public static SurfaceConceptBase TransformSnapPanel(string originalPanelName, IGeometryPartConcept part, TransformationInfo transInfo)
        {
            if (part?.FindTransformedSurface(originalPanelName) is SurfaceConceptBase transformedPanel)
                return transformedPanel;

            return part?.FindSurfaceConcept(originalPanelName) as SurfaceConceptBase;
        }

        public static SurfaceConceptBase TransformSnapPanel(SurfaceConceptBase originalPanel, IGeometryPartConcept part, TransformationInfo transInfo)
        {
            if (part?.FindTransformedSurface(originalPanel.ScriptableName) is SurfaceConceptBase transformedPanel)
                return transformedPanel;

            return originalPanel;
        }

        [XmlIgnore]
        public DelegateCommand SplitCommand { get; private set; }

        public void SplitAtNode()
        {
            ParentPanel.SplitAtNode(this);
        }

        /// <summary>
        /// For each panel of the target that lies on the same location plane at the same value
        /// within Snap1D, sets the snap on the axis that runs across the outline direction. A
        /// direction that is mostly along U, such as (3, 1), sets the V target; otherwise the U
        /// target is set.
        /// </summary>
        internal void SetMostSuitableSnapCoordinate(GeneralPanel3DBase snapPanel)
        {
            GeneralPanel parent = ParentPanel;
            foreach (GeneralPanel panel in snapPanel.GeneralPanels)
            {
                if (panel.LocationPlane == parent.LocationPlane &&
                    Math.Abs(panel.LocationPlaneValue.ValueInMeter - parent.LocationPlaneValue.ValueInMeter) < Tolerance.Snap1D)
                {
                    var direction = GetUVDirectionVector();
                    if (Math.Abs(direction.X) > Math.Abs(direction.Y))
                        SnapPanelVGUIExpression = new SnapPanelComboBoxItem(snapPanel, false);
                    else
                        SnapPanelUGUIExpression = new SnapPanelComboBoxItem(snapPanel, false);
                }
            }
        }

        /// <summary>
        /// Reference to this node's master; it is empty for masters and for free nodes.
        /// </summary>
        private Reference<UVNode> _masterNode;

        public Reference<UVNode> MasterNode
        {
            get => _masterNode;
            // Keeps both sides consistent. The node leaves the old master's slave list and drops
            // the reference to that master's 3D panel. When the master is removed, the node first
            // copies the master's U/V and snap names so it keeps its place. The new master then
            // gets this node in its slave list and a data-flow reference, and its values are
            // copied.
            set
            {
                if (_masterNode.HasValue)
                {
                    _masterNode.Value.slaves.Remove(this);
                    DataFlowEntry?.ClearReference(_masterNode.Value.ParentPanel3D);
                }

                if (_masterNode.HasValue && !value.HasValue)
                    SetUVAndSnapPanelsFromMaster();

                SetReference(ref _masterNode, value, () => MasterNode);
                OnMasterNodeSet();
            }
        }

        private void OnMasterNodeSet()
        {
            if (!_masterNode.HasValue)
                return;

            _masterNode.Value.slaves.Add(this);
            AddReference(_masterNode.Value.ParentPanel3D);
            SetUVAndSnapPanelsFromMaster();
        }

        /// <summary>
        /// Copies the master's expressions, and its snap names unless the master snaps to this
        /// node's own 3D panel. The snap check uses the master's GUI item, which is null until the
        /// master's IntersectingPanels has been read; a snap name is then not copied.
        /// </summary>
        private void SetUVAndSnapPanelsFromMaster()
        {
            using (new InitializationScope())
            {
                var master = _masterNode.Value;
                UPos.Expression = master.UPos.Expression;
                VPos.Expression = master.VPos.Expression;

                if (master.SnapPanelUGUIExpression != null && master.SnapPanelUGUIExpression.SnapObject != ParentPanel3D)
                    SnapPanelU = master.SnapPanelU;

                if (master.SnapPanelVGUIExpression != null && master.SnapPanelVGUIExpression.SnapObject != ParentPanel3D)
                    SnapPanelV = master.SnapPanelV;
            }
        }

        public UVNode GetMaster()
        {
            return MasterNode.HasValue ? MasterNode.Value : null;
        }

        /// <summary>
        /// A slave reports no slaves of its own. A copy of the list is returned, so callers may
        /// change links while iterating.
        /// </summary>
        public List<UVNode> GetSlaves()
        {
            if (MasterNode.HasValue)
                return new List<UVNode>();

            return slaves.ToList();
        }

        /// <summary>
        /// Returns the whole group, master first, whichever member it is called on.
        /// </summary>
        public List<UVNode> GetAllConnectedNodes()
        {
            if (!MasterNode.HasValue)
                return new[] { this }.Concat(slaves).ToList();

            return new[] { MasterNode.Value }.Concat(MasterNode.Value.GetSlaves()).ToList();
        }

        /// <summary>
        /// Returns the slaves when there are any; otherwise it returns nodes of the part's
        /// surface-connected panels that lie at the same position or share a master.
        /// </summary>
        public List<UVNode> GetSlavesOrClosestNodes()
        {
            var slaveNodes = GetSlaves();
            if (slaveNodes != null && slaveNodes.Any())
                return slaveNodes;

            if (ParentPanel3D == null)
                return new List<UVNode>();

            return ParentPanel3D.ParentPart.GetDescendantsOfTypeGeneralPanelConnectedToSurface()
                .SelectMany(gp => gp.UVNodes)
                .Where(n => n != this && ArePointsEqual(n))
                .ToList();
        }

        /// <summary>
        /// True only for a master with at least two slaves.
        /// </summary>
        public bool CanBeRemovedWhenSlaveDeleted()
        {
            if (GetMaster() != null)
                return false;

            if (GetSlaves().Count <= 1)
                return false;

            return true;
        }

        public bool CanBeDeleted()
        {
            return CanBeDeleted(out _);
        }

        /// <summary>
        /// Shared nodes, first and last nodes, and nodes referenced by a scantlings object cannot
        /// be deleted; the message names the reason.
        /// </summary>
        public bool CanBeDeleted(out string errorMessage)
        {
            errorMessage = null;
            if (GetMaster() != null || GetSlaves().Any())
            {
                errorMessage = "Cannot delete nodes that are shared between two or more panels";
                return false;
            }

            int index = ParentPanel.UVNodes.IndexOf(this);
            if (index == 0 || index == ParentPanel.UVNodes.Count - 1)
            {
                errorMessage = "Cannot delete node at start or end of panel";
                return false;
            }

            if (GeometryPart.IsNodeReferencedByScantlingsObject(this))
            {
                errorMessage = "Cannot delete node referenced by a stiffener";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Variant used when a whole panel is deleted. Sharing is allowed when the partners are in
        /// that panel too: the master is in it and has only this slave, and every slave is in it.
        /// </summary>
        public bool CanBeDeleted(GeneralPanel panelToBeDeleted, out string errorMessage)
        {
            errorMessage = null;
            if (!IsNodeMasterValidInRelationToPanel(panelToBeDeleted) || !IsNodeSlaveValidInRelationToPanel(panelToBeDeleted))
            {
                errorMessage = "Cannot delete nodes that are shared between two or more panels";
                return false;
            }

            int index = ParentPanel.UVNodes.IndexOf(this);
            if (index == 0 || index == ParentPanel.UVNodes.Count - 1)
            {
                errorMessage = "Cannot delete node at start or end of panel";
                return false;
            }

            return true;
        }

        private bool IsNodeMasterValidInRelationToPanel(GeneralPanel panel)
        {
            UVNode master = GetMaster();
            if (master == null)
                return true;

            if (panel.UVNodes.Contains(master))
            {
                var masterSlaves = master.GetSlaves();
                if (masterSlaves.Count == 1 && masterSlaves[0] == this)
                    return true;
            }

            return false;
        }

        private bool IsNodeSlaveValidInRelationToPanel(GeneralPanel panel)
        {
            return GetSlaves().All(slave => panel.UVNodes.Contains(slave));
        }

        /// <summary>
        /// Joins this node to a master group. The master is resolved to the root first, so groups
        /// stay one level deep. Undo actions are recorded, then this node takes the master's values
        /// with Global coordinate types, and its own former slaves are moved to the master. On
        /// master-slave panels, the same-index nodes of sibling panels are paired with the master's
        /// sibling nodes by index, as far as the master has them.
        /// </summary>
        public void SetMasterNode(UVNode master, bool setOtherNodes = true, bool checkCanSetMaster = true)
        {
            if (master.MasterNode.HasValue)
            {
                // checkCanSetMaster is not passed on, so the recursive call uses its default of
                // true.
                SetMasterNode(master.MasterNode.Value, setOtherNodes);
                return;
            }

            if (checkCanSetMaster && !CanSetMasterNode(master))
                return;

            using (new SuspendDataFlowServiceScope(true))
            {
                var masterReference = new Reference<UVNode>(master);
                SetMasterNodeUnsafeSuspendUndoAction(masterReference);
                UPos.Expression = master.UPos.Expression;
                VPos.Expression = master.VPos.Expression;
                SnapPanelU = master.SnapPanelU;
                SnapPanelV = master.SnapPanelV;
                CoordinateTypeU = EnumCoordinateType.Global;
                CoordinateTypeV = EnumCoordinateType.Global;
                MasterNode = masterReference;

                // Iterates a copy of the field because GetSlaves returns nothing once MasterNode
                // is set, and each call removes the slave from this list.
                foreach (UVNode slave in slaves.ToList())
                {
                    slave.SetMasterNode(master, false);
                }

                if (setOtherNodes && ParentPanel.IsMasterSlavePanels)
                {
                    for (int i = 0; i < OtherNodes.Count; i++)
                    {
                        if (master.OtherNodes.Count > i)
                            OtherNodes[i].SetMasterNode(master.OtherNodes[i], false);
                    }
                }
            }
        }

        /// <summary>
        /// Records the old and new values of every property that SetMasterNode changes as undo
        /// actions. The old values are read before they are overwritten, and an empty reference
        /// records nothing.
        /// </summary>
        private void SetMasterNodeUnsafeSuspendUndoAction(Reference<UVNode> masterRef)
        {
            if (!masterRef.HasValue)
                return;

            UVNode master = masterRef.Value;
            NauticusHullUndoRedoService.AddUndoActionInUnsafeSuspend(new PropertyChangeUndoRedoAction(UPos, "ValueInMeter", UPos.ValueInMeter, master.UPos.ValueInMeter, string.Empty, null));
            NauticusHullUndoRedoService.AddUndoActionInUnsafeSuspend(new PropertyChangeUndoRedoAction(VPos, "ValueInMeter", VPos.ValueInMeter, master.VPos.ValueInMeter, string.Empty, null));
            NauticusHullUndoRedoService.AddUndoActionInUnsafeSuspend(new PropertyChangeUndoRedoAction(this, "SnapPanelU", SnapPanelU, master.SnapPanelU, string.Empty, null));
            NauticusHullUndoRedoService.AddUndoActionInUnsafeSuspend(new PropertyChangeUndoRedoAction(this, "SnapPanelV", SnapPanelV, master.SnapPanelV, string.Empty, null));
            NauticusHullUndoRedoService.AddUndoActionInUnsafeSuspend(new PropertyChangeUndoRedoAction(this, "CoordinateTypeU", CoordinateTypeU, master.CoordinateTypeU, string.Empty, null));
            NauticusHullUndoRedoService.AddUndoActionInUnsafeSuspend(new PropertyChangeUndoRedoAction(this, "CoordinateTypeV", CoordinateTypeV, master.CoordinateTypeV, string.Empty, null));
            NauticusHullUndoRedoService.AddUndoActionInUnsafeSuspend(new PropertyChangeUndoRedoAction(this, "MasterNode", MasterNode, masterRef, string.Empty, null));
        }

        /// <summary>
        /// Looks for a node at (u, v) on another surface-connected 3D panel whose location planes
        /// match; the first hit wins. It needs a geometry part and a 3D panel.
        /// </summary>
        public UVNode FindPossibleMaster(double u, double v)
        {
            if (GeometryPart != null && ParentPanel3D != null)
            {
                foreach (GeneralPanel panel in GeometryPart.GetDescendantsOfTypeGeneralPanelConnectedToSurface())
                {
                    if (panel.NodeSurface != null && panel.NodeSurface != ParentPanel3D && LocationPlanesMatch(panel.NodeSurface))
                    {
                        foreach (UVNode node in panel.UVNodes)
                        {
                            if (node.ArePointsEqual(u, v))
                                return node;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Compares location values panel by panel at the same index. The counts must match, and
        /// each pair may differ by at most Snap1D.
        /// </summary>
        private bool LocationPlanesMatch(GeneralPanel3DBase gp3D)
        {
            if (gp3D == null || gp3D.GeneralPanels.Count != ParentPanel3D.GeneralPanels.Count)
                return false;

            for (int i = 0; i < ParentPanel3D.GeneralPanels.Count; i++)
            {
                if (Math.Abs(gp3D.GeneralPanels[i].LocationPlaneValue.ValueInMeter - ParentPanel3D.GeneralPanels[i].LocationPlaneValue.ValueInMeter) > Tolerance.Snap1D)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Makes the found node the master, taking over its coordinates; no model update is
        /// triggered here.
        /// </summary>
        public UVNode TrySnapToNode(double u, double v)
        {
            UVNode master = FindPossibleMaster(u, v);
            if (master != null)
                SnapToNode(master, false, false, true);

            return master;
        }

        /// <summary>
        /// Parses both texts as length parameters and uses their values in metres.
        /// </summary>
        public UVNode TrySnapToNode(string u, string v)
        {
            var uParameter = new LengthParameter(u);
            var vParameter = new LengthParameter(v);
            return TrySnapToNode(uParameter.ValueInMeter, vParameter.ValueInMeter);
        }

        /// <summary>
        /// Goes through the MasterNode setter, so the node keeps the master's position.
        /// </summary>
        public void ClearMaster()
        {
            MasterNode = null;
        }

        /// <summary>
        /// Frees the given slaves, or all of them by default, and regroups them under the first one
        /// in dependency order of their snappable ancestors.
        /// </summary>
        public void ClearSlaves(IReadOnlyCollection<UVNode> slavesToClear = null)
        {
            if (slavesToClear == null)
                slavesToClear = GetSlaves();

            if (slavesToClear.Count > 0)
            {
                List<UVNode> sortedNodes = GetNodesSortedByDependency(slavesToClear);
                UVNode newMaster = sortedNodes[0];
                foreach (UVNode node in sortedNodes)
                {
                    node.ClearMaster();
                    if (node != newMaster)
                        node.SetMasterNode(newMaster, true);
                }
            }
        }

        private static List<UVNode> GetNodesSortedByDependency(IReadOnlyCollection<UVNode> nodes)
        {
            if (nodes.Count <= 0)
                return nodes.ToList();

            // ToDictionary requires each node to have a distinct snappable ancestor.
            Dictionary<ISnappable, UVNode> nodeToPanelDict = nodes.ToDictionary(s => s.SnappableAncestor, s => s);
            return nodes.Select(s => s.SnappableAncestor)
                .ToListSortedByDependency()
                .Select(n => nodeToPanelDict[n])
                .ToList();
        }

        /// <summary>
        /// With useCoordinatesOfThisNode, the target first takes this node's position and snap
        /// names, so the group ends up where this node was.
        /// </summary>
        public void SnapToNode(UVNode otherNode, bool triggerModelUpdate, bool useCoordinatesOfThisNode = false, bool checkCanSetMaster = true)
        {
            using (var undoScope = BeginUndoScope($"{ScriptableName}.SnapToNode({otherNode.ScriptableName});"))
            {
                using (new SuspendDataFlowServiceScope())
                {
                    if (useCoordinatesOfThisNode)
                    {
                        otherNode.UPos.Expression = UPos.Expression;
                        otherNode.VPos.Expression = VPos.Expression;
                        otherNode.SnapPanelU = SnapPanelU;
                        otherNode.SnapPanelV = SnapPanelV;
                    }

                    SetMasterNode(otherNode, true, checkCanSetMaster);
                }

                undoScope.Complete();
            }

            if (triggerModelUpdate)
            {
                NotifyChanged();
                DataFlowService.Service.UpdateAsync("Geometry");
            }
        }

        public bool CanSetMasterNode(UVNode master)
        {
            return ParentPanel.CanSetMasterNode(master, this, out _);
        }

        /// <summary>
        /// True for a direct master link in either direction, or for two nodes of different panels
        /// that share a master. Two nodes of the same panel are not treated as connected through a
        /// shared master.
        /// </summary>
        public bool IsConnectedTo(UVNode otherNode)
        {
            if (_masterNode.Value == otherNode)
                return true;

            if (otherNode._masterNode.Value == this)
                return true;

            if (ParentPanel == otherNode.ParentPanel)
                return false;

            return _masterNode.HasValue && _masterNode.Value == otherNode._masterNode.Value;
        }

        /// <summary>
        /// Returns the U snap panel when it is not transformed, then the V panel likewise. After
        /// that it tries the transformed counterpart of the U or V panel, then the master's panel
        /// if that is transformed, and finally the master panel's transformed counterpart.
        /// </summary>
        public IGeneralPanel3DTransformed FindConnectedTransformedPanel()
        {
            var panelU = ParentPanel3D.ParentPart.FindSurfaceConcept(SnapPanelU) as SurfaceConceptBase;
            if (panelU != null && !panelU.IsTransformed())
            {
                return panelU as IGeneralPanel3DTransformed;
            }

            var panelV = ParentPanel3D.ParentPart.FindGeneralPanelByScriptableName(SnapPanelV);
            if (panelV != null && !panelV.IsTransformed())
            {
                return panelV as IGeneralPanel3DTransformed;
            }

            if (panelU != null)
            {
                return ParentPanel3D.ParentPart.FindTransformedSurface(panelU) as IGeneralPanel3DTransformed;
            }

            if (panelV != null)
            {
                return ParentPanel3D.ParentPart.FindTransformedSurface(panelV) as IGeneralPanel3DTransformed;
            }

            if (MasterNode.HasValue)
            {
                if (MasterNode.Value.ParentPanel3D.IsTransformed())
                {
                    return MasterNode.Value.ParentPanel3D as IGeneralPanel3DTransformed;
                }

            }
            if (MasterNode.HasValue)
            {
                return ParentPanel3D.ParentPart.FindTransformedSurface(MasterNode.Value.ParentPanel3D) as IGeneralPanel3DTransformed;
            }

            return null;
        }

        /// <summary>
        /// Nodes linked through a shared master, or where the other node's master is this node,
        /// count as equal. Any other pair, including one where this node's master is the other
        /// node, is compared by curve-point position within the snap tolerance.
        /// </summary>
        public bool ArePointsEqual(UVNode otherNode)
        {
            if (otherNode._masterNode.Value == this || (_masterNode.HasValue &&
                                                        _masterNode.Value ==
                                                        otherNode._masterNode.Value)) //connected to same master node
                return true;

            return CurvePoint.SamePos(otherNode.CurvePoint, Tolerance.Snap);
        }

        public bool ArePointsEqual(double u, double v)
        {
            // Builds the comparison point with the location value as X and u, v as Y and Z.
            var point = new Point3D(ParentPanel.LocationPlaneValue.ValueInMeter, u, v);

            return CurvePoint.SamePos(point, Tolerance.Snap);
        }

        public double DistanceToSquared(UVNode otherNode)
        {
            return CurvePoint.DistanceToSquared(otherNode.CurvePoint);
        }

        /// <summary>
        /// Outline segments touching the node. The first node has only segment 0. The last node has
        /// only the final segment when there is one segment fewer than nodes. An inner node k has
        /// segments k-1 and k, so node 2 gets segments 1 and 2.
        /// </summary>
        public List<UVSegment> GetSegmentsAtNode()
        {
            var parent = ParentPanel;
            if (parent == null || parent.UVSegments.Count <= 0)
                return new List<UVSegment>();

            var node = parent.UVNodes.IndexOf(this);
            if (node == 0 && parent.UVSegments.Count > 0)
                return new List<UVSegment> { parent.UVSegments[0] };

            if (node == parent.UVNodes.Count - 1 && parent.UVSegments.Count == parent.UVNodes.Count - 1)
                return new List<UVSegment> { parent.UVSegments.Last() };

            if (parent.UVSegments.Count >= node)
                return new List<UVSegment> { parent.UVSegments[node - 1], parent.UVSegments[node] };
            return new List<UVSegment>();
        }

        /// <summary>
        /// The node's own 3D panel with its segments comes first, then the snap panels without
        /// segments, then the slaves' panels and the master's panel with their segments.
        /// </summary>
        public List<Tuple<SurfaceConceptBase, List<UVSegment>>> GetIntersectingPanelsAndSegments()
        {
            List<Tuple<SurfaceConceptBase, List<UVSegment>>> result = new List<Tuple<SurfaceConceptBase, List<UVSegment>>> { new Tuple<SurfaceConceptBase, List<UVSegment>>(ParentPanel3D, GetSegmentsAtNode()) };

            if (SnapPanelUDefined())
            {
                var panel = ParentPanel3D?.ParentPart?.FindSurfaceConcept(SnapPanelU) as SurfaceConceptBase;
                if (panel != null)
                    result.Add(new Tuple<SurfaceConceptBase, List<UVSegment>>(panel, null));
            }
            if (SnapPanelVDefined())
            {
                var panel = ParentPanel3D?.ParentPart?.FindSurfaceConcept(SnapPanelV) as SurfaceConceptBase;
                if (panel != null)
                    result.Add(new Tuple<SurfaceConceptBase, List<UVSegment>>(panel, null));
            }

            foreach (var slave in GetSlaves())
            {
                result.Add(new Tuple<SurfaceConceptBase, List<UVSegment>>(slave.ParentPanel3D, slave.GetSegmentsAtNode()));
            }

            if (MasterNode.HasValue)
            {
                result.Add(new Tuple<SurfaceConceptBase, List<UVSegment>>(MasterNode.Value.ParentPanel3D, MasterNode.Value.GetSegmentsAtNode()));
            }

            return result;
        }

        /// <summary>
        /// Returns the node's own 3D panel and, optionally, the 3D panels of the whole master/slave
        /// group. Panels without a parent part are left out.
        /// </summary>
        private HashSet<GeneralPanel3DBase> GetDirectlyAffectedPanels(bool includeMasterSlaveNodes)
        {
            HashSet<GeneralPanel3DBase> directlyAffectedPanels = new HashSet<GeneralPanel3DBase>();
            if (ParentPanel3D?.ParentPart != null)
            {
                directlyAffectedPanels.Add(ParentPanel3D);
            }

            if (includeMasterSlaveNodes)
            {
                var masterAndSlaves = GetAllConnectedNodes();
                var allAffectedPanels = masterAndSlaves.Select(n => n.ParentPanel3D).ToList();
                directlyAffectedPanels.AddPanels(allAffectedPanels.Where(p => p.ParentPart != null));
            }

            return directlyAffectedPanels;
        }

        /// <summary>
        /// The affected set grows in three rings: the directly affected panels, their snap and
        /// limit panels, and every surface in the part that depends on those.
        /// </summary>
        private HashSet<SurfaceConceptBase> GetAffectedPanels(bool includeMasterSlaveNodes)
        {
            if (ParentPanel3D?.ParentPart == null)
            {
                return new HashSet<SurfaceConceptBase>();
            }

            HashSet<SurfaceConceptBase> affectedPanels = new HashSet<SurfaceConceptBase>();

            foreach (var panel3D in GetDirectlyAffectedPanels(includeMasterSlaveNodes))
            {
                affectedPanels.Add(panel3D);
            }

            List<SurfaceConceptBase> dependentSnapAndLimitPanels = affectedPanels
                .OfType<GeneralPanel3DBase>()
                .SelectMany(p => p.GetSnapAndLimitPanels())
                .ToList();

            foreach (var p in dependentSnapAndLimitPanels)
            {
                affectedPanels.Add(p);
            }

            IEnumerable<SurfaceConceptBase> newAffectedPanels = dependentSnapAndLimitPanels.GetAllDependents(ParentPanel3D.ParentPart.GetDescendantsOfTypeSurface());
            foreach (var p in newAffectedPanels)
            {
                affectedPanels.Add(p);
            }

            return affectedPanels;
        }

        /// <summary>
        /// Inward surface normal at this node, taken from the 3D surface's curve reference that
        /// uses the parent panel's curve. A default vector is returned when no reference matches.
        /// </summary>
        public Vector3D GetSurfaceNormalIn()
        {
            var surface = ParentPanel3D?.Surface;
            if (surface == null)
                return new Vector3D();

            foreach (var curveReference in surface.CurveReferences)
            {
                if (curveReference.Curve != ParentPanel?.Curve || curveReference.Curve == null || CurvePoint == null)
                    continue;
                GetSurfaceNormal(curveReference, out Vector3D normalIn, out var normalOut);
                return normalIn;
            }

            return new Vector3D();
        }

        private void GetSurfaceNormal(CurveReference curveReference, out Vector3D normalIn, out Vector3D normalOut)
        {
            // Finds the vertex by identity with the curve point first, then by position.
            var vertex = curveReference.VertexReferences.FirstOrDefault(vr => vr.Point == CurvePoint)?.Vertex;
            if (vertex == null)
                vertex = curveReference.VertexReferences.FirstOrDefault(vr => vr.Vertex.SamePos(CurvePoint))?.Vertex;

            curveReference.GetSurfaceNormal(vertex, out normalIn, out normalOut);
        }

        /// <summary>
        /// Applies a node edit in one undo scope. When no snap panel is currently set, it tries to
        /// snap to a node at the new point; if no node is found, it sets the coordinates. It then
        /// updates the snap items and the knuckle flag, and updates the model once, excluding a new
        /// master's panel. A failure is written to the console, and the scope is left without
        /// Complete.
        /// </summary>
        public void SetGeometryProperties(string u, string v, EnumCoordinateType uCoordinateType, EnumCoordinateType vCoordinateType, SnapPanelComboBoxItem snapU, SnapPanelComboBoxItem snapV, bool isKnuckle)
        {
            using (new SuspendDataFlowServiceScope(true))
            {
                UVNode nodeToSnapTo = null;

                using (var undoScope = BeginUndoScope())
                {
                    try
                    {

                        if (!SnapPanelDefined())
                        {
                            nodeToSnapTo = TrySnapToNode(u, v);
                        }
                        
                        if (nodeToSnapTo == null)
                        {
                            SetUAndV(u, uCoordinateType, v, vCoordinateType, true);
                        }

                        if (SnapPanelUGUIExpression != snapU)
                        {
                            SnapPanelUGUIExpression = snapU;
                        }

                        if (SnapPanelVGUIExpression != snapV)
                        {
                            SnapPanelVGUIExpression = snapV;
                        }

                        SetIsKnuckle(isKnuckle, false);
                        this.UpdateModel(true, nodeToSnapTo);
                        undoScope.Complete();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"Node update failed: {ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Swaps roles with the current master: this node leaves the group, and then the other
        /// slaves and finally the old master are attached to it.
        /// </summary>
        public void MakeThisMasterNode()
        {
            if (!MasterNode.HasValue)
            {
                return;
            }

            var master = MasterNode.Value;
            MasterNode = null;
            foreach (UVNode otherSlave in master.GetSlaves())
            {
                otherSlave.MasterNode = this;
            }
            master.ClearSlaves();

            master.MasterNode = this;
        }
        private ModelChangeMode GetChangeMode()
        {
            return ParentPanel3D == null ? ModelChangeMode.Structure : ModelChangeMode.Geometry;
        }

        /// <summary>
        /// Connected segments with a radius above Snap1D get radius zero, along with their
        /// counterpart segments.
        /// </summary>
        internal void ConvertRadiusToSplineOnConnectedSegments()
        {
            foreach (var segment in GetSegmentsAtNode())
            {
                if (segment.Radius.ValueInMeter <= Tolerance.Snap1D)
                    continue;

                segment.Radius.ValueInMeter = 0;
                foreach (var otherSegment in segment.OtherSegments)
                {
                    otherSegment.Radius.ValueInMeter = 0;
                }
            }
        }
    }
}
