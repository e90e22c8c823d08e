/*
 * Abstract folder base that forbids sub-folders and passes its constructor arguments straight to
 * FilteringFolder.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public abstract class FilteringLeafFolder : FilteringFolder
    {
        protected FilteringLeafFolder()
        {
        }

        protected FilteringLeafFolder(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Sealed so that no derived folder can allow sub-folders again.
        /// </summary>
        public override sealed bool AllowsSubFolders()
        {
            return false;
        }
    }
}
