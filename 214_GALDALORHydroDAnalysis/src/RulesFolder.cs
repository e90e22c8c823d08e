using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
  /// <summary>
  /// Leaf folder for rules. The parent and name constructor ignores its arguments.
  /// </summary>
  public class RulesFolder : FilteringLeafFolder
  {
    public RulesFolder()
    {
    }

    public RulesFolder(CompositeConcept parent, string name)
    {
    }
  }
}
