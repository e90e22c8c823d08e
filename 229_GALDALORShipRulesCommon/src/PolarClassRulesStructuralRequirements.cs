using System;

namespace GALDALOR.ShipRules.Common
{
  /// <summary>
  /// Actual net effective section properties of polar class framing (IACS UR I2, Figure 4).
  /// </summary>
  public static class PolarClassRulesStructuralRequirements
  {
    /// <summary>
    /// Aw in cm² from h and twn in mm; the web angle reduces it only outside 75 to 105 degrees.
    /// </summary>
    public static double PolarClassActualNetEffectiveShearArea(double stiffenerHeight_h, double netWebThickness_twn, double plateToStiffWebAngle_psiw)
    {
      return stiffenerHeight_h * netWebThickness_twn * WebAngleSin(plateToStiffWebAngle_psiw) / 100;
    }

    /// <summary>
    /// Zp in cm³. The plate enters with tp, the larger of the fitted net and the required net
    /// thickness; s in meters, the other lengths in mm.
    /// </summary>
    public static double PolarClassActualNetEffectivePlasticSectionModulus(double frameSpacing_s, double netPlateThickn_tpn, double netPlateThickn_tp,
      double stiffenerWebHeight_hw, double netWebThickness_twn, double flangeWidth_bf, double netFlangeThickness_tfn, double flangeEccentricity_bw, double plateToStiffWebAngle_psiw)
    {
      double sin = WebAngleSin(plateToStiffWebAngle_psiw);
      double cos = sin < 1 ? Math.Cos(plateToStiffWebAngle_psiw * Math.PI / 180) : 0;
      double tp = netPlateThickn_tp;
      double Zpl = 10 * frameSpacing_s * tp;
      double Zfl = 0.01 * flangeWidth_bf * netFlangeThickness_tfn;
      double Zpw = Zfl + 0.01 * stiffenerWebHeight_hw * netWebThickness_twn;
      double zf = stiffenerWebHeight_hw + 0.5 * netFlangeThickness_tfn;
      if (Zpl > Zpw) // Neutral axis lies in plate
      {
        return Zpl * tp / 20 + stiffenerWebHeight_hw * stiffenerWebHeight_hw * netWebThickness_twn * sin / 2000 +
          Zfl * (zf * sin - flangeEccentricity_bw * cos) / 10;
      }
      // Neutral axis lies in web, x mm into it
      double x = (100 * Zfl + stiffenerWebHeight_hw * netWebThickness_twn - 1000 * tp * frameSpacing_s) / (2 * netWebThickness_twn);
      return tp * frameSpacing_s * (x + tp / 2) * sin +
        (Math.Pow(stiffenerWebHeight_hw - x, 2) + x * x) * netWebThickness_twn * sin / 2000 +
        Zfl * ((zf - x) * sin - flangeEccentricity_bw * cos) / 10;
    }

    private static double WebAngleSin(double psiw)
    {
      return psiw > 0 && (psiw < 75 || psiw > 105) ? Math.Sin(psiw * Math.PI / 180) : 1;
    }
  }
}
