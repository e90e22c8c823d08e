/*
 * Gives a cross-section part a structural object named "Structure" of unknown type, carrying one
 * cross-section analysis named after the part's position.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Utils
{
  public static class CrossSectionStructuralObjectBuilder
  {
    public static void BuildAndAddTo(CrossSectionPart part)
    {
      StructuralObject structuralObject = part.CreateStructuralObject("Structure");
      structuralObject.Type = StructuralType.Unknown;
      structuralObject.Analyses.Add(new CrossSectionAnalyses().WithUpdatedPosition(part.Position));
    }
    /// <summary>
    /// Copies the position expression into PositionString and into Name, then returns the same
    /// instance. For example, expression "15.2" gives the name "CS_15.2".
    /// </summary>
    public static CrossSectionAnalyses WithUpdatedPosition(this CrossSectionAnalyses crossSectionAnalyses, LengthParameter position)
    {
      crossSectionAnalyses.PositionString = position.Expression;
      crossSectionAnalyses.Name = $"CS_{position.Expression}";
      return crossSectionAnalyses;
    }
  }
}
