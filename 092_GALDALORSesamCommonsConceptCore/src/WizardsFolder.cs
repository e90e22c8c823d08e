/*
 * An empty FilteringFolder subclass whose constructors only defer to the base class's matching
 * constructors.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
  public class WizardsFolder : FilteringFolder
  {
    public WizardsFolder()
    {
    }

    public WizardsFolder(CompositeConcept parent, string name) : base(parent, name)
    {
    }
  }
}
