namespace OBBEBEX.Commons.FEA.Model
{
    /// <summary>
    /// A plate (shell) element: its corner nodes in order round the element, and its top face.
    /// </summary>
    public class Element
    {
        public Element(int id, List<Node> nodes)
        {
            Id = id;
            Nodes = nodes;
            TopFace = new TopFace(this);
            foreach (var node in nodes)
            {
                node.Elements.Add(this);
            }
        }

        public int Id { get; }

        public List<Node> Nodes { get; }

        public TopFace TopFace { get; }

        /// <summary>The mean of the corner positions.</summary>
        public (double x, double y, double z) Centre =>
            (Nodes.Average(n => n.TopNode.Point3D.X), Nodes.Average(n => n.TopNode.Point3D.Y), Nodes.Average(n => n.TopNode.Point3D.Z));
    }
}
