/*
 * Abstract folder that allows sub-folders by default.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public abstract class FilteringFolder : Folder
    {
        protected FilteringFolder()
        {
        }

        protected FilteringFolder(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Subclasses can override this to return false and forbid sub-folders.
        /// </summary>
        public virtual bool AllowsSubFolders()
        {
            return true;
        }
    }
}
