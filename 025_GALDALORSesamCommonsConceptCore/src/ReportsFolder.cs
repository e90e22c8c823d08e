/*
 * Defines a folder concept that adds only constructors to FilteringLeafFolder's inherited
 * behaviour.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class ReportsFolder : FilteringLeafFolder
    {
        /// <summary>
        /// Parent and name are left to the base parameterless constructor.
        /// </summary>
        public ReportsFolder()
        {
        }

        public ReportsFolder(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }
}
