using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Web and flange directions and positions along the bar. Each list may hold one entry per web
   /// or only some of them; an empty list falls back to the global default axis.
   /// </summary>
   public class Inclination
   {
      /// <summary>
      /// Reference direction of the bar axis in 3D space:  From web
      /// No WebDirection means global z axis.
      /// </summary>
      public List<Vector3D> WebDirection { get; set; }

      /// <summary>
      ///   Reference direction of the flange in 3D space
      ///   No FlangeDirection means global x axis.
      /// </summary>
      public List<Vector3D> FlangeDirection { get; set; }

      /// <summary>
      ///   If the bar has cope cuts, the web positions shall contain the bar axis so that the first and the last points of the web 
      ///   boundary are on the cope lines and intersect with neighboring web positions.
      ///   If not, it is allowed to use the web axis as direct representation of the bar axis.
      ///   This attribute, position, has indices, it is thus possible to give description for each web or only for some of them.
      /// </summary>
      public List<Point3D> Position { get; set; }
   }
}
