/*
 * Defines a surface as the mirror image of another surface concept across a chosen intersect
 * plane, offset by a length parameter. Evaluate rebuilds the target surface from a reflected view
 * of the source surface. Property changes and UpdateDataFlowRelations register the source surface
 * and the length parameter with the owning SurfaceConcept as its inputs. CreateCopy and
 * BuildTransformationInfo carry the same axis and value into copies and into transformation
 * records.
 */
using System.Linq.Expressions;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
  public class ReflectSurfaceDefinition : SurfaceDefinition
  {
    private Reference<SurfaceConceptBase> surface;
    private EnumIntersectPlane axis;
    private LengthParameter axisValue;

    public Reference<SurfaceConceptBase> Surface
    {
      get => this.surface;
      set => this.SetReference(ref this.surface, value, () => this.Surface, PropertyChangedFlags.None);
    }

    public EnumIntersectPlane Axis
    {
      get => this.axis;
      set => this.SetValue(ref this.axis, value, () => this.Axis, PropertyChangedFlags.None);
    }

    public LengthParameter AxisValue
    {
      get => this.axisValue;
      set => this.SetValue(ref this.axisValue, value, () => this.AxisValue, PropertyChangedFlags.None);
    }

    public override void Evaluate(Surface surf)
    {
      // With no source surface set, the target surface is left as it was rather than cleared.
      if (!this.Surface.HasValue)
        return;
      surf.Clear();
      // The axis value in metres fills all three vector components, so 0.5 m becomes (0.5, 0.5,
      // 0.5), passed alongside Axis.
      var transformedSurface = new TransformedSurface(this.Surface.Value.Surface)
        { Axis = this.Axis, Modification = EnumTransformationType.Reflection, TransformationVector = (Vector3DS) new Vector3D(this.AxisValue.ValueInMeter, this.AxisValue.ValueInMeter, this.AxisValue.ValueInMeter) };
      surf.AddSurfaceToCombine(transformedSurface);
      surf.Prepare();
    }

    /// <summary>
    /// Records the reflection as a single scalar in metres rather than as the vector Evaluate
    /// builds.
    /// </summary>
    public TransformationInfo BuildTransformationInfo() => new ()
    {
      Axis = this.Axis,
      Modification = EnumTransformationType.Reflection,
      TransformationValue = this.AxisValue.ValueInMeter,
    };

    public override string ToString() => string.Format("{0}/{1}={2}", (object) (this.Surface.HasValue ? this.Surface.Value.ScriptableName : string.Empty), (object) this.Axis, (object) this.AxisValue?.ValueInMeter);

    protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
    {
      base.OnPropertyChanged(e);
      // References are registered only when the parent is a SurfaceConcept. The string checks
      // below fire only while they match the property names raised by the setters.
      if (this.GetParent() is not SurfaceConcept parent)
        return;
      if (e.PropertyName == "Surface" && this.Surface.HasValue)
        parent.AddReference(this.Surface.Value);
      if (!(e.PropertyName == "AxisValue"))
        return;
      parent.AddReference(this.AxisValue);
    }

    /// <summary>
    /// The field is passed by ref so the resolver can update the stored reference itself.
    /// </summary>
    public override void UpdateReferences() => this.ResolveReference(ref this.surface);

    public override void UpdateDataFlowRelations()
    {
      if (this.GetParent() is not SurfaceConcept parent)
        return;
      // The source surface is added only when set, while AxisValue is always added.
      if (this.Surface.HasValue)
        parent.AddReference(this.Surface.Value);
      parent.AddReference(this.AxisValue);
    }

    internal override IEnumerable<ISortableObject> GetSources()
    {
      // The source surface is the only dependency, so the result holds one item or none.
      if (!this.Surface.HasValue)
        return (IEnumerable<ISortableObject>) new List<ISortableObject>();
      return (IEnumerable<ISortableObject>) new List<ISortableObject>()
        { (ISortableObject) this.Surface.Value };
    }

    public override SurfaceDefinition CreateCopy(SurfaceConcept surfaceConcept, TransformationInfo transInfo, ICopyMappings mapping)
    {
      // The copy is attached to the target concept before its fields are set.
      var surfaceDefinition = new ReflectSurfaceDefinition();
      surfaceConcept.Definition = surfaceDefinition;
      // Uses the mapped copy of the source surface when the mapping has one. Otherwise, including
      // when the mapping is null, the copy keeps pointing at the original surface.
      var surfaceConceptBase = mapping?.GetCopy<SurfaceConceptBase>(this.Surface.Value);
      surfaceDefinition.Surface = surfaceConceptBase ?? this.Surface.Value;
      surfaceDefinition.Axis = this.Axis;
      // A fresh parameter is filled through CopyFrom, so the original and the copy do not share
      // one LengthParameter instance.
      surfaceDefinition.AxisValue = new();
      surfaceDefinition.AxisValue.CopyFrom(this.AxisValue, mapping);
      return (SurfaceDefinition) surfaceDefinition;
    }

    internal override void OnDeletingReferencedSurface(
      SurfaceConceptBase surfaceToDelete,
      List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete,
      bool keepShape,
      out bool deleteParent,
      out bool updateTargets)
    {
      // The owning concept is deleted only when the surface being deleted is the reflected one,
      // and targets are updated in exactly that case.
      deleteParent = this.Surface.Value == surfaceToDelete;
      updateTargets = deleteParent;
    }

    internal override void Heal()
    {
    }
  }
}
