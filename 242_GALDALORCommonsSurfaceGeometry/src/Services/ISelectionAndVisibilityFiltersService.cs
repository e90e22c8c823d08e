/*
 * Exposes the filter flags itself and also holds a replaceable filters instance.
 */
namespace GALDALOR.Commons.SurfaceGeometry.Services;

public interface ISelectionAndVisibilityFiltersService : ISelectionAndVisibilityFilters
{
    ISelectionAndVisibilityFilters SelectionAndVisibilityFilters { get; set; }
}
