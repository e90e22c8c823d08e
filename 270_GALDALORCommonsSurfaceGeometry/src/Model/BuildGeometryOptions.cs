/*
 * Holds a fixed set of geometry-build settings: each property is get-only and set once by the
 * constructor.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry.Model;

public class BuildGeometryOptions
{
    public bool AdjustFreeEdgeLimitCurves { get; }
    public bool LogErrorsImmediately { get; }
    public bool BuildGirdersFromWizardProperties { get; }
    public IPanel OldOuterShellPanel { get; }

    /// <summary>
    /// Only the first setting is required; the defaults log errors immediately, skip
    /// wizard-property girders and leave the old outer shell panel null.
    /// </summary>
    public BuildGeometryOptions(bool adjustFreeEdgeLimitCurves, bool logErrorsImmediately = true, bool buildGirdersFromWizardProperties = false, IPanel oldOuterShellPanel = null)
    {
        AdjustFreeEdgeLimitCurves = adjustFreeEdgeLimitCurves;
        LogErrorsImmediately = logErrorsImmediately;
        BuildGirdersFromWizardProperties = buildGirdersFromWizardProperties;
        OldOuterShellPanel = oldOuterShellPanel;
    }
}
