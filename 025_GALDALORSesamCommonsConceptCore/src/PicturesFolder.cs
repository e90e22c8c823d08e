/*
 * A filtering folder that Picture accepts as one of its required parents.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class PicturesFolder : FilteringFolder
    {
        public PicturesFolder()
        { }

        public PicturesFolder(CompositeConcept parent, string name) :
            base(parent, name)
        { }
    }
}
