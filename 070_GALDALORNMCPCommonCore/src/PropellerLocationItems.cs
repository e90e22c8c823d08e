/// <summary>
/// Propeller locations; the values are stored as written, including the full bow and stern texts.
/// </summary>
public static class PropellerLocationItems
{
    // [PropellerLocation] Changing the property names below will break backward compatibility with saved calculation files!
    public const string Centre = "Centre";
    public const string Wing = "Wing";
    public const string Pulling = "Pulling propeller";
    public const string BowMountedPropeller = "Bow mounted propeller";
    public const string SternFirstOperation = "Stern first operation (DAV)";
}
