namespace GALDALOR.Nauticus.Hull.CommonModels
{
    /// <summary>
    /// End connection type ids (a CSIS end connection row's mType) of the heel-and-inside connections, whose heel heights
    /// come from the slot layout. No file gives their codes: they are numbered after the stored EndConTypes (ID1 to
    /// ID32F, 1 to 64), so no stored row carries them until the type library defines them.
    /// </summary>
    public static class EndConnScript
    {
        public const int TYPEid_LD_HEEL_AND_INSIDE = 67;
        public const int TYPEid_STANDARD_HEEL_AND_INSIDE = 68;
    }
}
