/// <summary>
/// Propeller type choices, open or ducted.
/// </summary>
public static class PropellerTypeItems
{
    // [PropellerTypeItems] Changing the property names below will break backward compatibility with saved calculation files!
    public const string Open = "Open";
    public const string Ducted = "Ducted";
}
