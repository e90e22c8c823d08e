#region Using Directives

using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.ElementModel;

using QuantityTypes;

using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
using GALDALOR.Sesam.Commons.Hydro.Analysis;

#endregion

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    ///   Object representing a compartment, i.e. a volume or a part of a volume.
    ///   A volume might contain more than one compartment. Each compartment can be
    ///   individually intact or damaged, flooded or not flooded and so on.
    /// </summary>
    public class Compartment
    {
        #region Public Properties - Attributes

        /// <summary>
        /// Sets the damaged fluid density.
        /// </summary>
        [XmlIgnore]
        public Density DamagedFluidDensity { get; set; }

        /// <summary>
        /// Gets/sets damaged fluid density as a string. Only to be used by serialization
        /// </summary>
        [XmlAttribute("DamagedFluidDensity")]
        public string DamagedFluidDensityX
        {
            get => DamagedFluidDensity.ToString("R", CultureInfo.InvariantCulture);
            set => DamagedFluidDensity = Density.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the filling fraction in the intact state.
        /// </summary>
        [XmlIgnore]
        public Fraction IntactFillingFraction { get; set; }

        /// <summary>
        /// Sets the filling fraction.
        /// </summary>
        [XmlIgnore]
        public Fraction FillingFraction { get; set; }

        /// <summary>
        /// Gets/sets filling fraction as a string. Only to be used by serialization
        /// </summary>
        [XmlAttribute("FillingFration")]
        public string FillingFractionX
        {
            get => FillingFraction.ToString("R", CultureInfo.InvariantCulture);
            set => FillingFraction = Fraction.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        [XmlAttribute]
        public int Id { get; set; }

        /// <summary>
        /// Sets the density of the fluid in the undamaged condition.
        /// </summary>
        [XmlIgnore]
        public Density IntactFluidDensity { get; set; }

        /// <summary>
        /// Gets/sets intact fluid density as a string. Only to be used by serialization
        /// </summary>
        [XmlAttribute("IntactFluidDensity")]
        public string IntactFluidDensityX
        {
            get => IntactFluidDensity.ToString("R", CultureInfo.InvariantCulture);
            set => IntactFluidDensity = Density.Parse(value, CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Indicates whether this instance is damaged.
        /// </summary>
        /// <value><c>True</c> if this instance is damaged; otherwise, <c>false</c>.</value>
        [XmlAttribute]
        public bool IsDamaged { get; set; }

        /// <summary>
        /// Indicates whether or not the compartment has a free surface.
        /// </summary>
        [XmlAttribute]
        public bool HasFreeSurface { get; set; } = true;

        /// <summary>
        /// Gets or sets the damage by name.
        /// </summary>
        /// <value>The damage by.</value>
        [XmlAttribute]
        public string DamagedBy { get; set; }

        /// <summary>
        /// Gets or sets the intact fluid name
        /// </summary>
        /// <value>The intact fluid.</value>
        [XmlAttribute]
        public string IntactFluid { get; set; }
        
        /// <summary>
        /// Gets or sets the content by.
        /// </summary>
        /// <value>The content by.</value>
        [XmlAttribute]
        public string ContentBy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deck tank.
        /// </summary>
        /// <value><c>true</c> if this instance is deck tank; otherwise, <c>false</c>.</value>
        [XmlAttribute]
        public bool IsDeckTank { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is flooded by opening.
        /// </summary>
        /// <value><c>true</c> if this instance is flooded by opening; otherwise, <c>false</c>.</value>
        public bool IsFloodedByOpening { get; set; }

        /// <summary>
        /// Sets the flooded permeability.
        /// </summary>
        [XmlIgnore]
        public Fraction FloodedPermeability { get; set; }

        /// <summary>
        /// Gets/sets flooded permeability as a string. Only to be used by serialization
        /// </summary>
        [XmlElement("FloodedPermeability")]
        public string FloodedPermeabilityX
        {
            get => FloodedPermeability.ToString("R", CultureInfo.InvariantCulture);
            set => FloodedPermeability = Fraction.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the intact permeability of the compartment (all of it holds fluid unless set).
        /// </summary>
        [XmlIgnore]
        public Fraction IntactPermeability { get; set; } = Fraction.Frac;

        /// <summary>
        /// Gets/sets intact permeability as a string. Only to be used by serialization
        /// </summary>
        [XmlElement("IntactPermeability")]
        public string IntactPermeabilityX
        {
            get => IntactPermeability.ToString("R", CultureInfo.InvariantCulture);
            set => IntactPermeability = Fraction.Parse(value, CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Determines whether to use plate thickness correction when computing hydrostatic properties.
        /// </summary>
        public bool PlateThicknessCorrection { get; set; } = true;

        #endregion

        #region Public Properties - Results

        /// <summary>
        /// Gets the computed volume.
        /// </summary>
        public Volume Volume { get; }

        /// <summary>
        /// Gets the geometric volume of the compartment.
        /// </summary>
        public Volume GeometricVolume { get; }
        
        /// <summary>
        /// Gets the z coordinate of the compartment's free surface.
        /// </summary>
        public Length FreeSurfaceZ { get; }

        #endregion

        #region Other Public Properties

        /// <summary>
        /// Gets or sets the name of the compartment
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets/Sets a list with ids for dipole elements
        /// </summary>
        public List<int> DipoleElementNumbers { get; set; }

        #endregion

        #region AnalysisCompartment
        
        /// <summary>
        /// Stays null until something in this class assigns it, so every reader has to cope with a
        /// missing analysis compartment.
        /// </summary>
        AnalysisCompartment analysisCompartment;

        /// <summary>
        /// Private wrapper around the field; all internal reads go through here so they share one
        /// access point.
        /// </summary>
        AnalysisCompartment AnalysisCompartment
        {
            get
            {
                return analysisCompartment;
            }
        }
        
        /// <summary>
        /// Retrieves the underlying analysis compartment.
        /// </summary>
        public AnalysisCompartment GetAnalysisCompartment()
        {
            // Returns the live instance, not a copy, so callers can change state that this
            // compartment and any shallow clones of it also see.
            return this.AnalysisCompartment;
        }

        #endregion

        #region Fields

        /// <summary>
        /// These private fields are not read or written by any property in this class, so assigning
        /// a property leaves them unchanged.
        /// </summary>
        LoadCase loadCase;
        int id;
        string damagedFluidDensity;
        string intactFluidDensity;
        string intactFillingFraction;
        string fillingFraction;
        List<int> dipoleElementNumbers;
        #endregion

        #region Public Methods

        /// <summary>
        /// Retrieves the geometry of the compartment.
        /// </summary>
        /// <returns></returns>
        public TriangularMesh3D GetGeometry()
        {
            // The null-conditional means a compartment with no analysis compartment yields a null
            // geometry instead of throwing; callers must check the result.
            TriangularMesh3D geometry = AnalysisCompartment?.GetGeometry();
            return geometry;
        }

        /// <summary>
        /// Sets the geometry of the compartment. The geometry should not include
        /// any openings that are used to determine the flooded state of the compartment.
        /// </summary>
        public void SetGeometry(TriangularMesh3D geometry)
        {
        }

        /// <summary>
        /// Creates a copy of the compartment.
        /// </summary>
        public Compartment Clone()
        {
            // MemberwiseClone copies every field shallowly, so the clone shares the analysis
            // compartment, the load case reference and any other reference-type values with the
            // original; only the dipole element list is copied below.
            Compartment clone = (Compartment)MemberwiseClone();
            
            // Clone references that are potentially shared
            clone.DipoleElementNumbers = DipoleElementNumbers?.ToList();

            // A null dipole element list stays null in the clone rather than becoming an empty
            // list.
            return clone;
        }

        /// <summary>
        /// Indicates whether damaged needs to be serialized or not.
        /// </summary>
        /// <returns>True always.</returns>
        public bool ShouldSerializeIsDamaged()
        {
            // Always true, so XmlSerializer writes IsDamaged even when it is false, keeping the
            // attribute present in every element.
            return true;
        }

        /// <summary>
        /// Indicates whether 'IsDeckTank' needs to be serialized or not.
        /// </summary>
        /// <returns>True always.</returns>
        public bool ShouldSerializeIsDeckTank()
        {
            // Always true, so IsDeckTank is written even when false, giving every serialized
            // compartment an explicit value.
            return true;
        }

        /// <summary>
        /// Initializes this compartment w.r.t. a certain load case
        /// </summary>
        /// <param name="lc">load case to initialize for</param>
        internal void Initialize(LoadCase lc)
        {
            // The analysis compartment holds the settings in the load case's model units (densities in its mass unit
            // per its length unit cubed, as the analysis load case takes the water's); the current fill starts at the
            // intact one unless a fill is given.
            loadCase = lc;
            var lengthScale = lc.LengthUnit.ConvertTo(Length.Metre);
            var densityUnit = lc.MassUnit.ConvertTo(Mass.Kilogram) / (lengthScale * lengthScale * lengthScale);
            analysisCompartment = new AnalysisCompartment
            {
                Id = Id,
                IntactPermeability = IntactPermeability.Value,
                FloodedPermeability = FloodedPermeability.Value,
                PlateThicknessCorrection = PlateThicknessCorrection,
                IntactFillingFraction = IntactFillingFraction.Value,
                FillingFraction = (FillingFraction.Value > 0 ? FillingFraction : IntactFillingFraction).Value,
                IntactFluidDensity = IntactFluidDensity.ConvertTo(Density.KilogramPerCubicMetre) / densityUnit,
                DamagedFluidDensity = DamagedFluidDensity.ConvertTo(Density.KilogramPerCubicMetre) / densityUnit,
                IsDamaged = IsDamaged,
                HasFreeSurface = HasFreeSurface,
                IsFloodedByOpening = IsFloodedByOpening,
                IsDeckTank = IsDeckTank
            };

            // The geometry is the closed mesh of the compartment model's panels in the load case numbered as this
            // compartment (less the dipole elements), placed by the model's translation in the load case's units; the
            // identity transformation has the analysis compartment take its centre of volume.
            var model = lc.CompartmentModel?.GetModel();
            var geometry = model == null ? null : SuperElementModelUtilities.CreateCompartmentGeometries(model, Id, lc.CompartmentModel.DipoleElements);
            if (geometry == null)
                return;
            var scale = lc.CompartmentModel.LengthUnit.ConvertTo(lc.LengthUnit);
            var translation = lc.CompartmentModel.GetTranslation();
            analysisCompartment.Transformation = Matrix3D.Identity;
            analysisCompartment.SetGeometry(geometry.Transform(Matrix3D.Scaling(scale, scale, scale) *
                Matrix3D.Translation(translation.X * scale, translation.Y * scale, translation.Z * scale)));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns true for every opening, including null, so any caller treats all openings as
        /// flooding the compartment.
        /// </summary>
        bool IsOpeningBasedFlooding(Opening o)
        {
            return true;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Compartment" /> class.
        /// </summary>
        public Compartment()
        {
        }

        #endregion
    }

}
