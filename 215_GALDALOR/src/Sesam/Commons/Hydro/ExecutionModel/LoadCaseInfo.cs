using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel;

/// <summary>
/// Derives from the analysis-level LoadCaseInfo of the same name. The new keyword on the two
/// displacement centers hides base members, so code holding an Analysis.LoadCaseInfo reference
/// reads the base values, not these.
/// </summary>
public class LoadCaseInfo : Analysis.LoadCaseInfo
{
    #region Hull displacement and vessel size properties

    /// <summary>
    /// Block coefficient of equal volume displacement with regard to draft, length and breadth of the input body.
    /// </summary>
    public double BlockCoefficient { get; private set; }

    /// <summary>
    /// Underwater volume of the outer hull surface (i.e. hull displacement volume, excluding volume of built-in-tanks).
    /// </summary>
    public double HullDisplacement { get; private set; }

    /// <summary>
    /// Barycenter of the underwater volume of the outer hull surface (i.e. the center of buoyancy for hull displacement,
    /// excluding volume of built-in-tanks).
    /// </summary>
    public new Point3D HullDisplacementCenterOfVolume {get; private set; }

    /// <summary>
    /// The underwater volume of the outer hull surface (i.e. the volume for hull displacement, excluding volume of built-in-tanks) [m³].
    /// </summary>
    public double HullDisplacementVolume { get; private set; }

    /// <summary>
    /// Underwater volume of the outer beam surface (i.e. beam displacement volume, excluding volume of built-in-tanks).
    /// </summary>
    public double BeamDisplacement { get; private set; }

    /// <summary>
    /// Barycenter of the underwater volume of the outer beam surface (i.e. the center of buoyancy for beam displacement,
    /// excluding volume of built-in-tanks).
    /// </summary>
    public new Point3D BeamDisplacementCenterOfVolume { get; private set; }

    /// <summary>
    /// The underwater volume of the outer beam surface (i.e. the volume for beam displacement, excluding volume of built-in-tanks) [m³].
    /// </summary>
    public double BeamDisplacementVolume { get; private set; }

    /// <summary>
    /// Mean molded draft.
    /// </summary>
    public double MeanMouldedDraft { get; private set; }

    /// <summary>
    /// True if the draft cutting plane is invalid.
    /// </summary>
    public bool HaveInvalidDraftCuttingPlane { get; private set; }

    /// <summary>
    /// Molded draft at midsection.<br />
    /// The molded draft amidships is the minimum draft at the intersection of the baseline plane and the global x=0 plane along the hull.
    /// </summary>
    public double MouldedDraftAtMidsection { get; private set; }

    /// <summary>
    /// Molded breadth.<br />
    /// The molded breadth is the projected breadth of the outer surface of the hull submerged in the baseline plane.<br />
    /// (note that the molded beadth is 0 for vessels with symmetrical port and starboard sides).
    /// </summary>
    public double MouldedBreadth { get; private set; }

    /// <summary>
    /// Waterline length.<br />
    /// The waterline length is the projected length of the outer surface of the hull submerged in the static waterline plane.
    /// </summary>
    public double WaterlineLength { get; private set; }

    /// <summary>
    /// Waterline breadth.<br />
    /// The waterline breadth is the projected breadth of the outer surface of the hull submerged in the static waterline plane 
    /// (note that the waterline beadth is 0 for vessels with symmetrical port and starboard sides).
    /// </summary>
    public double WaterlineBreadth { get; private set; }

    /// <summary>
    /// The z-coordinate of the baseline in global coordinate system
    /// </summary>
    public double BaselineZ { get; set; }

    #endregion

    #region Elementwise weight/buoyancy forces for ship dynamics
    /// <summary>
    /// Load case dry mass.
    /// </summary>
    public double DryMass { get; }

    /// <summary>
    /// Load case dry center of gravity.
    /// </summary>
    public Point3D DryCenterOfGravity { get; }
    #endregion
}
