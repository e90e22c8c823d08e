/*
 * Holds the state of one import diagnosis: a name, a storage path, whether the import has
 * happened, and the linked ImportDiagnosticsResult.
 */
namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class ImportDiagnostics
    {
        #region Properties

        public string Name { get; set; }

        public string ResultStoragePath { get; set; }

        public ImportDiagnosticsResult ImportDiagnosticsResult { get; set; } = null;
        public bool Imported { get; set; } = false;
        #endregion

        #region Constructors
        public ImportDiagnostics()
        {
        }

        public ImportDiagnostics(ImportDiagnosticsResult diagnosticsResult)
        {
            ImportDiagnosticsResult = diagnosticsResult;
            // Links the two objects both ways, so the result can reach this object through its
            // Diagnostics property.
            diagnosticsResult.Diagnostics = this;
        }
        #endregion

        #region Calculations

        public void ClearCalculation(bool iAll = true)
        {
            Imported = false;
            // With the default iAll of true the result is dropped as well, but the dropped result
            // still points back here through its Diagnostics property.
            if (iAll)
            {
                ImportDiagnosticsResult = null;
            }
        }
        #endregion
    }
}
