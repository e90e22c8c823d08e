namespace GALDALOR.Sesam.Converters.Sesam.Sif.Elements
{
    /// <summary>
    /// Element type codes of GELMNT1 cards, the number after the underscore.
    /// </summary>
    public enum ElementGroupType
    {
        SupportElement_18 = 18,
        GeneralSpring_40 = 40
    }
}
