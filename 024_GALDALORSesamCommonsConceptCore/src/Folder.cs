using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Represents a typical folder.
    /// </summary>
    public class Folder : CompositeConcept
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Folder"/> class.
        /// </summary>
        public Folder()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Folder"/> class.
        /// </summary>
        /// <param name="parent">The parent concept.</param>
        /// <param name="name">The name.</param>
        public Folder(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Gets the dependencies.
        /// </summary>
        /// <returns>IEnumerable&lt;System.Object&gt;.</returns>
        protected override IEnumerable<object> GetDependencies()
        {
            // Only children implementing IWorkspaceObject are reported as dependencies; other
            // children are skipped.
            var objects = Children.OfType<IWorkspaceObject>();
            foreach (var o in objects)
            {
                yield return o;
            }
        }
    }
}
