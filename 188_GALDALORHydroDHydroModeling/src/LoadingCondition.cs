using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using QuantityTypes;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;
using Position3D = GALDALOR.Sesam.Commons.Quantities.Position3D;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// A floating position of the hull model (waterline and trim, or drafts, and heel) in a location, with the
    /// compartment contents, additional matrices and free surface models that belong to it. Each update evaluates the
    /// hydrostatics of the hull at that position; the results are its read-only properties.
    /// </summary>
    [RequiredParent(typeof(LoadingConditions))]
    [RenderableImplementation(RenderableImplementationKind.Fixed)]
    public class LoadingCondition : CompositeConcept, IRenderable, IColorable, IReferencableConcept
    {
        /// <summary>
        /// Relative tolerance of the mass balance, alignment and rotational stiffness checks of the load case.
        /// </summary>
        private static readonly Fraction Tolerance = 0.1 * Fraction.Percent;

        private Reference<Location> location;
        private LoadingConditionType loadingConditionType;
        private Length? waterLineZ;
        private Angle? heelAngle;
        private Angle? trimAngle;
        private Length? draftAft;
        private Length? draftFore;
        private AdditionalMatricesUsage additionalMatricesUsage;
        private Color color;
        private LoadCaseResults results;
        private List<CompartmentResult> compartmentResults;
        private HydroModel resultsHydroModel;
        private MassMatrix dryMassMatrix;

        public enum LocalizationKeys
        {
            InEquilibrium,
            InStableEquilibrium,
            NotInEquilibrium,
            WaterLineZRequired,
            DraftsRequired
        }

        public LoadingCondition()
        {
        }

        public LoadingCondition(CompositeConcept parent, string name) : base(parent, name)
        {
            // A new condition floats level at the baseline; the still water surface is drawn in translucent blue.
            this.waterLineZ = 0.0 * Length.Metre;
            this.heelAngle = 0.0 * Angle.Degree;
            this.trimAngle = 0.0 * Angle.Degree;
            this.color = Color.FromArgb(128, 173, 216, 230);
        }

        #region Input

        [Browsable(false)]
        public IEnumerable<Reference<Location>> LocationList => GetWorkspace()?.CreateReferenceList<Location>(true) ?? new Reference<Location>[0];

        [DataMember]
        [Scriptable]
        [RequiredReference]
        [ItemsSourceProperty(nameof(LocationList))]
        public Reference<Location> Location
        {
            get => this.location;
            set => SetReference(ref this.location, value, PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// The location the loading condition refers to (its water and gravity).
        /// </summary>
        public Location GetLocation()
        {
            return Location.Value;
        }

        [DataMember]
        [Scriptable]
        public LoadingConditionType LoadingConditionType
        {
            get => this.loadingConditionType;
            set => SetValue(ref this.loadingConditionType, value, PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Waterline above the input origin (for drafts: found from the drafts).
        /// </summary>
        [DataMember]
        [Scriptable]
        [ValidNumber]
        [RequiredIf(nameof(IsWaterlineTrim))]
        public Length? WaterLineZ
        {
            get => this.loadingConditionType == LoadingConditionType.Drafts ? GetWaterLineZFromDrafts() : this.waterLineZ;
            set => SetValue(ref this.waterLineZ, value, PropertyChangedFlags.AffectsResults);
        }

        [DataMember]
        [Scriptable]
        [ValidNumber]
        [Required]
        public Angle? HeelAngle
        {
            get => this.heelAngle;
            set => SetValue(ref this.heelAngle, value, PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Trim angle, positive with the stem down (for drafts: found from the drafts).
        /// </summary>
        [DataMember]
        [Scriptable]
        [ValidNumber]
        [RequiredIf(nameof(IsWaterlineTrim))]
        public Angle? TrimAngle
        {
            get => this.loadingConditionType == LoadingConditionType.Drafts ? GetTrimAngleFromDrafts() : this.trimAngle;
            set => SetValue(ref this.trimAngle, value, PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Draft at the aft perpendicular, above the baseline (for waterline and trim: found from them).
        /// </summary>
        [DataMember]
        [Scriptable]
        [ValidNumber]
        [RequiredIf(nameof(IsDrafts))]
        public Length? DraftAft
        {
            get => this.loadingConditionType == LoadingConditionType.Drafts ? this.draftAft : GetDraftAt(GetHydroModel()?.APx);
            set => SetValue(ref this.draftAft, value, PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Draft at the forward perpendicular, above the baseline (for waterline and trim: found from them).
        /// </summary>
        [DataMember]
        [Scriptable]
        [ValidNumber]
        [RequiredIf(nameof(IsDrafts))]
        public Length? DraftFore
        {
            get => this.loadingConditionType == LoadingConditionType.Drafts ? this.draftFore : GetDraftAt(GetHydroModel()?.FPx);
            set => SetValue(ref this.draftFore, value, PropertyChangedFlags.AffectsResults);
        }

        [Browsable(false)]
        public bool IsWaterlineTrim => this.loadingConditionType == LoadingConditionType.WaterlineTrim;

        [Browsable(false)]
        public bool IsDrafts => this.loadingConditionType == LoadingConditionType.Drafts;

        /// <summary>
        /// Whether the additional matrices of this condition are added to those of the hull model or replace them.
        /// </summary>
        [DataMember]
        [Scriptable]
        public AdditionalMatricesUsage AdditionalMatricesUsage
        {
            get => this.additionalMatricesUsage;
            set => SetValue(ref this.additionalMatricesUsage, value, PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Colour of the still water surface.
        /// </summary>
        [DataMember]
        [Scriptable]
        public Color Color
        {
            get => this.color;
            set => SetValue(ref this.color, value, PropertyChangedFlags.AffectsRender);
        }

        GALDALOR.Commons.Graphics.Color IColorable.Color => Color;

        #endregion

        #region Results

        [XmlIgnore, Browsable(false)]
        public IList<CompartmentResult> CompartmentResults => this.compartmentResults;

        [XmlIgnore, Browsable(false)]
        public bool IsInEquilibrium => this.results?.IsInEquilibrium ?? false;

        [XmlIgnore, Browsable(false)]
        public string EquilibriumStatus => this.results == null
            ? null
            : this.GetLocalizedString(this.results.IsInStableEquilibrium ? LocalizationKeys.InStableEquilibrium : this.results.IsInEquilibrium ? LocalizationKeys.InEquilibrium : LocalizationKeys.NotInEquilibrium);

        [XmlIgnore, Browsable(false)] public Volume? DisplacementVolume => this.results?.DisplacementVolume;
        [XmlIgnore, Browsable(false)] public Mass? Displacement => this.results?.Displacement;
        [XmlIgnore, Browsable(false)] public Volume? BeamDisplacementVolume => this.results?.BeamDisplacementVolume;
        [XmlIgnore, Browsable(false)] public Mass? BeamDisplacement => this.results?.BeamDisplacement;
        [XmlIgnore, Browsable(false)] public Position3D? CenterOfBuoyancy => this.results?.CenterOfBuoyancy;
        [XmlIgnore, Browsable(false)] public Position3D? CenterOfFlotation => this.results?.CenterOfFlotation;
        [XmlIgnore, Browsable(false)] public Position3D? CenterOfGravity => this.results?.CenterOfGravity;
        [XmlIgnore, Browsable(false)] public Position3D? DryCenterOfGravity => this.results?.DryCenterOfGravity;
        [XmlIgnore, Browsable(false)] public Mass? TotalMass => this.results?.Mass;
        [XmlIgnore, Browsable(false)] public Mass? DryMass => this.results?.DryMass;
        [XmlIgnore, Browsable(false)] public Mass? CompartmentContentMass => this.results?.CompartmentContentMass;
        [XmlIgnore, Browsable(false)] public Mass? MassBalanceError => this.results?.MassBalanceError;
        [XmlIgnore, Browsable(false)] public Fraction? RelativeMassBalanceError => this.results == null ? null : this.results.RelativeMassBalanceError;
        [XmlIgnore, Browsable(false)] public Length? XAlignmentError => this.results?.XAlignmentError;
        [XmlIgnore, Browsable(false)] public Length? YAlignmentError => this.results?.YAlignmentError;
        [XmlIgnore, Browsable(false)] public Fraction? RelativeXAlignmentError => this.results == null ? null : this.results.RelativeXAlignmentError;
        [XmlIgnore, Browsable(false)] public Fraction? RelativeYAlignmentError => this.results == null ? null : this.results.RelativeYAlignmentError;
        [XmlIgnore, Browsable(false)] public double? BlockCoefficient => this.results?.BlockCoefficient;
        [XmlIgnore, Browsable(false)] public Length? MeanMouldedDraft => this.results?.MeanMouldedDraft;
        [XmlIgnore, Browsable(false)] public Length? MouldedBreadth => this.results?.MouldedBreadth;
        [XmlIgnore, Browsable(false)] public Length? MouldedDraftAtMidsection => this.results?.MouldedDraftAtMidsection;
        [XmlIgnore, Browsable(false)] public Length? WaterlineBreadth => this.results?.WaterlineBreadth;
        [XmlIgnore, Browsable(false)] public Length? WaterlineLength => this.results?.WaterlineLength;
        [XmlIgnore, Browsable(false)] public Area? WaterlineArea => this.results?.WaterlineArea;
        [XmlIgnore, Browsable(false)] public Area? BilgeKeelArea => GetHydroModel()?.GetBilgeKeelArea();
        [XmlIgnore, Browsable(false)] public Length? FreeSurfaceCorrection => this.results?.FreeSurfaceCorrection;
        [XmlIgnore, Browsable(false)] public Position3D? TransverseMetacenter => this.results?.TransverseMetacenter;
        [XmlIgnore, Browsable(false)] public Length? TransverseMetacentricHeight => this.results?.TransverseMetacentricHeight;
        [XmlIgnore, Browsable(false)] public Length? TransverseDryMetacentricHeight => this.results?.TransverseDryMetacentricHeight;
        [XmlIgnore, Browsable(false)] public Position3D? LongitudinalMetacenter => this.results?.LongitudinalMetacenter;
        [XmlIgnore, Browsable(false)] public Length? LongitudinalMetacentricHeight => this.results?.LongitudinalMetacentricHeight;
        [XmlIgnore, Browsable(false)] public Position3D? WeakMetacenter => this.results?.WeakMetacenter;
        [XmlIgnore, Browsable(false)] public Length? WeakMetacentricHeight => this.results?.WeakMetacentricHeight;
        [XmlIgnore, Browsable(false)] public Length? WeakDryMetacentricHeight => this.results?.WeakDryMetacentricHeight;
        [XmlIgnore, Browsable(false)] public Length? WeakFreeSurfaceCorrection => this.results?.WeakFreeSurfaceCorrection;

        /// <summary>
        /// Trim at the equilibrium found (stem down positive).
        /// </summary>
        [XmlIgnore, Browsable(false)] public Length? Trim => DraftFore - DraftAft;

        /// <summary>
        /// Azimuth of the weak axis, the axis about which the hull is least stable.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Angle? CriticalAzimuth => this.results == null ? null : this.results.WeakAxis.ToAzimuthAngle();

        [XmlIgnore, Browsable(false)] public Length? LongitudinalCenterOfBuoyancy => Along(CenterOfBuoyancy, (h, p) => h.GetLongitudinal(p));
        [XmlIgnore, Browsable(false)] public Length? TransverseCenterOfBuoyancy => Along(CenterOfBuoyancy, (h, p) => h.GetTransverse(p));
        [XmlIgnore, Browsable(false)] public Length? VerticalCenterOfBuoyancy => Along(CenterOfBuoyancy, (h, p) => h.GetBaselineVertical(p));
        [XmlIgnore, Browsable(false)] public Length? KeelToCenterOfBuoyancy => Along(CenterOfBuoyancy, (h, p) => h.GetKeelVertical(p));
        [XmlIgnore, Browsable(false)] public Length? LongitudinalCenterOfGravity => Along(CenterOfGravity, (h, p) => h.GetLongitudinal(p));
        [XmlIgnore, Browsable(false)] public Length? TransverseCenterOfGravity => Along(CenterOfGravity, (h, p) => h.GetTransverse(p));
        [XmlIgnore, Browsable(false)] public Length? VerticalCenterOfGravity => Along(CenterOfGravity, (h, p) => h.GetBaselineVertical(p));
        [XmlIgnore, Browsable(false)] public Length? KeelToCenterOfGravity => Along(CenterOfGravity, (h, p) => h.GetKeelVertical(p));

        /// <summary>
        /// Radii of gyration of the dry mass about its centre of gravity (input axes).
        /// </summary>
        [XmlIgnore, Browsable(false)] public Length? DryRadiusOfGyrationX => DryRadius(m => m.Ix, c => c.Y * c.Y + c.Z * c.Z);
        [XmlIgnore, Browsable(false)] public Length? DryRadiusOfGyrationY => DryRadius(m => m.Iy, c => c.X * c.X + c.Z * c.Z);
        [XmlIgnore, Browsable(false)] public Length? DryRadiusOfGyrationZ => DryRadius(m => m.Iz, c => c.X * c.X + c.Y * c.Y);

        /// <summary>
        /// Radii of the dry products of inertia about the centre of gravity (signed: the sign of the product).
        /// </summary>
        [XmlIgnore, Browsable(false)] public Length? DryProductInertiaRadiusXY => DryRadius(m => m.Ixy, c => -c.X * c.Y);
        [XmlIgnore, Browsable(false)] public Length? DryProductInertiaRadiusXZ => DryRadius(m => m.Ixz, c => -c.X * c.Z);
        [XmlIgnore, Browsable(false)] public Length? DryProductInertiaRadiusYZ => DryRadius(m => m.Iyz, c => -c.Y * c.Z);

        /// <summary>
        /// Extent and centre (x, y in metres, input frame) of the still water surface drawn around the hull: the plan
        /// of the panel model, or of the geometry model where there is no panel model.
        /// </summary>
        [XmlIgnore, Browsable(false)] public double? SizeX => GetPlanBounds()?.SizeX;
        [XmlIgnore, Browsable(false)] public double? SizeY => GetPlanBounds()?.SizeY;
        [XmlIgnore, Browsable(false)] public double? CenterX => GetPlanBounds() is Rect3D r ? r.X + (r.SizeX / 2) : null;
        [XmlIgnore, Browsable(false)] public double? CenterY => GetPlanBounds() is Rect3D r ? r.Y + (r.SizeY / 2) : null;

        #endregion

        #region Methods

        public HydroModel GetHydroModel()
        {
            return GetAncestor<HydroModel>();
        }

        public PanelModel GetPanelModel()
        {
            return GetHydroModel()?.GetPanelModel();
        }

        public Density? GetWaterDensity()
        {
            return Location.Value?.WaterDensity;
        }

        public OffBodyPoints GetOffBodyPoints()
        {
            return FindFirst<OffBodyPoints>();
        }

        public IEnumerable<DampingSheet> GetDampingSheets()
        {
            return GetDescendants<DampingSheet>();
        }

        public IEnumerable<FixedLid> GetFixedLids()
        {
            return GetDescendants<FixedLid>();
        }

        /// <summary>
        /// The results of the compartments of the compartment model (matched by load case number) with their contents
        /// in this condition.
        /// </summary>
        private List<CompartmentResult> CreateCompartmentResults(IEnumerable<GALDALOR.Sesam.Commons.Hydro.ExecutionModel.CompartmentResult> results)
        {
            var compartments = (GetHydroModel()?.GetCompartmentModel()?.Compartments ?? Enumerable.Empty<Compartment>())
                .GroupBy(c => c.LoadCaseNumber).ToDictionary(g => g.Key, g => g.First());
            var contents = GetCompartmentContents();
            return results.Where(r => compartments.ContainsKey(r.Id))
                .Select(r => new CompartmentResult(this, compartments[r.Id], contents.TryGetValue(r.Id, out var content) ? content : null, null, r))
                .ToList();
        }

        /// <summary>
        /// The contents of the compartments in this condition, by compartment (load case) number.
        /// </summary>
        public Dictionary<int, CompartmentContent> GetCompartmentContents()
        {
            var contents = new Dictionary<int, CompartmentContent>();
            foreach (var content in GetDescendants<CompartmentContents>().SelectMany(c => c.Contents))
            {
                contents[content.LoadCaseNumber] = content;
            }

            return contents;
        }

        /// <summary>
        /// The dry mass of the hull model (with its mooring forces) and of the mass models of this condition.
        /// </summary>
        public MassMatrix GetDryMassMatrixIncludingMooringForce(Acceleration gravity)
        {
            var massMatrix = GetHydroModel()?.GetDryMassMatrixIncludingMooringForce(gravity) ?? new MassMatrix();
            foreach (var massModel in GetDescendants<MassModel>())
            {
                var own = massModel.GetMassMatrix();
                if (own != null)
                {
                    massMatrix.Add(own);
                }
            }

            return massMatrix;
        }

        /// <summary>
        /// The hull model at this floating position, ready for the hydrostatic analysis (null, or an exception with
        /// <paramref name="throwExceptions"/>, where its input is incomplete).
        /// </summary>
        public LoadCase CreateLoadCase(bool throwExceptions = true, DamageCase damageCase = null, string id = null, string loadCaseName = null, string informationalName = null)
        {
            var hydroModel = GetHydroModel();
            if (hydroModel == null || WaterLineZ == null || HeelAngle == null || TrimAngle == null)
            {
                if (throwExceptions)
                {
                    throw new ConceptException(this, this.loadingConditionType == LoadingConditionType.Drafts ? LocalizationKeys.DraftsRequired : LocalizationKeys.WaterLineZRequired, Name);
                }

                return null;
            }

            return hydroModel.CreateLoadCase(Location.Value, WaterLineZ.Value, HeelAngle.Value, TrimAngle.Value, Tolerance, throwExceptions, this, damageCase, id, loadCaseName ?? Name, informationalName);
        }

        /// <summary>
        /// The load case of this condition's heel and trim with the waterline at the given height (a hydrostatic sweep
        /// over waterlines); null where the hydro model, the heel or the trim is missing.
        /// </summary>
        public LoadCase CreateLoadCase(Length waterLineZ)
        {
            var hydroModel = GetHydroModel();
            return hydroModel == null || HeelAngle == null || TrimAngle == null
                ? null
                : hydroModel.CreateLoadCase(Location.Value, waterLineZ, HeelAngle.Value, TrimAngle.Value, Tolerance, false, this, loadCaseName: Name);
        }

        public Matrix3D GetInputToGlobalTransform()
        {
            return TransformationHelper.CreateInputToGlobalTransform(
                (HeelAngle ?? 0.0 * Angle.Degree).ConvertTo(Angle.Degree),
                (TrimAngle ?? 0.0 * Angle.Degree).ConvertTo(Angle.Degree),
                0,
                (WaterLineZ ?? 0.0 * Length.Metre).ConvertTo(Length.Metre));
        }

        public Matrix3D GetGlobalToInputTransform()
        {
            return GetInputToGlobalTransform().Inverse();
        }

        /// <summary>
        /// The floating position in the given length unit (angles in degrees); false where it is not fully given.
        /// </summary>
        public bool TryGetVisualOrientation(Length lengthUnit, out double heel, out double trim, out double z)
        {
            heel = HeelAngle?.ConvertTo(Angle.Degree) ?? 0;
            trim = TrimAngle?.ConvertTo(Angle.Degree) ?? 0;
            z = WaterLineZ?.ConvertTo(lengthUnit) ?? 0;
            return HeelAngle != null && TrimAngle != null && WaterLineZ != null;
        }

        public bool TryGetVisualInputToGlobalTransform(Length lengthUnit, out Matrix3D transform)
        {
            var ok = TryGetVisualOrientation(lengthUnit, out var heel, out var trim, out var z);
            transform = TransformationHelper.CreateInputToGlobalTransform(heel, trim, 0, z);
            return ok;
        }

        public Length? GetLongitudinal(Position3D position) => GetHydroModel()?.GetLongitudinal(position);

        public Length? GetTransverse(Position3D position) => GetHydroModel()?.GetTransverse(position);

        public Length? GetBaselineVertical(Position3D position) => GetHydroModel()?.GetBaselineVertical(position);

        public Length? GetKeelVertical(Position3D position) => GetHydroModel()?.GetKeelVertical(position);

        #endregion

        /// <summary>
        /// Evaluates the hydrostatics at this floating position; with incomplete input there are no results.
        /// </summary>
        protected override void Update(CancellationToken cancellationToken)
        {
            base.Update(cancellationToken);
            try
            {
                var location = Location.Value;
                var loadCase = location?.Gravity == null ? null : CreateLoadCase(false);
                this.dryMassMatrix = location?.Gravity == null ? null : GetDryMassMatrixIncludingMooringForce(location.Gravity.Value);
                this.results = loadCase?.GetResults();
                this.compartmentResults = this.results?.CompartmentResults == null ? null : CreateCompartmentResults(this.results.CompartmentResults);
            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {
                this.results = null;
                this.compartmentResults = null;
                this.dryMassMatrix = null;
            }

            this.resultsHydroModel = GetHydroModel();
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<object> GetDependencies()
        {
            var hydroModel = GetHydroModel();
            if (hydroModel != null)
            {
                yield return hydroModel;
                foreach (var model in hydroModel.GetDescendants<Concept>().Where(c => c is PanelModel || c is MassModel || c is CompartmentModel || c is MorisonModel || c is ElementModel))
                {
                    yield return model;
                }
            }

            yield return Location.Value;
        }

        void IRenderable.Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            var bounds = GetPlanBounds();
            var hydroModel = GetHydroModel();
            if (bounds == null || hydroModel == null)
            {
                return;
            }

            // The still water surface, at global z = 0 around the hull at this floating position.
            var center = GetInputToGlobalTransform().Transform(new Point3D(CenterX.Value, CenterY.Value, (WaterLineZ ?? 0.0 * Length.Metre).ConvertTo(Length.Metre)));
            MultiBodyModel.RenderSwl(factory, context, options, new Point3D(center.X, center.Y, 0), 1.5 * SizeX.Value, 1.5 * SizeY.Value, Color);
        }

        private Rect3D? GetPlanBounds()
        {
            IElementModel model = GetPanelModel()?.GetElementModel();
            if (model == null || model.GetModel() == null)
            {
                return null;
            }

            var bounds = model.Bounds;
            return bounds.IsEmpty ? null : bounds;
        }

        private Length? Along(Position3D? position, Func<HydroModel, Position3D, Length?> component)
        {
            var hydroModel = this.resultsHydroModel ?? GetHydroModel();
            return position == null || hydroModel == null ? null : component(hydroModel, position.Value);
        }

        private Length? DryRadius(Func<MassMatrix, double> moment, Func<Point3D, double> parallelAxis)
        {
            var m = this.dryMassMatrix;
            if (m == null || m.Mass <= 0)
            {
                return null;
            }

            // The inertia about the centre of gravity, from that about the origin (parallel axes).
            var aboutCog = moment(m) - (m.Mass * parallelAxis(m.CenterOfGravity));
            return Math.Sign(aboutCog) * Math.Sqrt(Math.Abs(aboutCog) / m.Mass) * Length.Metre;
        }

        private Length? GetDraftAt(Length? x)
        {
            var hydroModel = GetHydroModel();
            if (x == null || hydroModel?.BaselineZ == null || this.waterLineZ == null || this.trimAngle == null)
            {
                return null;
            }

            // The hull is heeled, then trimmed (stem down positive) about the input origin and lowered by WaterLineZ, so
            // on the centre line the water reaches z = (WaterLineZ + x sin trim) / (cos heel cos trim).
            var trim = this.trimAngle.Value.ConvertTo(Angle.Radian);
            return ((this.waterLineZ.Value + (Math.Sin(trim) * x.Value)) / (Math.Cos((this.heelAngle ?? 0.0 * Angle.Degree).ConvertTo(Angle.Radian)) * Math.Cos(trim))) - hydroModel.BaselineZ.Value;
        }

        private Length? GetWaterLineZFromDrafts()
        {
            var hydroModel = GetHydroModel();
            var trim = GetTrimAngleFromDrafts();
            if (trim == null || hydroModel?.BaselineZ == null || hydroModel.APx == null)
            {
                return null;
            }

            // The inverse of GetDraftAt at the aft perpendicular.
            var t = trim.Value.ConvertTo(Angle.Radian);
            return (Math.Cos((this.heelAngle ?? 0.0 * Angle.Degree).ConvertTo(Angle.Radian)) * Math.Cos(t) * (hydroModel.BaselineZ.Value + this.draftAft.Value)) - (Math.Sin(t) * hydroModel.APx.Value);
        }

        private Angle? GetTrimAngleFromDrafts()
        {
            var length = GetHydroModel()?.LengthBetweenPerpendiculars;
            if (this.draftAft == null || this.draftFore == null || length == null || length.Value.Value == 0)
            {
                return null;
            }

            // The heel steepens the trim seen along the centre line by 1 / cos heel (see GetDraftAt).
            return Math.Atan(Math.Cos((this.heelAngle ?? 0.0 * Angle.Degree).ConvertTo(Angle.Radian)) * (this.draftFore.Value - this.draftAft.Value) / length.Value) * Angle.Radian;
        }
    }
}
