using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// A surface defined by the extrusion of one curve along a second curve.
   /// </summary>
   public class ExtrudedSurface : SurfaceBase
   {
      /// <summary>
      /// Defines the start (z = 0.0) position of the surface.
      /// </summary>
      public OcxCurve BaseCurve { get; set; }
      /// <summary>
      /// Defines the extrusion path.
      /// </summary>
      public OcxCurve SweepCurve { get; set; }
      /// <summary>
      /// Defines the type of sweep
      /// </summary>
      public Sweep Sweep { get; set; }
   }
}
