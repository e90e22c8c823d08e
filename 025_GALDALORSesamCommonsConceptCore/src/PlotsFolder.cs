namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A filtering folder with no behaviour of its own beyond passing parent and name to
    /// FilteringFolder.
    /// </summary>
    public class PlotsFolder : FilteringFolder
    {
        public PlotsFolder()
        { }

        public PlotsFolder(CompositeConcept parent, string name) :
            base(parent, name)
        { }
    }
}
