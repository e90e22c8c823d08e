namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// The condition codes the hull girder curve commands pass as Harb1Sea2BWE3Flood4 (CreateCurve: harbour 1,
    /// sea going 2, flooding 4, flooding sea 6).
    /// </summary>
    public enum HarborSeaOrFloodingMode
    {
        Harbor = 1,
        Sea = 2,
        Flooding = 4,
        HarborInService = 6
    }

    /// <summary>The curve type codes (iCurveType) of the shear and torsion curves.</summary>
    public enum BendingShearCurveEnum
    {
        Torsion = 2,
        DeltaShear = 3
    }

    /// <summary>The curve type codes (iCurveType) of the vertical and horizontal (lateral) bending curves.</summary>
    public enum BendingIntegrateFactor
    {
        Vertical = 0,
        Lateral = 1
    }
}
