/*
 * Defines a surface object as the mirror image of another surface concept across a chosen
 * intersect plane, offset by a length parameter. Evaluate writes the reflected surface into the
 * SurfaceObject of the parent SurfaceObjectConcept, found through ParentConcept. Setting Surface
 * or AxisValue registers that input with the parent concept. Copies and transformation records
 * reuse the axis and value in metres.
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
  public class ReflectSurfaceObjectDefinition : SurfaceObjectDefinition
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

    public override void Evaluate()
    {
      // Nothing is rebuilt without a SurfaceObjectConcept parent or without a source surface, so
      // the existing surface object stays as it was.
      if (this.ParentConcept == null || !this.Surface.HasValue)
        return;
      this.ParentConcept.SurfaceObject.Clear();
      // The single axis value is used for all three components, e.g. 2 m gives (2, 2, 2).
      var transformedSurface = new TransformedSurface(this.Surface.Value.Surface)
        { Axis = this.Axis, Modification = EnumTransformationType.Reflection, TransformationVector = (Vector3DS) new Vector3D(this.AxisValue.ValueInMeter, this.AxisValue.ValueInMeter, this.AxisValue.ValueInMeter) };
      this.ParentConcept.SurfaceObject.AddSurfaceToCombine(transformedSurface);
      this.ParentConcept.SurfaceObject.Prepare();
    }

    public override void SetProperties()
    {
    }

    /// <summary>
    /// Carries the reflection as one scalar in metres, matching what Evaluate passes per component.
    /// </summary>
    public TransformationInfo BuildTransformationInfo() => new ()
    {
      Axis = this.Axis,
      Modification = EnumTransformationType.Reflection,
      TransformationValue = this.AxisValue.ValueInMeter,
    };

    public override string ToString() => string.Format("{0}/{1}={2}", this.Surface.HasValue ? (object) this.Surface.Value.ScriptableName : (object) string.Empty, (object) this.Axis, (object) this.AxisValue.ValueInMeter);

    protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
    {
      base.OnPropertyChanged(e);
      // Only a SurfaceObjectConcept parent receives references. The property-name strings must
      // match the setters' names for the checks to fire.
      if (this.GetParent() is not SurfaceObjectConcept parent)
        return;
      if (e.PropertyName == "Surface" && this.Surface.HasValue)
        parent.AddReference(this.Surface.Value);
      if (!(e.PropertyName == "AxisValue"))
        return;
      parent.AddReference(this.AxisValue);
    }

    /// <summary>
    /// The field is passed by ref so the resolver can update the stored reference in place.
    /// </summary>
    public override void UpdateReferences() => this.ResolveReference(ref this.surface);

    internal override IEnumerable<ISortableObject> GetSources()
    {
      // The result holds the source surface alone, or nothing when it is unset.
      if (!this.Surface.HasValue)
        return (IEnumerable<ISortableObject>) new List<ISortableObject>();
      return (IEnumerable<ISortableObject>) new List<ISortableObject>()
        { (ISortableObject) this.Surface.Value };
    }

    public override SurfaceObjectDefinition CreateCopy(SurfaceObjectConcept surfaceConcept, TransformationInfo transInfo, ICopyMappings mapping)
    {
      // The new definition is attached to the target concept first and filled in afterwards.
      var surfaceDefinition = new ReflectSurfaceObjectDefinition();
      surfaceConcept.Definition = surfaceDefinition;
      // A mapped copy of the source surface is preferred. Without one, or with a null mapping, the
      // copy references the original surface.
      var surfaceConceptBase = mapping?.GetCopy<SurfaceConceptBase>(this.Surface.Value);
      surfaceDefinition.Surface = surfaceConceptBase ?? this.Surface.Value;
      surfaceDefinition.Axis = this.Axis;
      // The copy gets its own LengthParameter, filled through CopyFrom, rather than sharing the
      // original instance.
      surfaceDefinition.AxisValue = new();
      surfaceDefinition.AxisValue.CopyFrom(this.AxisValue, mapping);
      return (SurfaceObjectDefinition) surfaceDefinition;
    }

    internal override void OnDeletingReferencedSurface(
      SurfaceConceptBase surfaceToDelete,
      List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete,
      bool keepShape,
      out bool deleteParent,
      out bool updateTargets)
    {
      // The owning concept is deleted only when the deleted surface is the reflected source, and
      // targets are updated in that same case.
      deleteParent = this.Surface.Value == surfaceToDelete;
      updateTargets = deleteParent;
    }
  }
}
