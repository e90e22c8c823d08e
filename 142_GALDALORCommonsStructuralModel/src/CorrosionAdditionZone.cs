/*
 * Holds a mutable list of RefFace objects, starting empty; the setter replaces the list reference,
 * so a previously fetched list is no longer the one Faces returns.
 */
using System.Collections.Generic;
using GALDALOR.Commons.RefGeometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ComponentModel;
namespace GALDALOR.Commons.StructuralModel
{
      public  class CorrosionAdditionZone
      {     
            private List<RefFace> _faces = new List<RefFace>();

            public List<RefFace> Faces
            {
                  get
                  {
                        return _faces;
                  }
                  set
                  {
                        _faces = value;
                  }
            }
      }
}
