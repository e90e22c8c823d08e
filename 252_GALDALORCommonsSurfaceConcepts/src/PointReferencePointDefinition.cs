/*
 * Defines a point from an existing point concept, optionally placed on a referenced curve concept.
 * Evaluate either intersects that curve with the referenced point or wraps the point directly,
 * then records on the result both the referenced curve and the curves the source point already lay
 * on. OnPropertyChanged keeps the parent PointConcept's data-flow references current: when Curve
 * or Point is replaced, it clears the old reference and adds the new one. GetSources and
 * CreateCopy expose and duplicate the two references.
 */
using System.Collections.Generic;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Annotations;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts;

/// <summary>
/// The reference point definition. This definition defines the point for a geometry based on an existing point and optionally a curve.
/// </summary>
public class PointReferencePointDefinition : PointDefinition
{
    private Reference<CurveConcept> curve;

    private Reference<PointConcept> point;

    /// <summary>
    /// Gets or sets the Curve containing the point.
    /// </summary>
    /// <value>The curve.</value>
    [DataFlow(DataFlowRelation.In)]
    [CopyForObject(CopyMode.Reference)]
    public Reference<CurveConcept> Curve
    {
        get => curve;
        set => SetReference(ref curve, value, () => Curve);
    }

    /// <summary>
    /// Gets or sets the point.
    /// </summary>
    /// <value>The point.</value>
    [DataFlow(DataFlowRelation.In)]
    [CopyForObject(CopyMode.Reference)]
    public Reference<PointConcept> Point
    {
        get => point;
        set => SetReference(ref point, value, () => Point);
    }

    /// <summary>
    /// Evaluates the point that is referenced
    /// </summary>
    /// <returns>the point</returns>
    public override CurvePoint Evaluate()
    {
        // Collects the source point's intersection curves first, so the new point inherits them
        // whichever branch builds it.
        var intersections = new List<Curve>();
        if (Point.HasValue)
        {
            intersections.AddRange(Point.Value.Point.IntersectionCurves);
        }

        CurvePoint newpoint;
        if (Curve.HasValue)
        {
            // The parent curve is null unless this definition sits under a CurvePointConcept
            // within a CurveConcept.
            var pcurve = GetParentCurveOfPoint();
            newpoint = Curve.Value?.Curve?.IntersectCurvePoint(Point.Value?.Point, pcurve);
        }
        else
        {
            // Without a curve, the referenced point is wrapped as is and its in/out direction is
            // reset.
            newpoint = new CurvePoint(point.Value?.Point);
            newpoint.ResetDirectionInOut();
        }

        // A failed curve intersection gives null, which is returned without adding any curves.
        if (newpoint != null)
        {
            if (Curve.HasValue)
            {
                newpoint.AddIntersectionCurve(Curve.Value.Curve);
            }

            newpoint.AddRangeIntersectionCurves(intersections);
        }
        return newpoint;
    }
        
    /// <summary>
    /// Returns a <see cref="string"/> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="string"/> that represents this instance.</returns>
    public override string ToString()
    {
        // Gives "curve/point" names, only the point name when no curve is set, and an empty string
        // when Point is unset.
        return Curve.HasValue && Point.HasValue ? $"{Curve.Value.ScriptableName}/{Point.Value.ScriptableName}" :
            Point.HasValue ? $"{Point.Value.ScriptableName}" : string.Empty;
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
    {
        base.OnPropertyChanged(e);
        var pointConcept = this.GetParent() as PointConcept;
        if (pointConcept == null) { return; }
        if (e.PropertyName == "Curve")
        {
            var oldCurve = e.OldValue as CurveConcept;
            // Drops the old curve from the data flow before linking the new one.
            pointConcept.DataFlowEntry?.ClearReference(oldCurve);
            if (Curve.HasValue)
            {
                pointConcept.AddReference(Curve.Value);
            }
        }

        if (e.PropertyName == "Point")
        {
            var oldPoint = e.OldValue as PointConcept;
            pointConcept.DataFlowEntry?.ClearReference(oldPoint);
            if (Point.HasValue)
            {
                pointConcept.AddReference(Point.Value);
            }
        }
    }
        
    public override void UpdateReferences()
    {
        ResolveReference(ref curve);
        ResolveReference(ref point);
    }

    public override PointDefinition CreateCopy(PointConcept pointConcept, TransformationInfo transInfo,
        ICopyMappings mapping)
    {
        var def = new PointReferencePointDefinition();
        pointConcept.Definition = def;
        // A null mapping, or one without a copy, keeps the original curve and point.
        var curveCopy = mapping?.GetCopy<CurveConcept>(Curve.Value);
        def.Curve = curveCopy ?? Curve.Value;
        var pointCopy = mapping?.GetCopy<PointConcept>(Point.Value);
        def.Point = pointCopy ?? Point.Value;
        return def;
    }
        
    
    /// <summary>
    /// Lists only the set references, so it returns zero to two sources.
    /// </summary>
    internal override IEnumerable<ISortableObject> GetSources()
    {
        var sources = new List<ISortableObject>();
        if (Curve.HasValue)
        {
            sources.Add(Curve.Value);
        }
        if (Point.HasValue)
        {
            sources.Add(Point.Value);
        }

        return sources;
    }
}
