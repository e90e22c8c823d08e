/*
 * Concrete filtering folder that keeps the default rule allowing sub-folders and adds nothing.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class PicturesFolder : FilteringFolder
    {
        public PicturesFolder()
        {
        }

        public PicturesFolder(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }
}
