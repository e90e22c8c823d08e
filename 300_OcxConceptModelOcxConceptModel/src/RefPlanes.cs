using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Defines table along one direction , maximum 3 tables may be defined (X,Y,Z -axis)
   /// </summary>
   public class RefPlanes
   {
      /// <summary>
      /// Base of the coordinate system
      /// </summary>
      public List<RefPlane> RefPlane { get; set; }
      /// <summary>
      /// Origin of this table of planes.
      /// </summary>
      public Point3D Origin { get; set; }
      /// <summary>
      /// Defines the parent frame of reference main system
      /// </summary>
      public bool IsMainSystem { get; set; }
   }
}
