namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Represents a package dependency.
    /// </summary>
    public class PackageDependency
    {
        private const char PackageDependencySplitCharacter = ';';

        /// <summary>
        /// Gets or sets the package ID.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the package version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Returns a string representation of this instance
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return CreateId(Id, Version);
        }

        /// <summary>
        /// Parses the specified s.
        /// </summary>
        /// <param name="s">The package dependency id.</param>
        /// <returns></returns>
        public static PackageDependency Parse(string s)
        {
            // Needs at least one ';' or indexing element 1 throws; anything after a second ';' is
            // ignored.
            var elements = s.Split(PackageDependencySplitCharacter);
            return new PackageDependency { Id = elements[0], Version = elements[1] };
        }

        /// <summary>
        /// Creates the id.
        /// </summary>
        /// <param name="id">The package id.</param>
        /// <param name="version">The package version.</param>
        /// <returns></returns>
        public static string CreateId(string id, string version)
        {
            // An id containing ';' would not parse back to the same parts.
            return $"{id}{PackageDependencySplitCharacter}{version}";
        }
    }
}
