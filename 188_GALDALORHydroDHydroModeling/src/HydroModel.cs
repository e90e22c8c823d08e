/*
 * Represents a hull as a concept in a model tree: it holds orientation vectors, a trim convention,
 * a drilling-unit type, the baseline height and the aft and forward perpendicular positions, and
 * every setter reports a results-affecting change through SetValue. CreateLoadCase checks the
 * child panel, compartment and Morison models and the location before building anything, then
 * assembles an execution load case from the panel, Morison and compartment models, the mass,
 * compartment contents, damages and openings, and initializes it last. The projection helpers
 * measure positions along the stored directions or relative to the baseline. Other members supply
 * display data for openings and wind heeling moments, draw the baseline, perpendiculars and keel
 * line, and warn when AP or FP differ from the section model of the panel or geometry model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using static GALDALOR.HydroD.HydroModeling.SectionModel;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// The hull model which is the top folder for all analysis, input and results in a HydroD model.
    /// </summary>
    [RequiredParent(typeof(HydroModelsFolder))]
    [ConceptIndex(1)]
    [ThreeStateVisibility(false)]
    [RenderableImplementation(RenderableImplementationKind.Fixed)]
    public class HydroModel : CompositeConcept, IRenderable, IHydroModel
    {
        /// <summary>
        /// Set to (0, 1) by the named constructor; GetTransverse uses only its X and Y components,
        /// with Z forced to zero, and normalizes it before projecting.
        /// </summary>
        private Vector transverseDirection;

        /// <summary>
        /// Set to (1, 0) by the named constructor; GetLongitudinal projects onto its X and Y
        /// components only, so any vertical tilt of the hull axis is ignored.
        /// </summary>
        private Vector longitudinalDirection;

        /// <summary>
        /// Absolute limit on the gap between the raw numbers of a section model's AP or FP and this
        /// hull's APx or FPx; the Length's numeric Value is compared, not a converted quantity.
        /// </summary>
        private const double Tolerance = 1e-8;

        /// <summary>
        /// Assigns none of the defaults set by the named constructor, so the lengths stay null and
        /// the directions keep their type's default until they are set, for example through the
        /// DataMember properties.
        /// </summary>
        public HydroModel()
        {
        }

        /// <summary>
        /// Starts the hull with AP at 0 m, FP at 100 m and baseline at 0 m, so
        /// LengthBetweenPerpendiculars is 100 m right after creation.
        /// </summary>
        public HydroModel(CompositeConcept parent, string name) : base(parent, name)
        {
            // Writes the backing fields directly instead of going through the property setters, so
            // SetValue and the extra LengthBetweenPerpendiculars notification are not triggered
            // while the object is built.
            this.aPx = DefaultApX;
            this.fPx = DefaultFpX;
            this.baselineZ = 0.0 * Length.Metre;
            this.mobileOffshoreDrillingUnitType = MobileOffshoreDrillingUnitType.None;

            // Set initial direction
            this.longitudinalDirection = new Vector(1, 0);
            // The two starting directions are the global X and Y axes, at right angles to each
            // other.
            this.transverseDirection = new Vector(0, 1);
        }

        /// <summary>
        /// Transverse direction in three-dimensional space. This direction is usually towards the starboard side.
        /// </summary>
        [DataMember]
        public Vector TransverseDirection
        {
            get => this.transverseDirection;
            // Marked AffectsResults because GetTransverse results depend on this vector.
            set => this.SetValue(ref this.transverseDirection, value, PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Longitudinal direction in three-dimensional space. This direction is usually pointing towards the bow.
        /// </summary>
        [DataMember]
        public Vector LongitudinalDirection
        {
            get => this.longitudinalDirection;
            set => this.SetValue(ref this.longitudinalDirection, value, PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Backing field for TrimConvention; GetTrimSign turns it into a factor of 1 or -1.
        /// </summary>
        private TrimConvention wb;

        [DataMember]
        public TrimConvention TrimConvention
        {
            get { return this.wb; }
            set { this.SetValue(ref this.wb, value, PropertyChangedFlags.AffectsResults); }
        }

        private MobileOffshoreDrillingUnitType mobileOffshoreDrillingUnitType;

        /// <summary>
        /// Specifies the type of mobile offshore drilling unit (MODU).
        /// </summary>
        [DataMember]
        [Scriptable]
        public MobileOffshoreDrillingUnitType MobileOffshoreDrillingUnitType
        {
            get { return this.mobileOffshoreDrillingUnitType; }
            set { this.SetValue(ref this.mobileOffshoreDrillingUnitType, value, PropertyChangedFlags.AffectsResults); }
        }

        /// <summary>
        /// Nullable: when null, GetBaselineVertical, GetKeelVertical and GetHeightAboveKeel return
        /// null and Render draws no lines, while CreateLoadCase falls back to 0 m.
        /// </summary>
        private Length? baselineZ;

        /// <summary>
        /// Z position of global origin O relative to baseline K.
        /// </summary>
        [DataMember]
        [Required]
        [Scriptable]
        [ValidNumber]
        public Length? BaselineZ
        {
            get { return this.baselineZ; }
            set { SetValue(ref this.baselineZ, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.None); }
        }

        /// <summary>
        /// Nullable backing field; CreateLoadCase falls back to DefaultApX when it is null, and
        /// Render and the perpendicular checks skip their work instead.
        /// </summary>
        private Length? aPx;

        /// <summary>
        /// Longitudinal position of the aft perpendicular (AP) in the hull model.
        /// </summary>
        [DataMember]
        [Required]
        [Scriptable]
        [ValidationMethod(nameof(ValidateApValue))]
        [ValidNumber]
        public Length? APx
        {
            get => this.aPx;
            set
            {
                // SetValue returns whether the stored value changed; the derived length is
                // announced only then, so setting the same value twice raises no extra
                // notification.
                var changed = SetValue(ref this.aPx, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.None);
                if (changed)
                {
                    // LengthBetweenPerpendiculars has no setter of its own, so without this call
                    // bound views would keep showing the old length after APx changes.
                    this.RaisePropertyChanged(nameof(this.LengthBetweenPerpendiculars));
                }
            }
        }

        private Length? fPx;

        /// <summary>
        /// Longitudinal position of the forward perpendicular (FP) in the hull model.
        /// </summary>
        [DataMember]
        [Required]
        [Scriptable]
        [ValidationMethod(nameof(ValidateFpValue))]
        [ValidNumber]
        public Length? FPx
        {
            get => this.fPx;
            set
            {
                // Same pattern as APx: a real change of FPx must also notify
                // LengthBetweenPerpendiculars.
                var changed = SetValue(ref this.fPx, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.None);
                if (changed)
                {
                    RaisePropertyChanged(nameof(LengthBetweenPerpendiculars));
                }
            }
        }

        /// <summary>
        /// Null when either perpendicular is missing, otherwise FPx minus APx; the difference is
        /// not clamped, so APx 30 m and FPx 20 m give -10 m, and the defaults give 100 m.
        /// </summary>
        [XmlIgnore]
        public Length? LengthBetweenPerpendiculars => (this.FPx == null || this.APx == null) ? (Length?)null : this.FPx.Value - this.APx.Value;

        /// <summary>
        /// Recomputed on every read from the direct LoadCrossSections children only; ToHashSet
        /// drops plane entries that compare equal.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<CrossSectionPlaneInfo> CrossSectionPlanes => CrossSectionPlaneInfoProvider.GetAllLoadCrossSectionsInfo(this.GetChildren().OfType<LoadCrossSections>()).ToHashSet();

        /// <summary>
        /// Used as starting values by the named constructor and as fallbacks in CreateLoadCase when
        /// APx or FPx is null.
        /// </summary>
        public static readonly Length DefaultApX = 0.0 * Length.Metre;
        public static readonly Length DefaultFpX = 100.0 * Length.Metre;

        /// <summary>
        /// Keys of the models drawn for the perpendiculars, keel line and their labels.
        /// </summary>
        private enum RenderId
        {
            /// <summary>
            /// Despite its name, this key is used for the horizontal pipe running from AP to FP at
            /// baseline height; PerpendicularApft and PerpendicularFwd key the vertical pipes.
            /// </summary>
            PerpendicularBottom,
            PerpendicularApft,
            PerpendicularFwd,
            Keel,
            Labels
        }

        /// <summary>
        /// These names serve as message keys for ConceptException and validation warnings, and
        /// through ToString as DataSource names in GetDataSources.
        /// </summary>
        public enum LocalizationKeys
        {
            Openings,
            HeelingMoments,
            ShapeCoefficientsModel,
            ShapeCoefficientsDefault,
            ShapeCoefficientsCustom,
            HeightCoefficient,
            HeightCoefficientCustom,
            InvalidCompartmentModel,
            InvalidLocation,
            InvalidPanelModel,
            InvalidMorisonModel,
            InvalidWaterDensity,
            InvalidAirDensity,
            InvalidGravity,
            PerpendicularsValuesMismatchGeometryModel,
            PerpendicularsValuesMismatchPanelModel
        }

        /// <summary>
        /// Create a load case input based on the hull model and selected loading condition.
        /// If any error occurs and throwExceptions is false, null is returned and should be handled by callee.
        /// </summary>
        /// <param name="loadCaseName">Name of the load case.</param>
        /// <param name="informationalName"> Informational name that can be used as a replacement for name of the load case </param>
        /// <param name="location">Location the load case should be run in.</param>
        /// <param name="heel">Heel angle.</param>
        /// <param name="trim">Trim angle.</param>
        /// <param name="waterlineZ">Waterline above base line.</param>
        /// <param name="tolerance">Iteration tolerance.</param>
        /// <param name="plateThicknessCorrection">Indicates if the thickness of the dipole elements should account
        /// for reductions of the thickness, thus making them shallower, or not.</param>
        /// <param name="throwExceptions">
        /// If true, throw exception on errors where applicable. This should be set to true if used in a workflow.
        /// If false, no exceptions will be thrown.
        /// </param>
        /// <param name="loadingCondition">Optional loading condition used for compartment content.</param>
        /// <param name="damageCase">Optional damage cases used for compartment damages.</param>
        /// <param name="id">Optional Id of the load case.</param>
        public Sesam.Commons.Hydro.ExecutionModel.LoadCase CreateLoadCase(Location location, Length waterlineZ, Angle heel, Angle trim, Fraction tolerance, bool throwExceptions = true, LoadingCondition loadingCondition = null, DamageCase damageCase = null, string id = null, string loadCaseName = null, string informationalName = null, bool plateThicknessCorrection = false)
        {
            // Alias of this; the model lookups below go through it, while the Morison lookup calls
            // GetMorisonModel directly.
            var hmc = this;

            // Panel model
            var panelModel = hmc.GetPanelModel();
            // A missing panel model is allowed and just omitted, but one that is present yet
            // yields no loaded model stops the build.
            if (panelModel != null && panelModel.GetModel() == null)
            {
                // If user specified panel model, but none was given in execution (either blank, validation problems, etc).
                if (throwExceptions)
                {
                    // With throwExceptions set, the hull's name is passed with the key so the
                    // message can say which hull failed.
                    throw new ConceptException(this, LocalizationKeys.InvalidPanelModel, this.Name);
                }
                else
                {
                    // Returns before any load case object exists, so the caller receives nothing
                    // partial.
                    return null;
                }
            }

            // Compartment model
            var cm = hmc.GetCompartmentModel();
            // Same rule as for the panel model: absent is fine, present but unloadable fails.
            if (cm != null && cm.GetModel() == null)
            {
                // If user specified compartment model, but none was given in execution (either blank, validation problems, etc).
                if (throwExceptions)
                {
                    throw new ConceptException(this, LocalizationKeys.InvalidCompartmentModel, this.Name);
                }
                else
                {
                    return null;
                }
            }

            // The location is mandatory because water density, air density and gravity all come
            // from it.
            if (location == null)
            {
                if (throwExceptions)
                {
                    throw new ConceptException(this, LocalizationKeys.InvalidLocation, this.Name);
                }
                else
                {
                    return null;
                }
            }

            // All three values are read before checking, and the checks run in the order water,
            // air, gravity, so only the first missing value is reported.
            var waterDensity = location.WaterDensity;
            var airDensity = location.AirDensity;
            var gravity = location.Gravity;

            if (waterDensity == null)
            {
                if (throwExceptions)
                {
                    throw new ConceptException(this, LocalizationKeys.InvalidWaterDensity, this.Name);
                }
                else
                {
                    return null;
                }
            }

            if (airDensity == null)
            {
                if (throwExceptions)
                {
                    throw new ConceptException(this, LocalizationKeys.InvalidAirDensity, this.Name);
                }
                else
                {
                    return null;
                }
            }

            if (gravity == null)
            {
                if (throwExceptions)
                {
                    throw new ConceptException(this, LocalizationKeys.InvalidGravity, this.Name);
                }
                else
                {
                    return null;
                }
            }

            // One tolerance is used for mass balance, alignment and rotational stiffness; the
            // rotation axis is always global X; null baseline, AP or FP fall back to 0 m,
            // DefaultApX and DefaultFpX.
            var hc = new Sesam.Commons.Hydro.ExecutionModel.LoadCase
            {
                Id = id,
                Name = loadCaseName,
                InformationalName = informationalName,
                Heel = heel,
                Trim = trim,
                WaterlineZ = waterlineZ,
                WaterDensity = waterDensity.Value,
                AirDensity = airDensity.Value,
                Gravity = gravity.Value,
                RotationAxis = Vector3D.UnitX,
                MassBalanceTolerance = tolerance,
                AlignmentTolerance = tolerance,
                RotationalStiffnessTolerance = tolerance,
                PlateThicknessCorrection = plateThicknessCorrection,
                BaselineZ = this.BaselineZ ?? 0.0 * Length.Metre,
                APx = this.APx ?? DefaultApX,
                FPx = this.FPx ?? DefaultFpX
            };

            if (panelModel != null)
            {
                // These two lists run in parallel: entry i of dipoleThicknesses belongs to entry i
                // of elementNumbers.
                var dipoleThicknesses = new List<double>();
                var elementNumbers = new List<int>();
                if (panelModel.DipoleElements.Count > 0)
                {
                    foreach (var dipoleElement in panelModel.DipoleElements)
                    {
                        // Only element numbers new after Distinct get a thickness: with groups
                        // [1,2,3] thickness t1 and [3,4] thickness t2, the list becomes [1,2,3,4],
                        // the second group adds 4 minus 3 = 1 number and one t2, so element 3
                        // keeps t1. A group listing [5,5] adds only one thickness.
                        var oldcount = elementNumbers.Count;
                        elementNumbers.AddRange(dipoleElement.ElementNumbers);
                        elementNumbers = elementNumbers.Distinct().ToList();
                        var elementCount = elementNumbers.Count - oldcount;
                        dipoleThicknesses.AddRange(Enumerable.Repeat(dipoleElement.Thickness.Value, elementCount));
                    }
                }

                // The same path is stored as FileName and used to resolve Source; Source is null
                // when ElementModel has no value.
                var panelModelPath = panelModel.GetModelPath();

                hc.PanelModel = new Sesam.Commons.Hydro.ExecutionModel.PanelModel(panelModel.GetModel())
                {
                    SymmetryXZ = panelModel.SymmetryXZ,
                    SymmetryYZ = panelModel.SymmetryYZ,

                    Translation = panelModel.Translation,
                    LengthUnit = panelModel.GetLengthUnit(),
                    FileName = panelModelPath,
                    Source = panelModel.ElementModel.Value?.GetResourceReference(panelModelPath),
                    DipoleElementNumbers = elementNumbers,
                    DipoleThicknesses = dipoleThicknesses
                };
            }

            // Morison model
            var morisonModel = GetMorisonModel();
            // Checked after the panel model is already attached to hc; a failure here still
            // discards the whole load case.
            if (morisonModel != null && morisonModel.GetModel() == null)
            {
                // If user specified morison model, but none was given in execution (either blank, validation problems, etc).
                if (throwExceptions)
                {
                    throw new ConceptException(this, LocalizationKeys.InvalidMorisonModel, this.Name);
                }
                else
                {
                    return null;
                }
            }

            if (morisonModel != null)
            {
                // Morison input carries its own translation, length unit and the section and
                // sphere lists taken from the Morison model.
                var morisonModelPath = morisonModel.GetModelPath();

                hc.MorisonModel = new Sesam.Commons.Hydro.ExecutionModel.MorisonModel(morisonModel.GetModel())
                {
                    Translation = morisonModel.Translation,
                    LengthUnit = morisonModel.GetLengthUnit(),
                    FileName = morisonModelPath,
                    Source = morisonModel.ElementModel.Value?.GetResourceReference(morisonModelPath),
                    NonBuoyancySectionList = morisonModel.GetNonBuoyancySectionList(),
                    BuoyancySphereList = morisonModel.GetBuoyancySphereList()
                };
            }

            // Beam buoyancy is switched on for every load case built here, with or without a
            // Morison model.
            hc.IncludeBeamBuoyancy = true;

            // Compartment model

            if (cm != null)
            {
                // Collect the Dipole Element Numbers
                var dipoleElementNumbers = new List<int>();

                // Unlike the panel model, compartment dipole numbers are neither deduplicated nor
                // given thicknesses; overlapping groups add repeated numbers.
                if (cm.DipoleElements.Count > 0)
                {
                    foreach (var dipoleElement in cm.DipoleElements)
                    {
                        dipoleElementNumbers.AddRange(dipoleElement.ElementNumbers);
                    }
                }

                // Reads FileName without the null-conditional used for Source on the next lines,
                // so this path needs ElementModel.Value to be set.
                string cmPath = cm.ElementModel.Value.FileName;
                hc.CompartmentModel = new Sesam.Commons.Hydro.ExecutionModel.CompartmentModel(cm.GetModel())
                {
                    LengthUnit = cm.GetLengthUnit(),
                    Translation = cm.Translation,
                    FileName = cmPath,
                    Source = cm.ElementModel.Value?.GetResourceReference(cmPath),
                    DipoleElements = dipoleElementNumbers
                };
            }

            // Dry mass matrix
            MassMatrix dryMassMatrix = loadingCondition != null
                ? loadingCondition.GetDryMassMatrixIncludingMooringForce(gravity.Value)
                : this.GetDryMassMatrixIncludingMooringForce(gravity.Value);
            // The loading condition's mass takes precedence over the hull's own; the mass is taken
            // as kilograms and the centre of gravity as metres.
            hc.DryMass = dryMassMatrix.Mass * Mass.Kilogram;
            hc.DryCenterOfGravity = dryMassMatrix.CenterOfGravity.ToPosition3D(Length.Metre);

            // Loop through compartments in the model and append to hydro compartments
            if (loadingCondition != null && cm != null)
            {
                // Contents are looked up by each compartment's LoadCaseNumber, which also becomes
                // the compartment Id used later for damages.
                var compartmentContents = loadingCondition.GetCompartmentContents();
                // With no water density in the loading condition, flooded compartments take the
                // location's water density.
                Density wd = loadingCondition.GetWaterDensity() ?? waterDensity.Value;
                foreach (var c in cm.Compartments)
                {
                    // A compartment with no content entry leaves cc null and keeps only its
                    // geometric properties, with no intact fluid, filling or damage state.
                    compartmentContents.TryGetValue(c.LoadCaseNumber, out var cc);
                    // Intact permeability is 100 % minus the structure reduction, so a 5 %
                    // reduction gives 95 %, while flooded permeability is taken as is.
                    var hycompartment = new Sesam.Commons.Hydro.ExecutionModel.Compartment
                    {
                        Id = c.LoadCaseNumber,
                        Name = c.CompartmentName,
                        IsDeckTank = c.IsDeckTank,
                        FloodedPermeability = c.ActualPermeability,
                        IntactPermeability = 100.0 * Fraction.Percent - c.ActualStructureReduction,
                        PlateThicknessCorrection = c.PlateThicknessCorrection,
                        DamagedFluidDensity = wd,
                    };

                    if (cc != null)
                    {
                        hycompartment.IntactFluidDensity = cc.IntactFluidDensity;
                        hycompartment.IntactFillingFraction = cc.ActualFillingFraction;
                        hycompartment.IsDamaged = cc.IsDamaged;
                        hycompartment.HasFreeSurface = cc.HasFreeSurfaceEffect();

                        // ContentBy records the name of the CompartmentContents concept holding
                        // this entry; a parent of any other type makes the cast throw
                        // InvalidCastException.
                        var parent = (CompartmentContents)cc.GetParent();
                        hycompartment.ContentBy = parent.Name;
                    }
                    hc.Compartments.Add(hycompartment);
                }
            }
            else if (cm != null)
            {
                // Without a loading condition the location's water density is used; it was already
                // checked non-null above, so the default value is not reached.
                Density wd = location.WaterDensity.GetValueOrDefault();
                foreach (var c in cm.Compartments)
                {

                    var hycompartment = new Sesam.Commons.Hydro.ExecutionModel.Compartment
                    {
                        Id = c.LoadCaseNumber,
                        Name = c.CompartmentName,
                        IsDeckTank = c.IsDeckTank,
                        FloodedPermeability = c.ActualPermeability,
                        IntactPermeability = 100.0 * Fraction.Percent - c.ActualStructureReduction,
                        PlateThicknessCorrection = c.PlateThicknessCorrection,
                        DamagedFluidDensity = wd,
                    };
                    hc.Compartments.Add(hycompartment);
                }
            }

            // Damages
            if (damageCase != null)
            {
                // Runs after all compartments are added because damages find them by Id; a damage
                // whose LoadCaseNumber matches no compartment is ignored, and a later damage for
                // the same Id overwrites an earlier one.
                foreach (var damage in damageCase.Damages)
                {
                    var compartment = hc.Compartments.FirstOrDefault(c => c.Id == damage.LoadCaseNumber);
                    if (compartment != null)
                    {
                        // Overrides the IsDamaged value copied from the compartment contents, so
                        // the damage case wins over the loading condition.
                        compartment.IsDamaged = damage.IsDamaged;
                        compartment.DamagedBy = damageCase.Name;
                    }
                }
            }

            // Openings
            var openings = this.GetDescendants().OfType<IOpening>().ToList();
            // Watertight openings are left out entirely; of the rest, only Weathertight ones are
            // flagged as weathertight.
            foreach (var openingposition in openings.Where(o => o.OpeningType != OpeningType.Watertight))
            {
                var opening = new Sesam.Commons.Hydro.ExecutionModel.Opening
                {
                    Name = openingposition.Name,
                    Id = openingposition.Id,
                    Position = openingposition.Position,
                    IsWeathertight = openingposition.OpeningType == OpeningType.Weathertight,
                };

                // Correct status updated if damage case is specified
                openingposition.LoadCaseNumbers.ForEach(x => opening.ConnectedCompartments.Add(x));
                // Starts false and becomes true only when a damage case lists one of the connected
                // compartments as not damaged; e.g. an opening connected to [3, 7] with
                // compartment 7 listed intact becomes true. Without a damage case it stays false.
                opening.IsConnectedToIntactCompartment = false;

                if (damageCase != null)
                {
                    foreach (var damage in damageCase.Damages)
                    {
                        foreach (var connectedCompartment in opening.ConnectedCompartments)
                        {
                            if (connectedCompartment == damage.LoadCaseNumber && !damage.IsDamaged)
                            {
                                opening.IsConnectedToIntactCompartment = true;
                                // Leaves only the inner loop; the outer loop over damages
                                // continues, but the flag can no longer return to false.
                                break;
                            }
                        }
                    }
                }

                hc.Openings.Add(opening);
            }

            // Called once all panel, Morison, compartment, damage and opening data are set, so
            // initialization sees the complete load case.
            hc.Initialize();

            return hc;
        }

        /// <summary>
        /// Get z-position relative to base line of a [x,y,z] position vector on hull model's CS.
        /// </summary>
        /// <param name="position">x, y, z </param>
        public Length? GetBaselineVertical(Position3D position)
        {
            // The projection returns position Z minus BaselineZ: for Z = 5 m and BaselineZ = 2 m
            // the result is 3 m.
            return this.BaselineZ == null
                ? null as Length?
                : Project(position,
                          new Position3D(0.0 * Length.Metre, 0.0 * Length.Metre, this.BaselineZ.Value),
                          new Vector3D(0, 0, 1));
        }

        /// <summary>
        /// Returns the total keel area for all included bilge and bar keels.
        /// </summary>
        /// <returns>
        /// The sum of keel area for all included bilge and bar keels.
        /// </returns>
        public Area? GetBilgeKeelArea()
        {
            // Null means no included bilge model at all, while bilges of other types give a zero
            // area; the sum starts from default(Area).
            var models = this.GetIncludedModels<Bilge>().ToArray();
            if (models.Length == 0)
            {
                return null;
            }

            Area result = default(Area);
            foreach (var bilge in models)
            {
                if (bilge.BilgeType == BilgeType.WithBilgeKeelOrBarKeel)
                {
                    // Only bilges of type WithBilgeKeelOrBarKeel add to the sum; for example keel
                    // areas of 2 m² and 3 m² give 5 m².
                    result = result + bilge.KeelArea;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the bilge type of the first included bilge model, or null if not defined.
        /// </summary>
        /// <returns>
        /// The bilge type of the first included bilge model, or null if not defined.
        /// </returns>
        public BilgeType? GetBilgeType()
        {
            // No bilge model gives null, and more than one makes the call throw
            // InvalidOperationException rather than pick one.
            var arr = this.GetIncludedModels<Bilge>().ToArray();
            if (arr.Length == 0)
            {
                return null;
            }

            if (arr.Length > 1)
            {
                throw new InvalidOperationException();
            }

            return arr[0].BilgeType;
        }

        /// <summary>
        /// Returns the compartment model.
        /// </summary>
        public CompartmentModel GetCompartmentModel()
        {
            // CreateLoadCase treats a null result as no compartment model.
            return this.FindFirst<CompartmentModel>();
        }

        /// <summary>
        /// Returns all included models of the specified type.
        /// </summary>
        /// <returns>
        /// Enumerable containing all included models of the specified type
        /// </returns>
        public IEnumerable<T> GetIncludedModels<T>() where T : Concept
        {
            // A model counts as included only when no LoadingCondition is among its ancestors, so
            // models placed under a loading condition are excluded.
            return this.GetDescendants<T>().Where(d => d.GetAncestor<LoadingCondition>() == null);
        }

        /// <summary>
        /// Get z-position relative to keel of a [x,y,z] position vector on the hull model's CS.
        /// </summary>
        /// <param name="position">x, y, z </param>
        public Length? GetKeelVertical(Position3D position)
        {
            // Computes the same value as GetBaselineVertical: position Z minus BaselineZ.
            return this.BaselineZ == null
                ? null as Length?
                : Project(position,
                          new Position3D(0.0 * Length.Metre, 0.0 * Length.Metre, this.BaselineZ.Value),
                          new Vector3D(0, 0, 1));
        }

        /// <summary>
        /// Unlike the two methods above, this one applies the given input-to-global transform,
        /// converting position and BaselineZ to metres, and wraps the numeric result back into
        /// metres.
        /// </summary>
        public Length? GetHeightAboveKeel(Position3D position, Matrix3D inputToGlobal)
        {
            if (this.BaselineZ == null)
            {
                return null;
            }

            return Hydrostatics.GetVerticalDistanceToBaseline(inputToGlobal, position.ToPoint3D(Length.Metre), ((Length)this.BaselineZ).ConvertTo(Length.Metre)) * Length.Metre;
        }

        /// <summary>
        /// Get x-position relative to global origin of a [x,y] position vector on the hull model's XY plane.
        /// </summary>
        /// <param name="position">x, y </param>
        public Length? GetLongitudinal(Position3D position)
        {
            // Projects from the global origin onto the horizontal part of LongitudinalDirection;
            // with direction (2, 0) normalized to (1, 0), position (12, 3, 4) m gives 12 m.
            return Project(position,
                           new Position3D(0.0 * Length.Metre, 0.0 * Length.Metre, 0.0 * Length.Metre),
                           new Vector3D(this.LongitudinalDirection.X, this.LongitudinalDirection.Y, 0));
        }

        public MassModel GetMassModel()
        {
            return this.FindFirst<MassModel>();
        }

        public LoadCrossSections GetLoadCrossSections()
        {
            return this.FindFirst<LoadCrossSections>();
        }

        public MorisonModel GetMorisonModel()
        {
            return this.FindFirst<MorisonModel>();
        }

        /// <summary>
        /// Each Has method only tests the matching getter's result against null.
        /// </summary>
        public bool HasMorisonModel()
        {
            return this.GetMorisonModel() != null;
        }

        public bool HasMassModel()
        {
            return this.GetMassModel() != null;
        }

        public PanelModel GetPanelModel()
        {
            return this.FindFirst<PanelModel>();
        }

        public bool HasPanelModel()
        {
            return this.GetPanelModel() != null;
        }

        public GeometryModel GetGeometryModel()
        {
            return this.FindFirst<GeometryModel>();
        }

        public bool HasGeometryModel()
        {
            return this.GetGeometryModel() != null;
        }

        /// <summary>
        /// Get y-position relative to central plane of a [x,y] position vector on the hull model's XY plane.
        /// </summary>
        /// <param name="position">x, y </param>
        public Length? GetTransverse(Position3D position)
        {
            // Same projection as GetLongitudinal but along the horizontal part of
            // TransverseDirection; with (0, 1), position (12, 3, 4) m gives 3 m.
            return Project(position,
                           new Position3D(0.0 * Length.Metre, 0.0 * Length.Metre, 0.0 * Length.Metre),
                           new Vector3D(this.TransverseDirection.X, this.TransverseDirection.Y, 0));
        }

        public double GetTrimSign()
        {
            // Positive gives 1 and any other convention -1, so callers can multiply trim angles by
            // this factor.
            return this.TrimConvention == TrimConvention.Positive ? 1 : -1;
        }

        public BodyMotionPoints GetBodyMotionPoints()
        {
            return this.FindFirst<BodyMotionPoints>();
        }

        /// <summary>
        /// Collection of DataSources for available results (input, execution and output data) in this concept for
        /// presentation in a DataDisplayer.
        /// DataSources may be in a hierarchical structure by DataSource.GroupItems.
        /// </summary>
        public IEnumerable<DataSource> GetDataSources()
        {
            // Openings
            if (this.GetChildren().Any(c => c is Openings))
            {
                // Emitted only when a direct child is an Openings folder, yet openings are
                // gathered from every descendant Openings folder into one flat list; the method is
                // an iterator, so this runs lazily as the caller enumerates.
                yield return new DataSource
                {
                    Items = this.GetDescendants<Openings>()
                        .SelectMany(openings => openings.Children.OfType<IOpening>())
                        .Select(c => new OpeningResult(c))
                        .ToList(),
                    Name = LocalizationKeys.Openings.ToString(),
                    Title = this.GetLocalizedString(LocalizationKeys.Openings),
                    CanPlot = false,
                };
            }

            // Heeling moments
            foreach (var shapeCoefficientWindHeelingMoment in this.GetDescendants<ShapeCoefficientWindHeelingMoments>())
            {
                // Each heeling-moment concept gets its own group: model summary, default shape
                // coefficients, custom shape coefficients and then one kind of height coefficient.
                var dataSources = new List<DataSource>
                {
                    new DataSource()
                    {
                        Name = LocalizationKeys.ShapeCoefficientsModel.ToString(),
                        Title = this.GetLocalizedString(LocalizationKeys.ShapeCoefficientsModel),
                        Items = new List<ModelResult>()
                                {
                                    new ModelResult(shapeCoefficientWindHeelingMoment),
                                },
                        CanPlot = false,
                    },
                    new DataSource()
                    {
                        Name = LocalizationKeys.ShapeCoefficientsDefault.ToString(),
                        Title = this.GetLocalizedString(LocalizationKeys.ShapeCoefficientsDefault),
                        Items = new List<ShapeCoefficientsDefaultResult>()
                                {
                                    new ShapeCoefficientsDefaultResult(shapeCoefficientWindHeelingMoment),
                                },
                        CanPlot = false,
                    },
                };

                var shapeCoefficientItems = shapeCoefficientWindHeelingMoment.ShapeCoefficients
                    .Select(s => new ShapeCoefficientsCustomResult(shapeCoefficientWindHeelingMoment, s))
                    .ToList();

                dataSources.Add(new DataSource()
                {
                    Name = LocalizationKeys.ShapeCoefficientsCustom.ToString(),
                    Title = this.GetLocalizedString(LocalizationKeys.ShapeCoefficientsCustom),
                    Items = shapeCoefficientItems,
                    CanPlot = false,
                });

                // Standard definition lists the standard height coefficients; any other definition
                // lists the custom height coefficients instead, never both.
                if (shapeCoefficientWindHeelingMoment.HeightCoefficientDefinition == HeightCoefficientDefinition.Standard)
                {
                    var heightCoefficientItems = shapeCoefficientWindHeelingMoment.HeightCoefficients
                        .Select(s => new HeightCoefficientResult(shapeCoefficientWindHeelingMoment, s))
                        .ToList();

                    dataSources.Add(new DataSource()
                    {
                        Name = LocalizationKeys.HeightCoefficient.ToString(),
                        Title = this.GetLocalizedString(LocalizationKeys.HeightCoefficient),
                        Items = heightCoefficientItems,
                        CanPlot = false,
                    });
                }
                else
                {
                    var customHeightCoefficient = shapeCoefficientWindHeelingMoment.CustomHeightCoefficients
                        .Select(s => new CustomHeightCoefficientResult(shapeCoefficientWindHeelingMoment, s))
                        .ToList();

                    dataSources.Add(new DataSource()
                    {
                        Name = LocalizationKeys.HeightCoefficientCustom.ToString(),
                        Title = this.GetLocalizedString(LocalizationKeys.HeightCoefficientCustom),
                        Items = customHeightCoefficient,
                        CanPlot = false,
                    });
                }

                // The group takes the concept's own name, so two heeling-moment concepts with the
                // same name yield groups with equal names.
                yield return new DataSource
                {
                    GroupItems = dataSources,
                    Name = shapeCoefficientWindHeelingMoment.Name,
                    Title = this.FormatLocalizedString(LocalizationKeys.HeelingMoments, shapeCoefficientWindHeelingMoment.Name),
                    CanPlot = false,
                };
            }
        }

        public override bool CanAdd(Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
        {
            // Rejects child types that are FolderType or derived from it before the base class
            // checks parent rules and multiplicity.
            return !FolderType.IsAssignableFrom(childType) && base.CanAdd(childType, throwException, includeMultiplicityCheck);
        }

        void IRenderable.Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            // Drawing needs a positive diameter and both perpendiculars; otherwise nothing at all
            // is drawn.
            var keelLineDiameter = options.Convert(options.GetHydroViewSetting(v => v.KeelLineDiameter, HydroViewSetting.DefaultKeelLineDiameter));
            if (keelLineDiameter <= 0 || this.APx == null || this.FPx == null)
            {
                return;
            }

            var height = options.GetHydroViewSetting(v => v.PerpendicularHeight, HydroViewSetting.DefaultPerpendicularHeight);
            var labels = new List<BillboardTextItem>();

            var baseLineColor = options.GetHydroViewSetting(v => v.BaseLineColor, HydroViewSetting.DefaultBaseLineColor);
            // The Automatic colour is replaced by a colour contrasting with the view background so
            // the lines stay visible.
            if ((GALDALOR.Commons.Graphics.Color)baseLineColor == GALDALOR.Commons.Graphics.Colors.Automatic)
            {
                baseLineColor = options.ViewSettings.GetBackgroundContrastColor();
            }

            // Without BaselineZ no pipes or labels are made, and the label step at the end is
            // skipped because the list stays empty.
            if (this.BaselineZ != null)
            {
                // ap1 and fp1 lie on the baseline in the centre plane (y = 0); ap2 and fp2 sit the
                // perpendicular height above them; all are converted to view units.
                var ap1 = options.Convert(new Position3D(this.APx.Value, 0.0 * Length.Metre, this.BaselineZ.Value));
                var ap2 = options.Convert(new Position3D(this.APx.Value, 0.0 * Length.Metre, this.BaselineZ.Value + height));
                var fp1 = options.Convert(new Position3D(this.FPx.Value, 0.0 * Length.Metre, this.BaselineZ.Value));
                var fp2 = options.Convert(new Position3D(this.FPx.Value, 0.0 * Length.Metre, this.BaselineZ.Value + height));

                var material = new ColorMaterial(factory, (GALDALOR.Commons.Graphics.Color)baseLineColor);

                // Three solid pipes, all with the baseline colour: the horizontal AP–FP line and
                // the vertical lines at AP and FP.
                var ap = context.Create<PipeModel>(factory, RenderId.PerpendicularBottom);
                ap.Material = material;
                ap.InnerDiameter = 0;
                ap.OuterDiameter = keelLineDiameter;
                ap.Start = ap1;
                ap.End = fp1;
                context.AddModel(ap, baseLineColor);

                var baseline = context.Create<PipeModel>(factory, RenderId.PerpendicularApft);
                baseline.Material = material;
                baseline.InnerDiameter = 0;
                baseline.OuterDiameter = keelLineDiameter;
                baseline.Start = ap1;
                baseline.End = ap2;
                context.AddModel(baseline, baseLineColor);

                var fp = context.Create<PipeModel>(factory, RenderId.PerpendicularFwd);
                fp.Material = material;
                fp.InnerDiameter = 0;
                fp.OuterDiameter = keelLineDiameter;
                fp.Start = fp1;
                fp.End = fp2;
                context.AddModel(fp, baseLineColor);

                // AP and FP labels sit one unit above the vertical tops, and each B label one unit
                // outward along x from its end of the baseline.
                labels.Add(new BillboardTextItem("AP", ap2 + new Vector3D(0, 0, 1), 0, 0));
                labels.Add(new BillboardTextItem("FP", fp2 + new Vector3D(0, 0, 1), 0, 0));
                labels.Add(new BillboardTextItem("B", ap1 + new Vector3D(-1, 0, 0), 0, 0));
                labels.Add(new BillboardTextItem("B", fp1 + new Vector3D(1, 0, 0), 0, 0));
            }

            if (this.BaselineZ != null)
            {
                // The keel line runs between the same two baseline points as the horizontal
                // baseline pipe, drawn with the keel-line colour.
                var s1 = options.Convert(new Position3D(this.APx.Value, 0.0 * Length.Metre, this.BaselineZ.Value));
                var s2 = options.Convert(new Position3D(this.FPx.Value, 0.0 * Length.Metre, this.BaselineZ.Value));
                var keelLineColor = options.GetHydroViewSetting(v => v.KeelLineColor, HydroViewSetting.DefaultKeelLineColor);
                if ((GALDALOR.Commons.Graphics.Color)keelLineColor == GALDALOR.Commons.Graphics.Colors.Automatic)
                {
                    keelLineColor = options.ViewSettings.GetBackgroundContrastColor();
                }

                var material = new ColorMaterial(factory, (GALDALOR.Commons.Graphics.Color)keelLineColor);

                var keelLine = context.Create<PipeModel>(factory, RenderId.Keel);
                keelLine.Material = material;
                keelLine.InnerDiameter = 0;
                keelLine.OuterDiameter = keelLineDiameter;
                keelLine.Start = s1;
                keelLine.End = s2;
                context.AddModel(keelLine, keelLineColor);

                if ((Math.Abs(this.BaselineZ.Value.Value - this.BaselineZ.Value.Value) < 0.1))
                {
                    // The two B labels are the last two added, so appending here makes them read
                    // B/K at each end.
                    labels[labels.Count - 2].Text += "/K";
                    labels[labels.Count - 1].Text += "/K";
                }
                else
                {
                    labels.Add(new BillboardTextItem("K", s1 + new Vector3D(-1, 0, 0), 0, 0));
                    labels.Add(new BillboardTextItem("K", s2 + new Vector3D(1, 0, 0), 0, 0));
                }
            }

            // If there are any labels visible, draw them
            if (labels.Count > 0)
            {
                // The label colour returned by SetLabelStyle is used as the model's colour, while
                // the text foreground is set to the baseline colour.
                var labelModel = context.Create<BillboardTextModel>(factory, RenderId.Labels);
                var labelColor = options.ViewSettings.SetLabelStyle(true, labelModel);
                labelModel.Foreground = (GALDALOR.Commons.Graphics.Color)baseLineColor;
                labelModel.Items = labels;
                context.AddModel(labelModel, (Sesam.Commons.ConceptCore.Color)labelColor);
            }
        }

        protected override IEnumerable<object> GetDependencies()
        {
            // Yields the first Openings, PanelModel and GeometryModel descendants, which are null
            // when absent, then every heeling-moment concept.
            yield return this.GetDescendants<Openings>().FirstOrDefault();
            yield return this.GetDescendants<PanelModel>().FirstOrDefault();
            yield return this.GetDescendants<GeometryModel>().FirstOrDefault();
            foreach (var moments in this.GetDescendants<ShapeCoefficientWindHeelingMoments>())
            {
                yield return moments;
            }
        }

        /// <summary>
        /// Projects the position, relative to the given origin, onto the given direction.
        /// </summary>
        /// <param name="position">Position in the body's reference CS.</param>
        /// <param name="origin">The origin of the projection.</param>
        /// <param name="dir">Projection direction.</param>
        private static Length Project(Position3D position, Position3D origin, Vector3D dir)
        {
            // Subtracts the origin, takes the offset in metres and dots it with the unit
            // direction; position (10, 4, 0) m with direction (3, 4, 0) normalized to (0.6, 0.8,
            // 0) gives 6 + 3.2 = 9.2 m.
            var projectedvector = (position - origin).ToVector3D(Length.Metre);
            dir = dir.Normalized();
            return Vector3D.DotProduct(dir, projectedvector) * Length.Metre;
        }

        private ValidationResult ValidateApValue(string propertyName, object value)
        {
            // Ignores the property name and value passed in and checks the stored APx against the
            // section models.
            return this.ValidateApFpValues(true);
        }

        private ValidationResult ValidateFpValue(string propertyName, object value)
        {
            return this.ValidateApFpValues(false);
        }

        /// <summary>
        /// Check's the APx and FPx values of the geometry model and panel model connected to the hull model.
        /// </summary>
        /// <param name="testApOrFp">if set to <c>true</c> test AP, else tests FP.</param>
        private ValidationResult ValidateApFpValues(bool testApOrFp)
        {
            // Each check returns null when no comparison is possible, true on a match and false on
            // a mismatch; only false adds a warning.
            var panelModelHasMatchingPerpendicular = this.CheckPanelModelHasMatchingPerpendiculars(this.GetPanelModel(), testApOrFp);

            var geomModelHasMatchingPerpendicular = this.CheckGeometryModelHasMatchingPerpendiculars(this.GetGeometryModel(), testApOrFp);

            // The geometry warning is appended to the panel warning, so both mismatches produce
            // one combined warning result.
            ValidationResult validation = ValidationResult.Success;
            if (panelModelHasMatchingPerpendicular.HasValue && !panelModelHasMatchingPerpendicular.Value)
            {
                validation = this.AppendLocalizedValidationResult(LocalizationKeys.PerpendicularsValuesMismatchPanelModel, null, Severity.Warning);
            }

            if (geomModelHasMatchingPerpendicular.HasValue && !geomModelHasMatchingPerpendicular.Value)
            {
                validation = this.AppendLocalizedValidationResult(LocalizationKeys.PerpendicularsValuesMismatchGeometryModel, validation, Severity.Warning);
            }

            return validation ?? ValidationResult.Success;
        }

        private bool? CheckPanelModelHasMatchingPerpendiculars(PanelModel panelModel, bool testApOrFp)
        {
            // A null argument triggers a fresh lookup, which also returns null when the hull has
            // no panel model.
            panelModel = panelModel ?? this.GetPanelModel();
            // Only an ElementModel with a SectionModel set can be compared; any other element
            // model gives null.
            if ((panelModel?.GetElementModel() as ElementModel) is not ElementModel elementModel || !elementModel.SectionModel.HasValue)
            {
                return null;
            }

            SectionModel sectionModel = elementModel.SectionModel.Value;
            return this.CheckSectionModelPerpendiculars(sectionModel, testApOrFp);
        }

        private bool? CheckGeometryModelHasMatchingPerpendiculars(GeometryModel geometryModel, bool testApOrFp)
        {
            geometryModel = geometryModel ?? this.GetGeometryModel();
            // A missing geometry model or section model reaches CheckSectionModelPerpendiculars as
            // null and yields null.
            var sectionModel = geometryModel?.GetSectionModel();
            return this.CheckSectionModelPerpendiculars(sectionModel, testApOrFp);
        }

        private bool? CheckSectionModelPerpendiculars(SectionModel sectionModel, bool testApOrFp)
        {
            if (sectionModel == null)
            {
                return null;
            }

            Sesam.Commons.ElementModel.SectionModel section = sectionModel.GetModel();

            // A section model without a file name or without a loaded model cannot be compared, so
            // no warning is raised.
            if (string.IsNullOrWhiteSpace(sectionModel.FileName) || section == null)
            {
                return null;
            }

            // DXF-sourced section models are not compared at all.
            if (sectionModel.SourceType == SectionModelSourceType.Dxf)
            {
                return null;
            }

            // Missing AP or FP on the hull also means no comparison, so the Required attribute
            // alone reports the empty value.
            if (this.APx == null || this.FPx == null)
            {
                return null;
            }

            if (testApOrFp)
            {
                // Compares raw numbers against Tolerance: section AP 0.0 with APx 0.0 matches,
                // while a gap of 0.00001 exceeds 1e-8 and gives false.
                return Math.Abs(section.ApX - this.APx.Value.Value) < Tolerance;
            }

            return Math.Abs(section.FpX - this.FPx.Value.Value) < Tolerance;
        }
    }
}
