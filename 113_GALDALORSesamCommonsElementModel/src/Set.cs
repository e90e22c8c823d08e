using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Named set holding element and node groups.
    /// </summary>
    public class Set
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Set"/> class.
        /// </summary>
        public Set()
        {
            ElementSetGroups = new List<SetGroup>();
            NodeSetGroups = new List<SetGroup>();
        }

        /// <summary>
        /// Gets the ELEMENTGROUP.
        /// </summary>
        public List<SetGroup> ElementSetGroups { get; private set; }

        /// <summary>
        /// Gets the NODEGROUP.
        /// </summary>
        public List<SetGroup> NodeSetGroups { get; private set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the SetNumber.
        /// </summary>
        public int SetNumber { get; set; }
    }
}
