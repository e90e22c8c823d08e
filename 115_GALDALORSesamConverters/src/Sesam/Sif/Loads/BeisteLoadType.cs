namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads
{
    /// <summary>
    /// LOTYP of a BEISTE card: 1 gives the temperatures on the negative z side only.
    /// </summary>
    public enum BeisteLoadType
    {
        DistLoad = 1
    }
}
