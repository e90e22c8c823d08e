/*
 * Subclasses FilteringFolder with no added behaviour, offering a parameterless and a
 * parent-and-name constructor.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
  public class TablesFolder : FilteringFolder
  {
    public TablesFolder()
    {
    }

    public TablesFolder(CompositeConcept parent, string name) : base(parent, name)
    {
    }
  }
}
