/*
 * Lists three export choices, visible only inside this assembly.
 */
namespace GALDALOR.NMCP.Explorer.ViewModel
{
    internal enum ExportType
    {
        Original,
        Nauticus,
        Xml
    }
}
