namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A folder that acts like a filter.
    /// </summary>
    public abstract class FilteringFolder : Folder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilteringFolder" /> class.
        /// </summary>
        protected FilteringFolder()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilteringFolder"/> class.
        /// </summary>
        /// <param name="parent">The parent concept.</param>
        /// <param name="name">The name.</param>
        protected FilteringFolder(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this instance allows sub folders.
        /// </summary>
        /// <returns>System.Boolean.</returns>
        public virtual bool AllowsSubFolders()
        {
            // Derived folders override this to forbid sub folders; the default allows them.
            return true;
        }
    }
}
