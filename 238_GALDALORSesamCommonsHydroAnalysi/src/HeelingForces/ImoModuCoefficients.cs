/*
 * Supplies fixed wind shape coefficients per shape type, and height coefficients interpolated
 * linearly between tabulated heights.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
  public class ImoModuCoefficients : IShapeCoefficientsProvider
  {
    private static readonly Dictionary<ShapeType, double> ShapeCoefficients = new Dictionary<ShapeType, double>()
    {
      { ShapeType.Spherical, 0.4 },
      { ShapeType.Cylindrical, 0.5 },
      { ShapeType.LargeFlatSurface, 1.0 },
      { ShapeType.DrillingDerrick, 1.25 },
      { ShapeType.Wires, 1.2 },
      { ShapeType.ExposedBeamAndGirderUnderDeck, 1.3 },
      { ShapeType.SmallParts, 1.4 },
      { ShapeType.IsolatedShapes, 1.5 },
      { ShapeType.ClusteredDeckhouses, 1.1 },
    };

    private static readonly double[] Heights = new double[]
    {
      0,  15.3,  30.5,  46,  61,  76,  91.5,  106.5,  122,  137,  152.5,
      167.5,  183,  198,  213.5,  228.5,  244,  259,
    };

    private static readonly double[] HeightCoefficients = new double[]
    {
      1,  1,  1.1,  1.2,  1.3,  1.37,  1.43,  1.48,  1.52,  1.56,  1.6,
      1.63,  1.67,  1.7,  1.72,  1.75,  1.77,  1.79,  1.8,
    };

    public double GetShapeCoefficient(ShapeType structuralType)
    {
      // A shape type missing from the table makes the dictionary indexer throw
      // KeyNotFoundException.
      return ShapeCoefficients[structuralType];
    }

    public double GetHeightCoefficient(double height)
    {
      // Heights at or below 0 get 1.
      if (height.Le(Heights[0]))
        return HeightCoefficients[0];

      for (int i = 0; i < Heights.Length - 1; i++)
      {
        var h1 = Heights[i];
        var h2 = Heights[i + 1];
        var hc1 = HeightCoefficients[i];
        var hc2 = HeightCoefficients[i + 1];

        if (height.Gt(h1) && height.Le(h2))
        {
          // Linear interpolation within the bracketing interval. Example: height 20 lies in (15.3,
          // 30.5] with coefficients 1 and 1.1, giving 0.1 / 15.2 * 4.7 + 1 ≈ 1.031.
          return (hc2 - hc1) / (h2 - h1) * (height - h1) + hc1;
        }
      }

      // Heights above 259, the last tabulated height, get 1.8.
      return 1.8;
    }
  }
}
