/*
 * Composite concept with no added members; both constructors defer to CompositeConcept.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class Folder : CompositeConcept
    {
        public Folder()
        {
        }

        public Folder(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }
}
