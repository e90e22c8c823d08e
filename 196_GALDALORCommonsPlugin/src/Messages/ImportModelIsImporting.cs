namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    /// Message when importing a model.
    /// </summary>
    public class ImportModelIsImporting
    {
    }
}
