using System.Collections.Generic;
using System.Linq;

using OBBEBEX.One.Geometry;

using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// The finite element model of one super element file: nodes, elements and the data they refer to.
    /// </summary>
    public partial class SuperElement
    {
        internal SuperElement(int superElementTypeNumber, SuperElementLoader loader)
        {
            SuperElementTypeNumber = superElementTypeNumber;
            NodeCoordinates = loader.GetNodeCoordinates();
            var externalNodeNumbers = loader.GetExternalNodeNumbers();
            var masses = loader.GetNodeMasses();
            ExternalNodeNumbers = externalNodeNumbers;
            NodeMasses = masses;
            Nodes = externalNodeNumbers.Select((n, i) => new Node
            {
                NodeNumber = i + 1,
                ExternalNodeNumber = n,
                Mass = masses[i],
                Position = i < NodeCoordinates.Count ? NodeCoordinates[i] : Point3D.Undefined
            }).ToList();
            Elements = loader.GetElements();
            NodeBoundaryConditions = loader.GetBoundaryConditionsNodes();
            Materials = loader.GetMaterials().ToList();
            LoadCases = loader.GetSortedLoadCases().Select(lc => loader.GetLoadCases().First(l => l.LoadCaseNumber == lc)).ToList();
            Sets = loader.GetSets().Where(s => s != null).ToList();
            Concepts = loader.GetConcepts().ToList();
        }

        public int SuperElementTypeNumber { get; private set; }

        public IList<Point3D> NodeCoordinates { get; private set; }

        public IList<Node> Nodes { get; private set; }

        /// <summary>
        /// Elements by internal number less one; numbers not used hold null.
        /// </summary>
        public IList<Element> Elements { get; private set; }

        public IEnumerable<Beam> Beams
        {
            get { return Elements.OfType<Beam>(); }
        }

        public IList<NodeBoundaryCondition> NodeBoundaryConditions { get; private set; }

        public IList<Material> Materials { get; private set; }

        public IList<LoadCase> LoadCases { get; private set; }

        public IList<Set> Sets { get; private set; }

        public IList<StructureConcept> Concepts { get; private set; }

        /// <summary>
        /// The wetted surface of a load case: the triangles of every surface and solid element with a
        /// hydro pressure in it, over all the nodes of the super element.
        /// </summary>
        public TriangularMesh3D Triangulate(int loadCase)
        {
            var indices = new List<int>();
            foreach (var panel in Elements.OfType<Panel>())
            {
                if (panel.IsContainedInLoadCase(loadCase))
                {
                    indices.AddRange(panel.GetTriangles(loadCase));
                }
            }
            return new TriangularMesh3D(NodeCoordinates, indices);
        }
    }
}
