namespace PULS
{
    /// <summary>
    /// The PULS panel kinds by the numbers PULSData.PULSType stores: the plugin's own two, and the
    /// panel taken from the profile library.
    /// </summary>
    public enum EPULSType
    {
        Unstiffened = 1,
        Stiffened = 2,
        ProfileLibrary = 3
    }
}
