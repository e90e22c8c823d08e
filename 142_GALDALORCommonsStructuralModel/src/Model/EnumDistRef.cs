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
        // the scantlings 2D editor (189): a gap measured along global Y or Z
        GlobalYGap, GlobalZGap,
        // the path dialogs' local axes of a deck, and a distance from the path's bounding box
        X_LOCAL_Deck, Y_LOCAL_Deck, Z_LOCAL_Deck, BoundingBox,
        // the 2D add-stiffener dialog (189): main frames placed from the previous frame
        DistanceFromPreviousFrame,
        // the plate page's seam dialog (189): a plate's width, between its seams 1 and 2
        entBetween1And2
    }
}
