namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public partial class ExportMain
    {
    }
}
