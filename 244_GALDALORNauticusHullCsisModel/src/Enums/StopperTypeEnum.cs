namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// The direction a hatch-cover stopper holds the cover in, as CStopper.mSupportType stores it:
    /// along the ship (X), across it toward port (Y) or toward starboard (Yn), or vertically (Z).
    /// </summary>
    public enum StopperTypeEnum
    {
        TypeX = 0,
        TypeY = 1,
        TypeYn = 2,
        TypeZ = 3
    }
}
