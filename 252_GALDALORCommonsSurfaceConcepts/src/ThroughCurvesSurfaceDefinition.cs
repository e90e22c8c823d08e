/*
 * Defines a surface that passes through a list of curve concepts. The curve list is created on
 * first access and re-registers every resolved curve with the parent SurfaceConcept whenever it
 * changes. Evaluate feeds the resolved curves into the target surface.
 * FindImplicitCurveIntersections adds points where the curves cross, CreateCopy remaps curves into
 * a copy, and Heal drops repeated curves.
 */
using System.Collections.Specialized;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
  public class ThroughCurvesSurfaceDefinition : SurfaceDefinition
  {
    private ReferentialList<CurveConcept> _curves;

    public ReferentialList<CurveConcept> Curves
    {
      get
      {
        // The list is created lazily, and its change handler is attached exactly once, when the
        // list is created.
        if (this._curves == null)
        {
          this._curves = new ReferentialList<CurveConcept>(this, nameof (Curves));
          // Any add or remove re-runs UpdateDataFlowRelations, so the parent sees new curves as
          // references without an explicit call.
          this._curves.CollectionChanged += new NotifyCollectionChangedEventHandler(this.UpdateDataFlowRelations);
        }
        return this._curves;
      }
    }

    public override void Evaluate(Surface surface)
    {
      // An empty list leaves the surface untouched. A list whose references are all unresolved
      // still clears the surface and prepares it with no curves.
      if (this.Curves.Count == 0)
        return;
      surface.Clear();
      // Unresolved references are skipped, so three entries with one unresolved give the surface
      // two curves.
      surface.AddCurves(this.Curves.Where<Reference<CurveConcept>>((Func<Reference<CurveConcept>, bool>) (c => c.HasValue)).Select<Reference<CurveConcept>, Curve>((Func<Reference<CurveConcept>, Curve>) (c => c.Value.Curve)));
      surface.Prepare();
    }

    public override string ToString() => "THR curves";

    /// <summary>
    /// The null-conditional avoids creating the list just to resolve an empty one.
    /// </summary>
    public override void UpdateReferences() => this._curves?.ResolveAll();

    /// <summary>
    /// Adapts the collection-changed event to the parameterless override.
    /// </summary>
    private void UpdateDataFlowRelations(object sender, NotifyCollectionChangedEventArgs e) => this.UpdateDataFlowRelations();

    public override void UpdateDataFlowRelations()
    {
      if (this.GetParent() is not SurfaceConcept parent)
        return;
      // Only resolved curves are added to the parent's references.
      foreach (var reference in this.Curves.Where<Reference<CurveConcept>>((Func<Reference<CurveConcept>, bool>) (c => c.HasValue)))
        parent.AddReference(reference.Value);
    }

    /// <summary>
    /// The list is materialised, so callers get a snapshot that is unaffected by later list
    /// changes.
    /// </summary>
    internal override IEnumerable<ISortableObject> GetSources() => (IEnumerable<ISortableObject>) this.Curves.Where<Reference<CurveConcept>>((Func<Reference<CurveConcept>, bool>) (c => c.HasValue)).Select<Reference<CurveConcept>, CurveConcept>((Func<Reference<CurveConcept>, CurveConcept>) (c => c.Value)).ToList<CurveConcept>();

    /// <summary>
    /// Each unordered pair of curves is checked once: for three curves the pairs are (0,1), (0,2)
    /// and (1,2). The helper collects, in newCurves, the curves that need extra intersection
    /// points. Those points are then inserted and given concepts, and each affected curve's
    /// geometry is rebuilt.
    /// </summary>
    public void FindImplicitCurveIntersections()
    {
        var newCurves = new List<CurveConcept>();

        // Go through curves in creation/selection order, and find intersections
        for (var i = 0; i < this.Curves.Count; i++)
        {
            var c1 = this.Curves[i].Value;

            for (var j = i + 1; j < this.Curves.Count; ++j)
            {
                var c2 = this.Curves[j].Value;

                SurfaceConceptHelper.PostprocessImplicitCurveIntersectionsAddPoints(c1, c2, this.Curves, newCurves);

            }
        }

        // Add as real curve points those that did not have any concepts to be attached to
        foreach (var newCurve in newCurves)
        {
            foreach (var baseCurve in this.Curves)
            {
                // A curve is not compared with itself.
                if (baseCurve.Value.Curve != newCurve.Curve)
                {
                    foreach (var intersectionPoint in baseCurve.Value.Curve.CurvePoints)
                    {
                        // The points of the other curve that record the new curve among their
                        // intersection curves mark where the two cross.
                        if (intersectionPoint.IntersectionCurves.Contains(newCurve.Curve))
                        {
                            // The comparison uses squared distances against the squared snap
                            // tolerance, which skips the square root. A point already within snap
                            // distance is not inserted again.
                            if (!newCurve.Curve.CurvePoints.Any(p => p.DistanceToSquared(intersectionPoint) < Tolerance.SnapSquared))
                            {
                                var curvePoint = new CurvePoint(intersectionPoint.Point3D);

                                var index = newCurve.Curve.InsertCurvePointCloseToCurve(curvePoint, false);
                                // A negative index means the point was not inserted, so no concept
                                // is created for it.
                                if (index >= 0)
                                {
                                    // Converts the geometry point index into the concept's own
                                    // point index before the concept is created.
                                    var ind = newCurve.DetectIndexFromGeometryCurveIndex(index, out _);

                                    // Create concept
                                    newCurve.CreateCurvePointConcept(ind, curvePoint.X, curvePoint.Y, curvePoint.Z);
                                }
                            }
                        }

                    }
                }
            }

            // Geometry is rebuilt once per new curve, after all of its points have been inserted.
            newCurve.BuildGeometry();
        }
    }

    public override SurfaceDefinition CreateCopy(SurfaceConcept surfaceConcept, TransformationInfo transInfo, ICopyMappings mapping)
    {
      // The copy is attached to the target concept before curves are added to it.
      var surfaceDefinition = new ThroughCurvesSurfaceDefinition();
      surfaceConcept.Definition = (SurfaceDefinition) surfaceDefinition;
      foreach (var curve in this.Curves)
      {
        // Each curve is replaced by its mapped copy when one exists. Otherwise, including when the
        // mapping is null, the original curve concept is added.
        var copy = mapping?.GetCopy<CurveConcept>(curve.Value);
        if (copy != null)
          surfaceDefinition.Curves.Add(copy);
        else
          surfaceDefinition.Curves.Add((CurveConcept) curve);
      }
      return (SurfaceDefinition) surfaceDefinition;
    }

    internal override void OnDeletingReferencedSurface(
      SurfaceConceptBase surfaceToDelete,
      List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete,
      bool keepShape,
      out bool deleteParent,
      out bool updateTargets)
    {
      // Deleting a referenced surface never deletes this concept, but it always requests a target
      // update.
      deleteParent = false;
      updateTargets = true;
    }

    internal override void Heal()
    {
      // Removes later repeats, keeping the first occurrence of each curve. Scanning backwards
      // keeps unvisited indices stable after RemoveAt. Example: [A,B,A,B] loses index 3, then
      // index 2, leaving [A,B].
      for (var index1 = this.Curves.Count - 1; index1 > 0; --index1)
      {
        for (var index2 = 0; index2 < index1; ++index2)
        {
          if (this.Curves[index1].Value == this.Curves[index2].Value)
          {
            this.Curves.RemoveAt(index1);
            break;
          }
        }
      }
    }
  }
}
