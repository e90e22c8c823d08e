/*
 * Describes where a structure sits on a panel, through a reference type and one of a panel name, a
 * UV node, a surface concept or a length coordinate, and feeds these links into the data flow
 * graph. Setting PanelName drops the data flow reference to the old panel, stores the name, then
 * adds the newly matched panel. ResolveReferenceValue keeps the node or the surface depending on
 * the type. GetPositionValueInMeter turns the reference into a coordinate, falling back to the
 * ancestor panel's start or end. PerformDataFlowUpdate notifies and requests an asynchronous
 * update.
 */
using System.Linq.Expressions;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel;

public class StructureReference : WorkspaceObject
{
    private string _panelName;
    private string _panelObjectName;
    private RelationalProperty<EnumParameter<StructureReferenceType>> _referenceTypeEnum;
    private Reference<SurfaceConceptBase> _referenceSurface;
    private Reference<UVNode> _referenceNode;
    private LengthParameter _positionCoordinate;

    public StructureReferenceType ReferenceType
    {
        get { return ReferenceTypeEnum.Value; }
        set
        {
            ReferenceTypeEnum.Value = value;
        }
    }

    public EnumParameter<StructureReferenceType> ReferenceTypeEnum
    {
        get
        {
            // Built on first access with CreateParameter as the factory, so the constructor and
            // ReferenceType can use it without prior setup.
            if (_referenceTypeEnum == null)
            {
                _referenceTypeEnum = new RelationalProperty<EnumParameter<StructureReferenceType>>(this, nameof(_referenceTypeEnum), CreateParameter<EnumParameter<StructureReferenceType>>);
            }
            return _referenceTypeEnum.Value;
        }
    }

    public StructureReference()
    {
        // New references start as Stiffener until a caller sets another type.
        ReferenceTypeEnum.Value = StructureReferenceType.Stiffener;
    }

    public string StructureName { get; set; }

    public string PanelName
    {
        get { return _panelName; }
        set
        {
            // Clear the old reference before changing the name
            DataFlowEntry?.ClearReference(GetReferencedPanel());
            // GetReferencedPanel matches on the current PanelName, so the clear above only finds
            // the old panel because it runs before this assignment.
            _panelName = value;

            SetDataFlowReferencesFromPanelName();
        }
    }

    public string PanelObjectName
    {
        get { return _panelObjectName; }
        set { SetValue(ref _panelObjectName, value, () => PanelObjectName); }
    }

    public Reference<UVNode> ReferenceNode
    {
        get { return _referenceNode; }
        set
        {
            SetReference(ref _referenceNode, value, () => ReferenceNode);
            NotifyChanged();
        }
    }

    public Reference<SurfaceConceptBase> ReferenceSurface
    {
        get { return _referenceSurface; }
        set
        {
            SetReference(ref _referenceSurface, value, () => ReferenceSurface);
            NotifyChanged();
        }
    }

    /// <summary>
    /// Node, StartPanelNode and EndPanelNode resolve the node and drop the surface; Surface does
    /// the reverse; any other type leaves both references as they are.
    /// </summary>
    public void ResolveReferenceValue()
    {
        if (ReferenceType == StructureReferenceType.Node || ReferenceType == StructureReferenceType.StartPanelNode || ReferenceType == StructureReferenceType.EndPanelNode)
        {
            ResolveReferenceNode();
            ReferenceSurface = null;
        }
        else if (ReferenceType == StructureReferenceType.Surface)
        {
            ResolveReferenceSurface();
            ReferenceNode = null;
        }
    }

    private void ResolveReferenceNode()
    {
        ResolveReference(ref _referenceNode);
    }

    private void ResolveReferenceSurface()
    {
        //This is a backward comp for older models, where the panel name may hold the name of the surface variable.
        if (string.IsNullOrEmpty(PanelName) == false)
        {
            var scriptingService = ServiceContainer.Current.Resolve<IScriptingService>();
            if (scriptingService != null && string.IsNullOrEmpty(PanelName) == false && scriptingService.HasVariable(PanelName))
            {
                var value = scriptingService.GetValue(PanelName) as SurfaceConceptBase;
                if (value != null)
                {
                    // A matching SurfaceConceptBase variable replaces the name: clearing PanelName
                    // through its setter also removes the data flow reference to a panel of that
                    // name, and the early return skips resolving the stored reference.
                    ReferenceSurface = value;
                    PanelName = null;
                    return;
                }
            }
        }

        // Reached when no variable matched; a surface already set is kept, otherwise the stored
        // reference is resolved.
        if (!ReferenceSurface.HasValue)
        {
            ResolveReference(ref _referenceSurface);
        }
    }

    public LengthParameter PositionCoordinate
    {
        get { return _positionCoordinate; }
        set { SetParameter(ref _positionCoordinate, value, nameof(PositionCoordinate)); }
    }

    /// <summary>
    /// Position with a coordinate returns its meter value, so 2.5 m gives 2.5; otherwise an
    /// ICrossSectionPart ancestor is needed and the ancestor panel's start or end coordinate is
    /// returned, or -1 when neither applies.
    /// </summary>
    public double GetPositionValueInMeter()
    {
        if (ReferenceType == StructureReferenceType.Position && PositionCoordinate != null)
        {
            return PositionCoordinate.ValueInMeter;
        }

        var parentCrossSectionPart = this.GetAncestor<ICrossSectionPart>();
        if (parentCrossSectionPart == null)
            return -1;

        var parentPathPosition = this.GetAncestor<PathPositions>();
        // The start check runs first, so a reference that is both the start and the end position
        // of its PathPositions yields StartCoordinate.
        if (ReferenceType == StructureReferenceType.StartPanel || parentPathPosition.StartPosition.StructureReference == this)
        {
            return this.GetAncestor<Panel>().StartCoordinate;
        }
        if (ReferenceType == StructureReferenceType.EndPanel || parentPathPosition.EndPosition.StructureReference == this)
        {
            return this.GetAncestor<Panel>().EndCoordinate;
        }
        return -1;
    }

    public EnumCoordinate PositionAxis { get; set; }

    /// <summary>
    /// Excluded from XML serialization, so XmlSerializer neither writes nor reads this point.
    /// </summary>
    [XmlIgnore]
    public Point3D? PositionPoint { get; set; }

    public ClickPoint IntersectionNearestPoint { get; set; }

    /// <summary>
    /// True for these six node, panel-panel intersection and surface types; Position, StartPanel,
    /// EndPanel and Stiffener give false.
    /// </summary>
    public bool IsDefinedByReferencePoint
    {
        get
        {
            return ReferenceType == StructureReferenceType.StartPanelNode
                   || ReferenceType == StructureReferenceType.StartPanelPanelIntersection
                   || ReferenceType == StructureReferenceType.Node
                   || ReferenceType == StructureReferenceType.EndPanelNode
                   || ReferenceType == StructureReferenceType.EndPanelPanelIntersection
                   || ReferenceType == StructureReferenceType.Surface;
        }
    }

    public bool IsReferenceValid
    {
        get
        {
            // Any one source counts, whatever ReferenceType is: a node, a surface, or a non-empty
            // panel object name or panel name.
            return ReferenceNode.HasValue || ReferenceSurface.HasValue || !string.IsNullOrEmpty(PanelObjectName) || !string.IsNullOrEmpty(PanelName);
        }
    }

    #region IDataFlowSource
    
    public void PerformDataFlowUpdate()
    {
        // Does nothing unless the data flow service exists, is not suspended and this object has a
        // data flow entry.
        if (DataFlowService.Service != null && !DataFlowService.Service.IsSuspended && DataFlowEntry != null)
        {
            NotifyChanged();
            DataFlowService.Service.UpdateAsync("Geometry");
        }
    }

    public override void UpdateDataFlowRelations()
    {
        // Base relations are set first, then the named panel, then the surface, each added as a
        // reference.
        base.UpdateDataFlowRelations();
        SetDataFlowReferencesFromPanelName();

        // ReferenceSurface might also get here as a reference (not via UVNode)
        if (ReferenceSurface.HasValue)
        {
            AddReference(ReferenceSurface.Value);
        }
    }

    private void SetDataFlowReferencesFromPanelName()
    {
        if (string.IsNullOrEmpty(PanelName))
        {
            return;
        }

        var referencedPanel = GetReferencedPanel();
        if (referencedPanel != null)
        {
            AddReference(referencedPanel);
        }
    }

    private Concept GetReferencedPanel()
    {
        // Takes the first panel named PanelName across all structural objects of the nearest
        // StructuralPartModel ancestor; null with no such ancestor or no match.
        var structuralPart = this.GetAncestor<StructuralPartModel>();
        var panel = structuralPart?.StructuralObjects.SelectMany(so => so.Panels)
            .FirstOrDefault(c => c.Name == PanelName);
        return panel;
    }

    /// <summary>
    /// Both overrides are empty, so a data flow run performs no action for this object.
    /// </summary>
    public override void PerformAction(IDataFlowSource[] sourceArray)
    {
    }

    public override void PerformActionOnException(IDataFlowSource[] sourceArray)
    {
    }

    #endregion
}
