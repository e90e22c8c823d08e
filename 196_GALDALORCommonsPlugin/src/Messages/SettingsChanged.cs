namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    /// Empty message; its type alone is the signal, with no data.
    /// </summary>
    public class SettingsChanged
    {
    }
}
