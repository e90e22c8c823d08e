/// <summary>
/// Ice excitation pattern choices; NoCase marks that no pattern was selected.
/// </summary>
public static class IceExcitationPatternItems
{
    // [IceExcitationPatternItems] Changing the property names below will break backward compatibility with saved calculation files!
    public const string Case1 = "Case 1";
    public const string Case2 = "Case 2";
    public const string Case3 = "Case 3";
    public const string Case4 = "Case 4";
    public const string NoCase = "No Case";
}
