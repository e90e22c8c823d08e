/// <summary>
/// Ice class notations as display strings; the values are stored in saved calculation files, so
/// they stay unchanged.
/// </summary>
public static class IceClassNotationItems
{
    // [IceClassNotationItems] Changing the property names below will break backward compatibility with saved calculation files!
    public const string NoIce = "No ice class";
    public const string ICEC = "ICE C";
    public const string ICEE = "ICE E";
    public const string ICE1C = "ICE-1C";
    public const string ICE1B = "ICE-1B";
    public const string ICE1A = "ICE-1A";
    public const string ICE1A_super = "ICE-1A*";
    public const string PC7 = "PC7";
    public const string PC6 = "PC6";
    public const string PC5 = "PC5";
    public const string PC4 = "PC4";
    public const string PC3 = "PC3";
    public const string PC2 = "PC2";
    public const string PC1 = "PC1";
}
