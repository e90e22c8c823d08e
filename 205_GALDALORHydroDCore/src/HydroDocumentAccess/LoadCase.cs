namespace GALDALOR.HydroD.Core.HydroDocumentAccess.PartManagement
{
    /// <summary>
    /// The trim modes a load case is run in, as stored in the document.
    /// </summary>
    public static class LoadCase
    {
        public const string TrimModeFree = "Free";
        public const string TrimModeFixed = "Fixed";
    }
}
