namespace GALDALOR.Commons.SurfaceGeometry.Services;

/// <summary>
/// The filter flags of the application: they are read and set on the filter object plugged in
/// (the 3D view's), and kept by the service itself while none is.
/// </summary>
public class SelectionAndVisibilityFiltersService : ISelectionAndVisibilityFiltersService
{
    private class Filters : ISelectionAndVisibilityFilters
    {
        public bool ResultsSelectable { get; set; }
        public bool ResultsVisible { get; set; }
        public bool VerifyModelVisible { get; set; }
    }

    private ISelectionAndVisibilityFilters _filters = new Filters();

    public ISelectionAndVisibilityFilters SelectionAndVisibilityFilters
    {
        get => _filters;
        set => _filters = value ?? new Filters();
    }

    public bool ResultsSelectable
    {
        get => _filters.ResultsSelectable;
        set => _filters.ResultsSelectable = value;
    }

    public bool ResultsVisible
    {
        get => _filters.ResultsVisible;
        set => _filters.ResultsVisible = value;
    }

    public bool VerifyModelVisible
    {
        get => _filters.VerifyModelVisible;
        set => _filters.VerifyModelVisible = value;
    }
}
