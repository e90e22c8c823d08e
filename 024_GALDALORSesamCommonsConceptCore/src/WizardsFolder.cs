/*
 * A concrete FilteringLeafFolder that adds no behaviour of its own, so it cannot hold sub-folders.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class WizardsFolder : FilteringLeafFolder
    {
        public WizardsFolder()
        {
        }

        public WizardsFolder(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }
}
