namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads
{
    /// <summary>
    /// TOP of a BEISTE card: 1 gives one temperature per side, 2 gives several that the reader averages.
    /// </summary>
    public enum BeisteTop
    {
        Constant = 1,
        Quadratic = 2
    }
}
