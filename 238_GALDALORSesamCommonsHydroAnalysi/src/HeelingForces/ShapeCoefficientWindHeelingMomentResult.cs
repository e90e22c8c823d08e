/*
 * Result type for shape-coefficient wind heeling moments; adds no members.
 */
namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
  public class ShapeCoefficientWindHeelingMomentResult : HeelingForceResult
  {
  }
}
