namespace GALDALOR.Commons.SurfaceGeometry.Graphics
{
    /// <summary>
    /// The categories of view cases; a view case stores the name of its category.
    /// </summary>
    public enum ViewCaseCategoryEnum
    {
        Geometry,
        CrossSections,
        Imports,
        Scantlings,
        DrawingCheck,
        FiniteElements
    }

    /// <summary>
    /// The names of the view cases that the graphics know; a view case stores the name.
    /// </summary>
    public enum ViewCaseNameEnum
    {
        Geometry,
        Compartments,
        CellTopology,
        ImportDiagnostics,
        FiniteElementMesh,
        AnalysisResults
    }
}
