/*
 * Pairs a reference face with the 3D cell it belongs to and two orientation flags, and builds a
 * readable name from the face's underlying surface faces.
 */
using System;

namespace GALDALOR.Commons.RefGeometry
{
    [Serializable]
    public class RefCoFace
    {
        public RefFace       Face              {get; set;}
        public RefCell3D       Cell              {get; set;} // The 3D cell of which the CoFace is a part
        public bool          ReverseEdgeOrientation { get; set; }
        /// <summary>
        /// Only the two-argument constructor sets this; the parameterless one leaves it false.
        /// </summary>
        public bool IsReversed    { get; private set; }

        public RefCoFace()
        {}

        public RefCoFace(RefFace face, bool isReversed)
        {
            Face       = face;
            IsReversed = isReversed;
        }

        public override string ToString()
        {
            // One underlying face gives "surface.face", two give both joined by "/"; any other
            // count or a null surface falls back to the type name.
            if(Face != null && Face.Faces != null && Face.Faces.Count == 1 && Face.Faces[0].Surface != null)
            {
                return Face.Faces[0].Surface.Name + "." + Face.Faces[0].Name;
            }
            else if(Face != null && Face.Faces != null && Face.Faces.Count == 2 
                   && Face.Faces[0].Surface != null && Face.Faces[1].Surface != null)
            {
                return Face.Faces[0].Surface.Name + "." + Face.Faces[0].Name + "/"
                       + Face.Faces[1].Surface.Name + "." + Face.Faces[1].Name;
            }
          
            return base.ToString();
        }
    }
}
