using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// A hydrostatic load case: the panel, compartment and Morison models of a floating structure,
    /// its dry mass, environment and floating position. Saved and read as XML; Initialize loads the
    /// models and builds the analysis load case whose evaluation gives the results.
    /// </summary>
    public class LoadCase
    {
        private AnalysisLoadCaseImplementation analysisLoadCase;

        public LoadCase()
        {
            Compartments = new List<Compartment>();
            LengthUnit = Length.Metre;
            MassUnit = Mass.Kilogram;
            RotationAxis = Vector3D.UnitX;
            Gravity = 9.80665 * Acceleration.MetrePerSecondSquared;
            WaterDensity = 1025.0 * Density.KilogramPerCubicMetre;
            DryCenterOfGravity = Point3D.Origin.ToPosition3D(Length.Metre);
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Id { get; set; }

        /// <summary>
        /// A name to show instead of <see cref="Name"/> (the loading condition it was made for).
        /// </summary>
        [XmlAttribute]
        public string InformationalName { get; set; }

        /// <summary>
        /// The vessel instance this load case is made for; empty when it is made for any.
        /// </summary>
        [XmlAttribute]
        public string VesselInstance { get; set; }

        /// <summary>
        /// A load case made for no particular vessel instance applies to every one.
        /// </summary>
        public bool IsApplicableTo(string vesselInstance) => string.IsNullOrEmpty(VesselInstance) || VesselInstance == vesselInstance;

        /// <summary>
        /// The stability analysis contexts run on this load case (each adds itself when given it).
        /// </summary>
        [XmlIgnore]
        public List<StabilityAnalysisContext> StabilityAnalysisContexts { get; } = new List<StabilityAnalysisContext>();

        /// <summary>
        /// The folder that relative model file names are taken from.
        /// </summary>
        [XmlIgnore]
        public string Directory { get; set; }

        public PanelModel PanelModel { get; set; }

        public CompartmentModel CompartmentModel { get; set; }

        public MorisonModel MorisonModel { get; set; }

        [XmlAttribute]
        public bool IncludeBeamBuoyancy { get; set; }

        [XmlAttribute]
        public bool PlateThicknessCorrection { get; set; }

        [XmlIgnore]
        public Mass DryMass { get; set; }

        [XmlElement("DryMass")]
        public string DryMassX
        {
            get => DryMass.ToString("R", CultureInfo.InvariantCulture);
            set => DryMass = Mass.Parse(value, CultureInfo.InvariantCulture);
        }

        public Position3D DryCenterOfGravity { get; set; }

        [XmlIgnore]
        public Length WaterlineZ { get; set; }

        [XmlElement("WaterlineZ")]
        public string WaterlineZX
        {
            get => WaterlineZ.ToString("R", CultureInfo.InvariantCulture);
            set => WaterlineZ = Length.Parse(value, CultureInfo.InvariantCulture);
        }

        [XmlIgnore]
        public Angle Heel { get; set; }

        [XmlElement("Heel")]
        public string HeelX
        {
            get => Heel.ToString("R", CultureInfo.InvariantCulture);
            set => Heel = Angle.Parse(value, CultureInfo.InvariantCulture);
        }

        [XmlIgnore]
        public Angle Trim { get; set; }

        [XmlElement("Trim")]
        public string TrimX
        {
            get => Trim.ToString("R", CultureInfo.InvariantCulture);
            set => Trim = Angle.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The axis that heel turns the structure about, in input coordinates.
        /// </summary>
        [XmlIgnore]
        public Vector3D RotationAxis { get; set; }

        [XmlElement("RotationAxis")]
        public string RotationAxisX
        {
            get => RotationAxis.ToString(CultureInfo.InvariantCulture);
            set => RotationAxis = Vector3D.Parse(value, CultureInfo.InvariantCulture);
        }

        [XmlIgnore]
        public Acceleration Gravity { get; set; }

        [XmlElement("Gravity")]
        public string GravityX
        {
            get => Gravity.ToString("R", CultureInfo.InvariantCulture);
            set => Gravity = Acceleration.Parse(value, CultureInfo.InvariantCulture);
        }

        [XmlIgnore]
        public Density WaterDensity { get; set; }

        [XmlElement("WaterDensity")]
        public string WaterDensityX
        {
            get => WaterDensity.ToString("R", CultureInfo.InvariantCulture);
            set => WaterDensity = Density.Parse(value, CultureInfo.InvariantCulture);
        }

        [XmlIgnore]
        public Density AirDensity { get; set; }

        [XmlElement("AirDensity")]
        public string AirDensityX
        {
            get => AirDensity.ToString("R", CultureInfo.InvariantCulture);
            set => AirDensity = Density.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Relative tolerances of the equilibrium: mass balance, alignment of centres and rotational stiffness.
        /// </summary>
        [XmlIgnore]
        public Fraction MassBalanceTolerance { get; set; } = 1e-3;

        [XmlIgnore]
        public Fraction AlignmentTolerance { get; set; } = 1e-3;

        [XmlIgnore]
        public Fraction RotationalStiffnessTolerance { get; set; } = 1e-3;

        /// <summary>
        /// Baseline and perpendiculars of the hull; where unset, the bounds of the hull are taken.
        /// </summary>
        [XmlIgnore]
        public Length? BaselineZ { get; set; }

        [XmlIgnore]
        public Length? APx { get; set; }

        [XmlIgnore]
        public Length? FPx { get; set; }

        public List<Opening> Openings { get; set; } = new List<Opening>();

        /// <summary>
        /// The length unit of the model files (and so of the analysis).
        /// </summary>
        [XmlIgnore]
        public Length LengthUnit { get; set; }

        /// <summary>
        /// The mass unit of the model files (and so of the analysis).
        /// </summary>
        [XmlIgnore]
        public Mass MassUnit { get; set; }

        /// <summary>
        /// The torque unit of the analysis: its mass unit times its length unit squared per second squared.
        /// </summary>
        [XmlIgnore]
        public Torque TorqueUnit => MassUnit.ConvertTo(Mass.Kilogram) * Math.Pow(LengthUnit.ConvertTo(Length.Metre), 2) * Torque.NewtonMetre;

        /// <summary>
        /// The mass of the water the body displaces where it floats now.
        /// </summary>
        [XmlIgnore]
        public Mass Displacement => GetResults().Displacement;

        public List<Compartment> Compartments { get; set; }

        /// <summary>
        /// The hull (panel model) buoyancy integrator; null until Initialize has loaded the panel model.
        /// </summary>
        [XmlIgnore]
        public IVolumeIntegrator HullVolumeIntegrator { get; private set; }

        /// <summary>
        /// The beam (Morison model) buoyancy integrator; null unless beam buoyancy is included.
        /// </summary>
        [XmlIgnore]
        public IVolumeIntegrator BeamVolumeIntegrator { get; private set; }

        /// <summary>
        /// The analysis load case built by Initialize.
        /// </summary>
        [XmlIgnore]
        public AnalysisLoadCaseImplementation AnalysisLoadCase => analysisLoadCase;

        /// <summary>
        /// Loads a model file of the load case (relative to its directory), reporting what is loaded.
        /// </summary>
        public void LoadFem(FemModel fem, string description, IResourceLocator resourceLocator = null)
        {
            if (fem != null && fem.FileName != null)
            {
                fem.Load(Directory ?? string.Empty, models, description, resourceLocator);
            }
        }

        /// <summary>
        /// Loads the models, creates the compartments the compartment model holds (keeping those
        /// given), and builds the analysis load case at the floating position of this load case.
        /// </summary>
        public void Initialize(IResourceLocator resourceLocator = null)
        {
            LoadFem(PanelModel, "panel model", resourceLocator);
            LoadFem(CompartmentModel, "compartment model", resourceLocator);
            LoadFem(MorisonModel, "Morison model", resourceLocator);

            if (PanelModel != null && PanelModel.GetModel() != null)
            {
                LengthUnit = PanelModel.LengthUnit;
                MassUnit = PanelModel.MassUnit;
                HullVolumeIntegrator = PanelModel.GetVolumeIntegrator();
            }

            BeamVolumeIntegrator = IncludeBeamBuoyancy && MorisonModel != null && MorisonModel.GetModel() != null
                ? MorisonModel.GetVolumeIntegrator()
                : null;

            if (CompartmentModel != null && CompartmentModel.GetModel() != null)
            {
                foreach (var loadCase in CompartmentModel.GetModel().SuperElements.Values.SelectMany(se => se.LoadCases))
                {
                    if (Compartments.All(c => c.Id != loadCase.LoadCaseNumber))
                        Compartments.Add(new Compartment { Id = loadCase.LoadCaseNumber, Name = loadCase.Name });
                }
            }

            foreach (var compartment in Compartments)
                compartment.Initialize(this);

            analysisLoadCase = new AnalysisLoadCaseImplementation(this);
        }

        /// <summary>
        /// Evaluates the analysis load case at its current position and gives the results in the
        /// units of this load case.
        /// </summary>
        public LoadCaseResults GetResults()
        {
            var info = analysisLoadCase.Evaluate();
            return new LoadCaseResults(info, RotationAxis, MassUnit, LengthUnit);
        }

        private readonly Dictionary<string, SuperElementModel> models = new Dictionary<string, SuperElementModel>();

        /// <summary>
        /// The load case as the hydrostatic analysis sees it: numbers in the model units, angles in degrees.
        /// </summary>
        public class AnalysisLoadCaseImplementation : LoadCaseBase
        {
            private readonly IVolumeIntegrator volumeIntegrator;

            internal AnalysisLoadCaseImplementation(LoadCase loadCase)
            {
                LoadCase = loadCase;
                var integrators = new[] { loadCase.HullVolumeIntegrator, loadCase.BeamVolumeIntegrator }.Where(i => i != null).ToList();
                volumeIntegrator = integrators.Count == 1 ? integrators[0] : new CompositeVolumeIntegrator(integrators);

                var lengthUnit = loadCase.LengthUnit;
                var massUnit = loadCase.MassUnit;
                var volumeUnit = lengthUnit.ConvertTo(Length.Metre);
                volumeUnit = volumeUnit * volumeUnit * volumeUnit;
                DryMass = loadCase.DryMass.ConvertTo(massUnit);
                DryCenterOfGravity = Position3D.IsUndefined(loadCase.DryCenterOfGravity)
                    ? Point3D.Origin
                    : loadCase.DryCenterOfGravity.ToPoint3D(lengthUnit);
                WaterDensity = loadCase.WaterDensity.ConvertTo(Density.KilogramPerCubicMetre) * volumeUnit / massUnit.ConvertTo(QuantityTypes.Mass.Kilogram);
                Gravity = loadCase.Gravity.ConvertTo(Acceleration.MetrePerSecondSquared) / lengthUnit.ConvertTo(Length.Metre);
                PlateThicknessCorrection = loadCase.PlateThicknessCorrection;
                MassBalanceTolerance = loadCase.MassBalanceTolerance.Value;
                AlignmentTolerance = loadCase.AlignmentTolerance.Value;
                RotationalStiffnessTolerance = loadCase.RotationalStiffnessTolerance.Value;
                InitialFloatingPosition = new FloatingPosition(loadCase.Heel.ConvertTo(Angle.Degree), loadCase.Trim.ConvertTo(Angle.Degree), 0,
                    loadCase.WaterlineZ.ConvertTo(lengthUnit));
                Heel = InitialFloatingPosition.Heel;
                Trim = InitialFloatingPosition.Trim;
                WaterlineZ = InitialFloatingPosition.WaterlineZ;
                var bounds = volumeIntegrator.GetBounds();
                InputBounds = bounds;
                APx = loadCase.APx?.ConvertTo(lengthUnit) ?? bounds.X;
                FPx = loadCase.FPx?.ConvertTo(lengthUnit) ?? bounds.X + bounds.SizeX;
                BaselineZ = loadCase.BaselineZ?.ConvertTo(lengthUnit) ?? bounds.Z;
                Openings.AddRange(loadCase.Openings.Select(o => new AnalysisOpening
                {
                    Position = o.Position.ToPoint3D(lengthUnit), IsWeathertight = o.IsWeathertight, IsConnectedToIntactCompartment = o.IsConnectedToIntactCompartment
                }));
                // The compartments that have a geometry are evaluated with the body (their fluid, free surfaces and flooding).
                foreach (var compartment in loadCase.Compartments.Select(c => c.GetAnalysisCompartment()).Where(c => c?.GetGeometry() != null))
                {
                    compartment.Initialize(this);
                    Compartments.Add(compartment);
                }
                SetLoadCaseInfo(new LoadCaseInfo(this));
                Initialize();
            }

            /// <summary>
            /// The load case this analysis load case was built from.
            /// </summary>
            public LoadCase LoadCase { get; }

            /// <inheritdoc />
            public override object Structure => LoadCase;

            /// <inheritdoc />
            public override string Description => LoadCase.Name ?? string.Empty;

            /// <summary>
            /// The x coordinates of the aft and forward ends of the buoyancy body.
            /// </summary>
            public double APx { get; set; }

            public double FPx { get; set; }

            /// <summary>
            /// The z coordinate of the keel (the lowest point of the buoyancy body).
            /// </summary>
            public double BaselineZ { get; set; }

            /// <summary>
            /// Places the body at its floating position, evaluates it there and gives the evaluation.
            /// </summary>
            public LoadCaseInfo Evaluate()
            {
                InitialFloatingPosition = new FloatingPosition(Heel, Trim, Yaw, WaterlineZ);
                // The righting arm is taken about the load case's rotation axis (Update takes it about y).
                UpdateBuoyancyBody(InitialFloatingPosition, LoadCase.RotationAxis);
                NeedsUpdate = false;
                return (LoadCaseInfo)GetLoadCaseInfo();
            }

            /// <inheritdoc />
            public override IVolumeIntegrator GetVolumeIntegrator() => volumeIntegrator;

            /// <inheritdoc />
            public override IVolumeIntegrator GetPartVolumeIntegrator(Plane crossSection)
            {
                throw new NotSupportedException("Sections are not integrated by a hydrostatic load case.");
            }

            /// <inheritdoc />
            public override ISurfaceIntegrator<SectionSurfaceIntegrationInput, SectionSurfaceIntegrationResults> GetPartSurfaceIntegrator(Plane crossSection, bool integratePositiveSide, bool pressureIsOnPositiveSide = true)
            {
                throw new NotSupportedException("Sections are not integrated by a hydrostatic load case.");
            }
        }
    }
}
