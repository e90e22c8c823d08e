using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
      /// <summary>
      /// Defines a polyline, spline, circle, involute of circle, helix or straight or polynomial representation as a 'Curve'.
      /// </summary>
      public class OcxCurve: Curve3DBase
      {
         /// <summary>
         /// This is a public field, not a property. Its untyped segments are the curve parts in
         /// file order.
         /// </summary>
         public System.Collections.IEnumerable Segments;
      }
}
