using System.Collections.Generic;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Base class for NURBS curves. The degree is stored in Order, and the knot vector is shared by
   /// the 2D and 3D forms.
   /// </summary>
   public class Nurbs : Curve3DBase
   {
      /// <summary>
      /// Defines the Degree of the polynomial curve (spline)
      /// </summary>
      public long Order { get; set; }

      /// <summary>
      /// Defines  the 'Rational' attribute as equal to TRUE  use NUBRS-control points with weights . Define it as FALSE for no weights . The weights are the value of the fourth variable and set to one when no weights are included.
      /// </summary>
      public bool Rational { get; set; }

      /// <summary>
      ///   Knot values. ( The definition of 'knot', 'knot vector', 'knot values' and 'spline control points' of a NURBS-curve or surface are e.g.: described in Alan Watt: 'Fundamentals of 3D computer graphics', Addison-Wesley Publishing Company.)
      /// </summary>
      public List<double> KnotVector { get; set; }
   }
}
