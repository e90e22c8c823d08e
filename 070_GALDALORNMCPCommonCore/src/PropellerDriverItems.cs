/// <summary>
/// Propeller driver kinds; the values are display texts, not identifiers.
/// </summary>
public static class PropellerDriverItems
{
    // [PropellerDriverItems] Changing the property names below will break backward compatibility with saved calculation files!
    public const string Motor = "Electric motor";
    public const string Turbine = "Turbine";
    public const string Diesel = "Diesel engine";
}
