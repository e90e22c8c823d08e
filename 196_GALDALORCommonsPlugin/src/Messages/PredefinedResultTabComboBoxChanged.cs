namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    /// Empty message; only its type is signalled, with no data.
    /// </summary>
    public class PredefinedResultTabComboBoxChanged
    {
    }
}
