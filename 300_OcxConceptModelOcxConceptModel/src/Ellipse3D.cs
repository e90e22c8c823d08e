using OBBEBEX.One.Geometry;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Defines an ellipse in three-dimensional space.
   /// </summary>
   public class Ellipse3D : Curve3DBase
   {
      /// <summary>
      /// Defines the ellipse origin.
      /// </summary>
      public Point3D Origin { get; set; }
      /// <summary>
      /// Defines the length from major axis to its the X-coordinate in term of local coordinate system 
      /// </summary>
      public double MajorDiameter { get; set; }
      /// <summary>
      /// Defines the length from minor axis to its the Y-coordinate  in term of local coordinate system
      /// </summary>
      public double MinorDiameter { get; set; }
      /// <summary>
      /// Defines the vector normal to the ellipse. The direction defines the  the standard right hand rule anticlockwise sense of the ellipse from the major axis.
      /// </summary>
      public Vector3D Normal { get; set; }
      /// <summary>
      /// Defines the vector major axis of the ellipse from the center to end 
      /// </summary>
      public Vector3D MajorAxis { get; set; }
      /// <summary>
      /// Defines the vector minor axis of the ellipse from the center to end
      /// </summary>
      public Vector3D MinorAxis { get; set; }
   }
}
