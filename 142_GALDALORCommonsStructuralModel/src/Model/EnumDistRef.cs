namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// UNDEFINED is the default value; LOCAL and GLOBAL variants measure along a local or global
    /// axis, and DISTCURVE measures along a curve.
    /// </summary>
    public enum EnumDistRef
    {
        UNDEFINED,
        LOCALX,
        LOCALY,
        LOCALZ,
        DISTCURVE,
        GLOBALX,
        GLOBALY,
        GLOBALZ,
        Frame,
        Floor,
        // names the cross-section plugin (269) uses
        Center,
        DistanceAlongBaseline,
        DistanceFromPanelStart,
        FROM_P_PanelStart,
        Global,
        HSFromMidPlate,
        Lateral,
        RightEdge,
        VSFromMidPlate,
        Y,
        Z,
        dfsw,
    }
}
