/// <summary>
/// Pitch type choices, fixed or controllable.
/// </summary>
public static class PropellerPitchTypeItems
{
    // [PropellerPitchTypeItems] Changing the property names below will break backward compatibility with saved calculation files!
    public const string FP = "Fixed pitch";
    public const string CP = "Controllable pitch";
}
