/*
 * Subclasses FilteringFolder unchanged; the two-argument constructor simply forwards parent and
 * name to the base.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class ReportsFolder : FilteringFolder
    {
        public ReportsFolder()
        {
        }

        public ReportsFolder(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }
}
