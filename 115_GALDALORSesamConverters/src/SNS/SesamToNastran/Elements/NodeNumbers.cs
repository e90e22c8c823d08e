namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements
{
    /// <summary>
    /// Index of a beam end node: A is the first, B the second.
    /// </summary>
    public enum NodeNumbers
    {
        A = 0,
        B = 1
    }
}
