namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A filtering folder that only passes parent and name to FilteringFolder.
    /// </summary>
    public class TablesFolder : FilteringFolder
    {
        public TablesFolder()
        { }

        public TablesFolder(CompositeConcept parent, string name) :
            base(parent, name)
        { }
    }
}
