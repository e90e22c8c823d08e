/*
 * Declares a FilteringFolder subtype that adds no members beyond two pass-through constructors.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
  public class PlotsFolder : FilteringFolder
  {
    public PlotsFolder()
    {
    }

    public PlotsFolder(CompositeConcept parent, string name) : base(parent, name)
    {
    }
  }
}
