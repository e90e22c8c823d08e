namespace GALDALOR.Nauticus.Hull.CommonModels
{
    /// <summary>
    /// Basis type of an end connection row (its mType): a single beam end, or a beam end between two beams. No file
    /// gives their codes: they are numbered after the stored EndConTypes (1 to 64), so no stored row carries them until
    /// the type library defines them.
    /// </summary>
    public enum EndConnection_BasisType
    {
        MonoBeam = 65,
        BiBeam = 66
    }
}
