namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    /// <summary>
    /// Marks a finding of an import, handed to ImportDiagnosticsResult.AddImportWarning, which
    /// turns it into diagnosis items by its type.
    /// </summary>
    public interface IImportWarning
    {
    }
}
