using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using OBBEBEX.One;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis;

/// <summary>
/// Base implementation of <see cref="ICompartmentLoadCase"/>
/// </summary>
public abstract partial class LoadCaseBase : ICompartmentLoadCase
{
    private LoadCaseInfo loadCaseInfo;
    private Rect3D? bounds;

    /// <inheritdoc />
    public bool NeedsUpdate { get; set; } = true;

    /// <summary>
    /// To ensure buoyancy in damaged conditions, plate thickness must be included in the buoyancy calculations
    /// </summary>
    public bool PlateThicknessCorrection { get; set; } = true;

    /// <inheritdoc />
    public List<IOpening> Openings { get; private set; }
    
    /// <summary>
    /// The body volume corresponding the dipole force for the reference wave
    /// </summary>
    public double DipoleVolume { get; set; }

    /// <summary>
    /// The center position of the body corresponding to the volume found by DipoleVolume
    /// </summary>
    public Point3D CenterOfDipoleVolume { get; set; }

    /// <summary>
    /// The right moment resulting from the applied mass balance. In complete OES compliant condition, this moment is
    /// zero. The zero order restoring check should only be done in complete OES compliant conditions, since, in damaged
    /// conditions, the right moment is non-zero, and the drafts reported can't trusted, because the right moment largely
    /// influence the pitch and heel angle.
    /// </summary>
    public Vector3D RightingMoment { get; }

    /// <summary>
    /// The load case bounds in input coordinates
    /// </summary>
    protected Rect3D? InputBounds { get; set; }

    /// <summary>
    /// Initializes this instance of the load case.
    /// </summary>
    public void Initialize()
    {
        // Initialize requires loadCaseInfo and InputBounds to be set beforehand. These asserts
        // only run in debug builds.
        Debug.Assert(loadCaseInfo != null);
        Debug.Assert(InputBounds != null);
        NeedsUpdate = true;
        // Clearing the cached bounds makes GetBounds recompute them from InputBounds with the
        // current transform.
        bounds = null;

        UpdateCompartments();
    }

    /// <summary>
    /// Updates the load case, and rotates it around the specified axis until it is fully overturned.
    /// </summary>
    /// <param name="rotationAxis">
    /// The axis around which the model is to be rotated. The actual vector used for rotation is the user-specified Y-axis for the ship
    /// </param>
    public void Update(Vector3D rotationAxis)
    {
        Debug.Assert(NeedsUpdate);
        Debug.Assert(InputBounds != null);
        Debug.Assert(loadCaseInfo != null);

        double angle;
        // A trim within ten EpsilonD of zero is treated as none, so the rotation angle passed is
        // 90 instead of 180.
        if (Math.Abs(Trim) < 10 * EpsilonD)
            angle = 90;
        else
            angle = 180;

        // The rotation origin is a point perpendicular to the rotation axis, mapped from input to
        // global coordinates.
        Point3D origin = rotationAxis.Perpendicular().ToPoint3DO().Transform(loadCaseInfo.InputToGlobalTransform);
        UpdateBuoyancyBody(FloatingPosition.Create(Vector3D.UnitY, angle, origin), rotationAxis);

        // Clearing the flag marks the case as current. Another Update call needs NeedsUpdate set
        // to true again, or the assert fails.
        NeedsUpdate = false;
    }

    /// <summary>
    /// Updates the load case.
    /// </summary>
    public void Update()
    {
        Debug.Assert(NeedsUpdate);
        Debug.Assert(InitialFloatingPosition is not null);
        Debug.Assert(InputBounds != null);

        // An explicit axis rotation takes precedence. Otherwise the Y axis is rotated by the stern
        // line direction.
        Vector3D rotationVector = InitialFloatingPosition.AxisRotation.HasValue
                                      ? InitialFloatingPosition.AxisRotation.Value.Vector
                                      : new AxisRotation(InitialFloatingPosition.GlobalSternLineDirection).ToMatrix3D().Transform(Vector3D.UnitY);

        UpdateBuoyancyBody(InitialFloatingPosition, rotationVector);
        NeedsUpdate = false;
    }

    /// <summary>
    /// Clones the load case.
    /// </summary>
    /// <returns>The clone.</returns>
    public virtual ILoadCase Clone()
    {
        // MemberwiseClone shares the Openings and Compartments lists with the original.
        // loadCaseInfo is cleared, so GetLoadCaseInfo asserts on the clone until the clone is
        // given its own.
        LoadCaseBase clone = (LoadCaseBase)MemberwiseClone();
        clone.loadCaseInfo = null;
        clone.bounds = bounds;
        return clone;
    }

    /// <summary>
    /// Checks whether the load case has a buoyancy body or not
    /// </summary>
    /// <returns>True if the load case has a buoyancy body</returns>
    public bool HasBuoyancyBody()
    {
        return true;
    }

    /// <summary>
    /// Gets the load case info.
    /// </summary>
    /// <returns>The <see cref="LoadCaseInfo"/>.</returns>
    protected LoadCaseInfo GetLoadCaseInfo()
    {
        Debug.Assert(loadCaseInfo != null);
        return loadCaseInfo;
    }

    private void UpdateCompartments()
    {
        // If any compartment is not a CompartmentInfo, none of them is updated.
        if (Compartments.Any(x => !(x is CompartmentInfo)))
        {
            return;
        }
        foreach (CompartmentInfo ci in Compartments.Cast<CompartmentInfo>())
        {
            // Only compartments with permeability below 1 have their volume recalculated.
            if (ci.Permeability < 1)
            {
                ci.CalculateVolume(false);
            }
        }
    }

    /// <inheritdoc />
    public Point3D CenterOfBuoyancy { get; }

    /// <inheritdoc />
    public bool HasDamagedOrFloodedCompartments { get; }

    /// <inheritdoc />
    public Point3D CenterOfGravity { get; }

    /// <inheritdoc />
    public double Displacement { get; }

    /// <summary>
    /// The center of gravity for the load case before liquid loads have been added
    /// </summary>
    public Point3D DryCenterOfGravity { get; set; }

    /// <summary>
    /// The mass of the load case before liquid loads have been added
    /// </summary>
    public double DryMass { get; set; }

    /// <inheritdoc />
    public FloatingPosition InitialFloatingPosition { get; set; }
    
    /// <inheritdoc />
    public Vector3D ExternalTorque { get; set; } = new Vector3D();
    
    /// <inheritdoc />
    public double Gravity { get; set; }
    
    /// <inheritdoc />
    public Matrix3D InputToGlobalTransform { get; set; }

    /// <inheritdoc />
    public bool IsFloodable { get; }

    /// <inheritdoc />
    public double AlignmentTolerance { get; set; }

    /// <inheritdoc />
    public double MassBalanceTolerance { get; set; }

    /// <inheritdoc />
    public double RotationalStiffnessTolerance { get; set; }

    /// <inheritdoc />
    public double Heel { get; set; }

    /// <inheritdoc />
    public double WeakRotationalStiffness { get; }

    /// <inheritdoc />
    public double LongitudinalMetacentricHeight { get; }

    /// <inheritdoc />
    public double Mass { get; }

    /// <inheritdoc />
    IOpening[] ILoadCase.Openings => [.. Openings];

    /// <inheritdoc />
    public double Trim { get; set; }

    /// <inheritdoc />
    public double WaterDensity { get; set; }

    /// <inheritdoc />
    public double AirDensity { get; set; }

    /// <inheritdoc />
    public double WaterlineZ { get; set; }

    /// <inheritdoc />
    public double Yaw { get; set; }

    /// <inheritdoc />
    public bool FloodSubmergedDeckTanks { get; set; }

    /// <inheritdoc />
    public IList<ICompartment> Compartments { get; protected set; }

    /// <inheritdoc />
    public Rect3D GetBounds()
    {
        if (bounds == null)
        {
            // Without loadCaseInfo, for example on a clone, the bounds stay in input coordinates.
            // The result is cached until Initialize clears it.
            Matrix3D loadCaseToGlobal = loadCaseInfo?.InputToGlobalTransform ?? Matrix3D.Identity;
            bounds = Rect3D.Transform(InputBounds.Value, loadCaseToGlobal);
        }

        return bounds.Value;
    }

    /// <inheritdoc />
    public abstract IVolumeIntegrator GetVolumeIntegrator();

    /// <inheritdoc />
    public abstract IVolumeIntegrator GetPartVolumeIntegrator( Plane crossSection );

    /// <inheritdoc />
    public abstract ISurfaceIntegrator<SectionSurfaceIntegrationInput, SectionSurfaceIntegrationResults> GetPartSurfaceIntegrator( Plane crossSection , bool integratePositiveSide , bool pressureIsOnPositiveSide = true );
}
