using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Represents workspace dependencies.
    /// </summary>
    public class Dependencies
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Dependencies"/> class.
        /// </summary>
        public Dependencies()
        {
            // Starts empty so that a fresh workspace stores an empty package list rather than
            // null.
            Packages = new List<PackageDependency>();
        }

        /// <summary>
        /// Gets a list of package dependencies on the format {PackageId};{Version}.
        /// </summary>
        public List<PackageDependency> Packages { get; set; }
    }
}
