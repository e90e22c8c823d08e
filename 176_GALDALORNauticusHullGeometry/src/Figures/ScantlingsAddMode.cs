namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// Undefined means no add mode is active.
    /// </summary>
    public enum ScantlingsAddMode
    {
        Undefined,
        AddStrake,
        AddPlate,
        AddStiffener,
        AddSeam,
        AddCutout,
        CopyStiffener,
        // the scantlings 2D editor (189): a general plate
        AddGeneralPlate,
    }

}
