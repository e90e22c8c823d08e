using OcxConceptModel.OcxConceptModel.ConnectionConfigurations;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// A bracket is a panel with one plate material and an offset of its surface in millimetres.
   /// </summary>
   public class Bracket : PanelBase
   {
      /// <summary>
      /// Information about plate material attached on the reinforcement
      /// </summary>
      public PlateMaterial PlateMaterial { get; set; }
      /// <summary>
      ///  Defines the offset of the Surface from the defining geometry of the SurfaceProduct.
      ///  Positive value indicates the surface direction.
      ///  Negative value indicates the opposite direction (opposite to surface direction).
      /// </summary>
      public double OffsetInMm { get; set; }

      /// <summary>
      /// Bracket geometry parameters from the connection configuration.
      /// </summary>
      public BracketParameters BracketParameters { get; set; }
   }
}
