using System.Collections.Generic;

using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// One use of a super element in the hierarchy: its type number (the file it is read from)
    /// and its placement in the parent, p_parent = p * Transform.
    /// </summary>
    public partial class SuperElementHierarchyNode
    {
        private readonly List<SuperElementHierarchyNode> children = new List<SuperElementHierarchyNode>();

        public SuperElementHierarchyNode(int superElementIndex, int superElementType, int level)
        {
            SuperElementIndex = superElementIndex;
            SuperElementType = superElementType;
            Level = level;
            Transform = Matrix3D.Identity;
        }

        public SuperElementHierarchyNode(int superElementType)
            : this(0, superElementType, 0)
        {
        }

        public int SuperElementIndex { get; private set; }

        public int SuperElementType { get; private set; }

        public int Level { get; private set; }

        public Matrix3D Transform { get; set; }

        public IList<SuperElementHierarchyNode> Children
        {
            get { return children; }
        }

        public void AddChild(SuperElementHierarchyNode child)
        {
            children.Add(child);
        }
    }
}
