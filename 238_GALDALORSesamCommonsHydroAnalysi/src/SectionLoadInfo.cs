using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis;

/// <summary>
/// Holds the information necessary for accurate integration of compartment liquid pressures across a cross section
/// </summary>
public class SectionLoadInfo
{
    private readonly Point3D momentOrigin;

    private readonly bool evaluateSectionOnPositiveSide;

    private readonly LoadCaseInfo loadCaseInfo;

    private MassMatrix sectionMassMatrix;

    /// <summary>
    /// Initializes a new instance of the <see cref="SectionLoadInfo"/> class.
    /// </summary>
    /// <param name="loadCase">The load case</param>
    /// <param name="crossSection">The cross section defining the load case partition</param>
    /// <param name="momentReferencePoint">The reference point for evaluating all section moments</param>
    /// <param name="evaluateSectionOnPositiveSide">Only evaluate the section properties on the positive side of the section cross section</param>
    public SectionLoadInfo(ILoadCase loadCase, Plane crossSection, Point3D momentReferencePoint, bool evaluateSectionOnPositiveSide)
    {
        // The section keeps its own LoadCaseInfo, built in input coordinates.
        loadCaseInfo = new LoadCaseInfo();
        //Convert from global to load case input coordinates
        Point3D sectionSternLinePosition = loadCase.InitialFloatingPosition.GlobalSternLinePosition.Transform(loadCase.InputToGlobalTransform.Inverted());
        Vector3D sectionSternLineDirection = loadCase.InitialFloatingPosition.GlobalSternLineDirection.Transform(loadCase.InputToGlobalTransform.Inverted());
        // The stern line height is used as the vertical origin.
        double zOrigin = sectionSternLinePosition.Z;

        this.loadCaseInfo.InitializeFromLoadCase(loadCase, sectionSternLinePosition, sectionSternLineDirection, zOrigin);

        this.evaluateSectionOnPositiveSide = evaluateSectionOnPositiveSide;
        CrossSection = crossSection;
        // The moment origin is also held in input coordinates, so that it matches the section
        // integrals and mass matrix.
        momentOrigin = momentReferencePoint.Transform(loadCase.InputToGlobalTransform.Inverted());
        // The constructor evaluates buoyancy assuming pressure on the positive side.
        // EvaluateSectionLoad recomputes it with the side it is given.
        UpdateSectionLoadInfo(true);
    }

    /// <summary>
    /// Gets the load case info of the section.
    /// </summary>
    /// <value>
    /// The load case info.
    /// </value>
    public LoadCaseInfo LoadCaseInfo => loadCaseInfo;

    /// <summary>
    /// Gets or sets a value indicating whether the liquid compartment content is on the negative side of the
    /// integrated pressure field
    /// </summary>
    public bool CompartmentContentIsOnNegativeSide { get; set; }

    /// <summary>
    /// Gets the cross section defining the location of the load case partition, and the infinite plane holding the section
    /// </summary>
    public Plane CrossSection { get; private set; }
    
    /// <summary>
    /// Gets the volume of the displaced section
    /// </summary>
    public double DisplacedSectionVolume { get; private set; }
    
    /// <summary>
    /// Gets the section buoyancy.
    /// </summary>
    public Vector3D SectionBuoyancyForce { get; private set; }

    /// <summary>
    /// Gets the section buoyancy moment.
    /// </summary>
    public Vector3D SectionBuoyancyMoment { get; private set; }

    /// <summary>
    /// Gets the center of mass of this section
    /// </summary>
    public Point3D CenterOfSectionMass { get; private set; }

    /// <summary>
    /// Gets the mass of this section
    /// </summary>
    public double SectionMass { get; private set; }

    /// <summary>
    /// Gets the section weight.
    /// </summary>
    public Vector3D SectionWeight { get; private set; }

    /// <summary>
    /// Gets the section weight moment.
    /// </summary>
    public Vector3D SectionWeightMoment { get; private set; }

    /// <summary>
    /// Evaluates this section load
    /// </summary>
    /// <param name="sectionMass">The mass matrix to evaluate</param>
    /// <param name="pressureIsOnPositiveSide">If true, the pressure to be integrated is assumed to be on the positive side of the section</param>
    public void EvaluateSectionLoad(MassMatrix sectionMass, bool pressureIsOnPositiveSide = true)
    {
        // Centering on the section cog makes the rotational part act about the cog. The transfer
        // term adds the lever arm to the moment origin. For example, a weight of (0,0,-1000) with
        // an offset of (2,0,0) adds (0,2000,0).
        var smm = sectionMass.InputToInputCogCentered();
        sectionMassMatrix = smm;
        CenterOfSectionMass = smm.InputCenter;

        // Divide moments into section moment contribution, and contribution due to distance from origin
        Vector3D pointToMomentOrigin = (CenterOfSectionMass - momentOrigin).ToVector3DO();
        SectionWeight = smm.InputTranslational;
        SectionWeightMoment = smm.InputRotational + pointToMomentOrigin.Cross(SectionWeight);
        SectionMass = sectionMass.MassAndInertia.Mass;

        // Buoyancy is recomputed so that force and moment use the same pressure side as this call.
        UpdateSectionLoadInfo(pressureIsOnPositiveSide);
    }

    private void UpdateSectionLoadInfo( bool pressureIsOnPositiveSide )
    {
        // Without a buoyancy mesh, the buoyancy force and moment are zero.
        if (loadCaseInfo.LoadCase.BuoyancyMesh == null)
        {
            SectionBuoyancyForce = new Vector3D();
            SectionBuoyancyMoment = new Vector3D();
            return;
        }

        ISurfaceIntegrator<SectionSurfaceIntegrationInput, SectionSurfaceIntegrationResults> integrator =
            loadCaseInfo.LoadCase.GetPartSurfaceIntegrator(CrossSection, evaluateSectionOnPositiveSide, pressureIsOnPositiveSide);
        
        SectionSurfaceIntegrationResults sectionIntegrals = integrator.Integrate(
            new SectionSurfaceIntegrationInput ());

        // The integration still runs first. A zero water density then gives zero volume, force and
        // moment.
        if (loadCaseInfo.LoadCase.WaterDensity == 0)
        {
            DisplacedSectionVolume = 0;
            SectionBuoyancyForce = new Vector3D();
            SectionBuoyancyMoment = new Vector3D();
            return;
        }

        DisplacedSectionVolume = sectionIntegrals.Volume;

        // Displaced mass is volume times density, for example 50 m3 * 1025 = 51250. The force
        // along +Z is in mass units and is not multiplied by gravity.
        var displacedMass = DisplacedSectionVolume * loadCaseInfo.LoadCase.WaterDensity;
        
        var magBuoyancy = Vector3D.Create(0,0,1) * displacedMass;

        // The moment of the buoyancy about momentOrigin is added to the moment returned by the
        // integrator.
        Vector3D integratedLiquidsMoment = (magBuoyancy).Cross(momentOrigin - sectionIntegrals.BuoyancyCenter);

        SectionBuoyancyForce = magBuoyancy;
        SectionBuoyancyMoment = sectionIntegrals.Moment + integratedLiquidsMoment;
    } 
}
