namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Published when the user has changed the preferences.
    /// </summary>
    public class PreferencesChangedMessage
    {
    }
}
