namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// The drawing order of the transverse plate elements: their stiffeners lie over the plates and
    /// cut-outs (55), at the level of the transverse stiffener elements.
    /// </summary>
    public enum EnumZIndex
    {
        TrvPlateStiffenerElement = 56
    }
}
