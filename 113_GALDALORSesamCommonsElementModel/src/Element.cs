using System.Collections.Generic;
using System.Linq;

using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// One finite element of a super element. NodeIndices are zero-based indices into the parent's
    /// NodeCoordinates, in the element's own node order.
    /// </summary>
    public abstract partial class Element
    {
        public int ElementNumber { get; set; }

        public int ExternalElementNumber { get; set; }

        public ElementType ElementType { get; set; }

        public int[] NodeIndices { get; set; }

        public Material Material { get; internal set; }

        public int GetNumberOfNodes()
        {
            return NodeIndices.Length;
        }

        /// <summary>
        /// Resolves the numbers of the element's GELREF1 card against the data read from the file.
        /// </summary>
        internal virtual void SetReferences(ElementDataReference references, SuperElementLoader loader)
        {
            if (references.MatNo > 0)
            {
                Material = loader.GetMaterial(references.MatNo);
            }
        }

        /// <summary>
        /// Records a hydrodynamic pressure (BEUSLO load type 3) of load case llc on the given side.
        /// Only surface elements take part in load cases.
        /// </summary>
        public virtual void AddDummyHydroPressure(int llc, int side, double load)
        {
        }

        public Point3D[] GetPoints(SuperElement parent)
        {
            return NodeIndices.Select(i => parent.NodeCoordinates[i]).ToArray();
        }

        /// <summary>
        /// Gets the positions of the element's local nodes given by index into NodeIndices.
        /// </summary>
        public Point3D[] GetPoints(SuperElement parent, IList<int> localIndices)
        {
            return localIndices.Select(i => parent.NodeCoordinates[NodeIndices[i]]).ToArray();
        }

        protected int[] ToNodeIndices(IList<int> localIndices)
        {
            return localIndices.Select(i => NodeIndices[i]).ToArray();
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", ElementType, ExternalElementNumber);
        }
    }
}
