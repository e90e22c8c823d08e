/*
 * Three settable flags: results selectable, results visible, and verify-model visible.
 */
namespace GALDALOR.Commons.SurfaceGeometry.Services;

public interface ISelectionAndVisibilityFilters
{
    bool ResultsSelectable { get; set; }
    bool ResultsVisible { get; set; }
    bool VerifyModelVisible { get; set; }
}
