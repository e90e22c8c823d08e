/*
 * Holds one structure concept: its number, type, role, parent, and part and property numbers.
 * Other code in the assembly fills its node and element lists through the internal fields.
 * Initialize later sets the name and property attributes from the loader.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    public enum ConceptType
    {
    }

    public enum ConceptRole
    {
    }

    /// <summary>
    /// A structure concept of an SCONCEPT card, with the nodes and elements its SCONMESH cards list.
    /// </summary>
    public class StructureConcept
    {
        /// <summary>
        /// Nodes and Elements return these lists themselves, so additions made through either are
        /// visible here.
        /// </summary>
        internal readonly List<int> nodes = new List<int>();
        internal readonly List<int> elements = new List<int>();

        public StructureConcept(int conceptNumber, ConceptType type, ConceptRole role, int parent, List<int> parts, List<int> properties)
        {
            ConceptNumber = conceptNumber;
            Type = type;
            Role = role;
            Parent = parent;
            // Stored as given, not copied, so later changes to the caller's lists show through
            // Parts and Properties.
            Parts = parts;
            Properties = properties;
        }

        public int ConceptNumber { get; private set; }

        public ConceptType Type { get; private set; }

        public ConceptRole Role { get; private set; }

        public int Parent { get; private set; }

        public IList<int> Parts { get; private set; }

        public IList<int> Properties { get; private set; }

        public string Name { get; private set; }

        public IList<int> Nodes
        {
            get { return nodes; }
        }

        public IList<int> Elements
        {
            get { return elements; }
        }

        public IList<ConceptPropertyAttributes> PropertyAttributes { get; private set; }

        /// <summary>
        /// Takes the concept's name and property attributes from the cards read.
        /// </summary>
        internal void Initialize(SuperElementLoader loader)
        {
            // Name and PropertyAttributes stay null until this runs; the attributes are copied
            // into a new list.
            Name = loader.GetConceptName(ConceptNumber);
            PropertyAttributes = loader.GetPropertyAttributes(ConceptNumber).ToList();
        }
    }
}
