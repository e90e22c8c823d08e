namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    /// <summary>
    /// The base of the FE model exporters: ExportMain carries the whole export (its script and geometry
    /// files) and its kinds override Execute and WriteJsFile.
    /// </summary>
    public abstract class ExportBase
    {
    }
}
