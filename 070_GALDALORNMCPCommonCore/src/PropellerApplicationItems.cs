/// <summary>
/// Propeller application choices shown and stored as these strings.
/// </summary>
public static class PropellerApplicationItems
{
    // [PropellerApplication] Changing the property names below will break backward compatibility with saved calculation files!
    public const string Fixed = "Fixed";
    public const string Azimuthing = "Azimuthing";
}
