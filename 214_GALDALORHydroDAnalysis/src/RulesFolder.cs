using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
  /// <summary>
  /// Leaf folder for rules.
  /// </summary>
  public class RulesFolder : FilteringLeafFolder
  {
    public RulesFolder()
    {
    }

    public RulesFolder(CompositeConcept parent, string name) : base(parent, name)
    {
    }
  }
}
