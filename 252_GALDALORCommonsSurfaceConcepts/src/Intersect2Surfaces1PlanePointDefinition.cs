using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Annotations;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts;

/// <summary>
/// The Intersect2Surfaces1Plane point definition. Understand two surfaces and Intersect Plane with PlaneValue
/// </summary>
public class Intersect2Surfaces1PlanePointDefinition : PointDefinition
{
    #region fields

    private Reference<SurfaceConceptBase> _surface1;
    private Reference<SurfaceConceptBase> _surface2;
    private EnumIntersectPlane _plane;
    #endregion

    /// <summary>
    /// Gets or sets the surface 1 as reference.
    /// </summary>
    [DataFlow(DataFlowRelation.Out)]
    [CopyForObject(CopyMode.Reference)]
    public Reference<SurfaceConceptBase> Surface1
    {
        get => _surface1;
        set => SetReference(ref _surface1, value, () => Surface1);
    }

    /// <summary>
    /// Gets or sets the surface 2 as reference.
    /// </summary>
    [DataFlow(DataFlowRelation.Out)]
    [CopyForObject(CopyMode.Reference)]
    public Reference<SurfaceConceptBase> Surface2
    {
        get => _surface2;
        set => SetReference(ref _surface2, value, () => Surface2);
    }

    /// <summary>
    /// Gets or sets the intersecting plane.
    /// </summary>
    [DataFlow(DataFlowRelation.Out)]
    [CopyForObject(CopyMode.ByValue)]
    public EnumIntersectPlane Plane
    {
        get => _plane;
        set => SetValue(ref _plane, value, () => Plane);
    }

    private LengthParameter planeValue;
    /// <summary>
    /// Gets or sets the plane first value as parameter.
    /// </summary>
    [DataFlow(DataFlowRelation.Out)]
    [CopyForObject(CopyMode.ByValue)]
    public LengthParameter PlaneValue
    {
        get => planeValue ??= new LengthParameter();
        set => SetParameter(ref planeValue, value, "PlaneValue");
    }

    /// <summary>
    /// Evaluates the definition and returns the intersection curve point.
    /// </summary>
    /// <returns>the point</returns>
    public override CurvePoint Evaluate()
    {
        if (!Surface1.HasValue || !Surface2.HasValue)
        {
            return null;
        }

        var surfConList = new List<SurfaceConceptBase>()
        {
            Surface1, Surface2
        };

        // The first surface that is not planar is taken as the one to cut; the remaining one must
        // be a plane.
        var surf1Con = surfConList.FirstOrDefault(s => !s.Surface.IsPlane()); //the nurb
        SurfaceConceptBase surf2Con = null;
        // When both surfaces are planar, the order given is kept and Surface2 serves as the plane.
        if (surf1Con == null)
        {
            // if not found try another way
            surf1Con = Surface1;
            surf2Con = Surface2;
        }
        else
        {
            // Compares by reference, so if Surface1 and Surface2 are the same object no second
            // surface is found and Evaluate returns null.
            surf2Con = surfConList.FirstOrDefault(s => s != surf1Con); //the plane
        }

        if (surf1Con == null || surf2Con == null)
        {
            return null;
        }
            
            
        // Only a planar second surface yields the plane used for the intersection; any other shape
        // gives no point.
        if (!surf2Con.Surface.IsPlane(out var plane1))
        {
            return null;
        }

        // The second cutting plane comes from the chosen coordinate plane at the parameter value
        // in meters.
        var plane2 = new PlaneObject(Plane, PlaneValue.ValueInMeter);
        var points = IntersectHelper.IntersectSurfaceWithTwoPlanes(surf1Con.Surface, plane1, plane2);
        // Several intersection points may exist; only the first one found is returned, and null or
        // empty results give null.
        if (points?.Count > 0)
        {
            return points[0];

        }
        return null;
    }
    /// <summary>
    /// Tries to get a definition-specific coordinate expression for the given coordinate.
    /// </summary>
    /// <param name="coordinate">The coordinate to get the expression for.</param>
    /// <param name="expression">The expression if available.</param>
    /// <returns>True if a specific expression is available and its out param represents it; False otherwise.</returns>
    protected override bool TryGetDefinitionSpecificCoordinateExpression(EnumCoordinate coordinate, out string expression)
    {
        expression = null;
        // Only the coordinate matching the intersecting plane has its own expression; the other
        // two fall back to the evaluated position.
        if (Plane.ToEnumCoordinate() == coordinate)
        {
            expression = PlaneValue.Expression;
        }

        return expression != null;
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
    {
        base.OnPropertyChanged(e);
        var pointConcept = this.GetParent() as PointConcept;
        if (pointConcept == null) { return; }

        // The parent's data flow reference to the parameter is refreshed by hand whenever the
        // parameter object is replaced.
        if (e.PropertyName == "PlaneValue")
        {
            //Parameter copies are not handled by CopyForObject yet,
            //so it needs to be changed manually here
            pointConcept.AddReference(PlaneValue);
        }

        if (e.PropertyName == "Surface1")
        {
            pointConcept.AddReference(Surface1.Value);
        }

        if (e.PropertyName == "Surface2")
        {
            pointConcept.AddReference(Surface2.Value);
        }
    }

    /// <summary>
    /// Rebinds the surface references and the parameter expression after load or copy, then
    /// rebuilds the data flow links.
    /// </summary>
    public override void UpdateReferences()
    {
        // Writing a different value and then the original forces the expression to be reparsed, so
        // references inside it are resolved again; assigning the same text directly would not
        // register as a change.
        var copy = PlaneValue.Expression;
        PlaneValue.Expression = "0m";
        PlaneValue.Expression = copy;
        ResolveReference(ref _surface1);
        ResolveReference(ref _surface2);
        UpdateDataFlowRelations();
    }

    public void UpdateDataFlowRelations(object sender, NotifyCollectionChangedEventArgs e)
    {
        UpdateDataFlowRelations();
    }
        
    public override void UpdateDataFlowRelations()
    {
        var pointConcept = this.GetParent() as PointConcept;
        if (pointConcept == null) { return; }
        pointConcept.AddReference(Surface1.Value);
        pointConcept.AddReference(Surface2.Value);
        pointConcept.AddReference(PlaneValue);
    }

    protected override void RegisterChildrenInDataFlow()
    {
        PlaneValue?.RegisterInDataFlow("Geometry");
    }

    protected override void DeleteChildrenFromDataFlow()
    {
        DeleteFromDataFlow(PlaneValue);
    }
       
    public override PointDefinition CreateCopy(PointConcept pointConcept, TransformationInfo transInfo,
        ICopyMappings mapping)
    {
        var def = new Intersect2Surfaces1PlanePointDefinition();
        // The new definition is attached to the point before its properties are set, so property
        // change handlers find the parent point.
        pointConcept.Definition = def;
        // A mapped copy of the surface is used when one exists; otherwise the copy keeps pointing
        // at the original surface.
        def.Surface1 = mapping?.GetCopy<SurfaceConceptBase>(Surface1.Value) ?? Surface1.Value;
        def.Surface2 = mapping?.GetCopy<SurfaceConceptBase>(Surface2.Value) ?? Surface2.Value;
        def.Plane = Plane;
        // The parameter is copied with the transformation applied along the plane's coordinate.
        def.PlaneValue = SurfaceConceptHelper.CreateLengthParameterCopy(PlaneValue, transInfo, 
            Plane.ToEnumCoordinate(), mapping);
        return def;
    }
        
    /// <summary>
    /// Only surfaces that are set are returned; unset references are skipped.
    /// </summary>
    internal override IEnumerable<ISortableObject> GetSources()
    {
        var sources = new List<ISortableObject>();
        if (Surface1.HasValue)
        {
            sources.Add(Surface1.Value);
        }
        if (Surface2.HasValue)
        {
            sources.Add(Surface2.Value);
        }

        return sources;
    }
}
