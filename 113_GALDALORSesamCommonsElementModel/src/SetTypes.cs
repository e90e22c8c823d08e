namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>ISTYPE of a GSETMEMB card.</summary>
    public enum SetType
    {
        NodeSet = 1,
        ElementSet = 2
    }

    /// <summary>ISORIG of a GSETMEMB card: what kind of geometry the set was made from.</summary>
    public enum SetOriginType
    {
        Undefined = 0,
        Point = 1,
        Line = 2,
        Surface = 3,
        Body = 4
    }
}
