namespace GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel
{
    /// <summary>
    /// The import data dialog's scopes: DoNotImport is the empty content (None, 0) of the ship data and the girders and
    /// bulkheads contents alike.
    /// </summary>
    public static class ImportScope
    {
        public const int DoNotImport = 0;
    }
}
