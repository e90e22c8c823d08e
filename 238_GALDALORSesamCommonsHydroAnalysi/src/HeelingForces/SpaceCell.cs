/*
 * One grid cell: its classification flags and the coefficient of its mass.
 */
namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
  public struct SpaceCell
  {
    public SpaceCellType CellType { get; set; }

    public double ShapeCoefficinet { get; set; }
  }
}
