/*
 * Computes a point where one surface meets two planes, all three drawn from referenced surface
 * concepts. Evaluate takes the first non-planar surface as the one to cut and the other two as
 * planes, then returns the first point from IntersectHelper.IntersectSurfaceWithTwoPlanes, or null
 * when a reference is unset, a supposed plane is not planar, or nothing intersects.
 * UpdateReferences resolves the three references and then registers them on the parent
 * PointConcept's data flow. CreateCopy attaches a new definition to a given point concept,
 * swapping in mapped copies of the surfaces where a mapping supplies them.
 */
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
/// The Intersect3Surfaces point definition. Understand three surfaces and calculate the intesection point
/// </summary>
public class Intersect3SurfacesPointDefinition : PointDefinition
{
    #region fields

    private Reference<SurfaceConceptBase> _surface1;
    private Reference<SurfaceConceptBase> _surface2;
    private Reference<SurfaceConceptBase> _surface3;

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
    /// Gets or sets the surface 3 as reference.
    /// </summary>
    [DataFlow(DataFlowRelation.Out)]
    [CopyForObject(CopyMode.Reference)]
    public Reference<SurfaceConceptBase> Surface3
    {
        get => _surface3;
        set => SetReference(ref _surface3, value, () => Surface3);
    }
        
    /// <summary>
    /// Evaluates the definition and returns the intersection curve point.
    /// </summary>
    /// <returns>the point</returns>
    public override CurvePoint Evaluate()
    {
        if (!Surface1.HasValue || !Surface2.HasValue || !Surface3.HasValue)
        {
            return null;
        }

        var surfConList = new List<SurfaceConceptBase>()
        {
            Surface1, Surface2, Surface3
        };

        // Picks the first non-planar surface to cut. For example, with Surface1 a plane, Surface2
        // curved and Surface3 a plane, Surface2 is cut by Surface1 and Surface3.
        var surf1Con = surfConList.FirstOrDefault(s => !s.Surface.IsPlane()); //the nurb
        SurfaceConceptBase surf2Con = null;
        SurfaceConceptBase surf3Con = null;
        // When all three are planar, the declared order is kept, so Surface1 becomes the cut
        // surface and Surface2 and Surface3 become the planes.
        if (surf1Con == null)
        {
            // if not found try another way
            surf1Con = Surface1;
            surf2Con = Surface2;
            surf3Con = Surface3;
        }
        else
        {
            surf2Con = surfConList.FirstOrDefault(s => s != surf1Con); //the plane
            // Excludes both earlier picks. If the same concept is referenced twice, for example as
            // the curved Surface1 and Surface2 with a plane in Surface3, nothing is left here and
            // the point evaluates to null.
            surf3Con = surfConList.FirstOrDefault(s => s != surf1Con && s != surf2Con);//the other plane
        }

        if (surf1Con == null || surf2Con == null || surf3Con == null)
        {
            return null;
        }


        // Also rejects inputs with two non-planar surfaces, since the second of them lands here
        // and yields no plane.
        if (!surf2Con.Surface.IsPlane(out var plane1))
        {
            return null;
        }
            
        if (!surf3Con.Surface.IsPlane(out var plane2))
        {
            return null;
        }
            
        // Only the first intersection point is used; any further solutions are dropped.
        var points = IntersectHelper.IntersectSurfaceWithTwoPlanes(surf1Con.Surface, plane1, plane2);
        if (points?.Count > 0)
        {
            return points[0];
        }
        return null;
    }

    public override void UpdateReferences()
    {
        // The references are resolved before UpdateDataFlowRelations, because that step reads each
        // Surface.Value.
        ResolveReference(ref _surface1);
        ResolveReference(ref _surface2);
        ResolveReference(ref _surface3);
        UpdateDataFlowRelations();
    }

    /// <summary>
    /// Event-handler form that ignores its arguments and refreshes the data-flow links.
    /// </summary>
    public void UpdateDataFlowRelations(object sender, NotifyCollectionChangedEventArgs e)
    {
        UpdateDataFlowRelations();
    }
        
    public override void UpdateDataFlowRelations()
    {
        // Does nothing until the definition has a PointConcept parent.
        var pointConcept = this.GetParent() as PointConcept;
        if (pointConcept == null) { return; }
        pointConcept.AddReference(Surface1.Value);
        pointConcept.AddReference(Surface2.Value);
        pointConcept.AddReference(Surface3.Value);
    }

    public override PointDefinition CreateCopy(PointConcept pointConcept, TransformationInfo transInfo,
        ICopyMappings mapping)
    {
        var def = new Intersect3SurfacesPointDefinition();
        // Attaches the new definition to the point concept before its references are set. A null
        // mapping, or one without a copy, keeps the original surface.
        pointConcept.Definition = def;
        def.Surface1 = mapping?.GetCopy<SurfaceConceptBase>(Surface1.Value) ?? Surface1.Value;
        def.Surface2 = mapping?.GetCopy<SurfaceConceptBase>(Surface2.Value) ?? Surface2.Value;
        def.Surface3 = mapping?.GetCopy<SurfaceConceptBase>(Surface3.Value) ?? Surface3.Value;
        return def;
    }
        
        
    /// <summary>
    /// Lists only the references that are set, so it yields zero to three sources.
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
        if (Surface3.HasValue)
        {
            sources.Add(Surface3.Value);
        }

        return sources;
    }
}
