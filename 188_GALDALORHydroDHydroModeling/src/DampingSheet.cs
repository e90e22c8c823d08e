namespace GALDALOR.HydroD.HydroModeling
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ComponentModel.DataAnnotations;
    using System.Xml.Serialization;

    using OBBEBEX.One.Geometry;
    using OBBEBEX.Sigma.ModelCore;

    using GALDALOR.Commons.ModelCore;
    using GALDALOR.HydroD.Core;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ElementModel;

    /// <summary>
    /// Defines a damping sheet modelled by an element model.
    /// </summary>
    [RequiredParent(typeof(DampingSheets))]
    [ConceptMultiplicity(0, int.MaxValue)]
    [ConceptIndex(1)]
    public class DampingSheet : FreeSurfaceModelBase
    {
        /// <summary>
        /// The damping coefficient.
        /// </summary>
        private double dampingCoefficient;

        /// <summary>
        /// The element model reference.
        /// </summary>
        private Reference<IElementModelConcept> elementModel;

        /// <summary>
        /// Whether the symmetry of the panel model applies.
        /// </summary>
        private bool symmetryAsPanelModel;

        /// <summary>
        /// The XZ symmetry.
        /// </summary>
        private bool symmetryXZ;

        /// <summary>
        /// The YZ symmetry.
        /// </summary>
        private bool symmetryYZ;

        /// <summary>
        /// Initializes a new instance of the <see cref="DampingSheet"/> class.
        /// </summary>
        public DampingSheet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DampingSheet"/> class.
        /// </summary>
        /// <param name="parent">Parent of this concept.</param>
        /// <param name="name">Its name</param>
        public DampingSheet(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // Only this constructor sets the coefficient to 0.05. The parameterless one leaves it
            // at 0, which still meets the GreaterThanOrEqualTo(0.0) rule.
            this.dampingCoefficient = 0.05;
        }

        /// <inheritdoc />
        protected override SuperElementModel GetModel() => this.ElementModel.Value?.GetModel();

        /// <summary>
        /// Gets or sets the element model defining the sheet.
        /// </summary>
        [Scriptable]
        [DataMember]
        [RequiredReference]
        [ValidElementModel(RequireLoadCase1 = true)]
        public Reference<IElementModelConcept> ElementModel
        {
            get
            {
                // The reference is resolved on every read, before it is handed out, so callers
                // always get the resolved state.
                this.ResolveReference(ref this.elementModel);
                return this.elementModel;
            }

            // Refresh is raised because a different element model changes the sheet geometry and
            // the symmetry checks that read it.
            set => this.SetReference(ref this.elementModel, value, PropertyChangedFlags.Refresh, nameof(this.ElementModel));
        }

        /// <summary>
        /// Gets or sets the damping coefficient.
        /// </summary>
        [Scriptable]
        [DataMember]
        [GreaterThanOrEqualTo(0.0)]
        public double DampingCoefficient
        {
            get => this.dampingCoefficient;
            set => this.SetValue(ref this.dampingCoefficient, value, nameof(this.DampingCoefficient), PropertyChangedFlags.Refresh);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the symmetry of the panel model applies to the sheet.
        /// The symmetry by panel model overrides the independent symmetry settings made on the sheet.
        /// </summary>
        [Scriptable]
        [DataMember]

        [EnableBy(nameof(IsSymmetryAsPanelModelEnabled))]
        public bool SymmetryAsPanelModel
        {
            get => this.symmetryAsPanelModel;
            // IndependentSymmetry is computed and has no setter, so its change has to be raised
            // here. Without it, the EnableBy on SymmetryXZ and SymmetryYZ would not re-evaluate.
            // It is raised only when SetValue reports an actual change.
            set { if (this.SetValue(ref this.symmetryAsPanelModel, value, nameof(this.SymmetryAsPanelModel), PropertyChangedFlags.Refresh))
                    RaisePropertyChanged(nameof(this.IndependentSymmetry));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of XZ symmetry is set true.
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(IndependentSymmetry))]
        [ValidationMethod(nameof(ValidateXZSymmetry))]
        public bool SymmetryXZ
        {
            get => this.symmetryXZ;
            set => this.SetValue(ref this.symmetryXZ, value, PropertyChangedFlags.Refresh, nameof(this.SymmetryXZ));
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of YZ symmetry is set true.
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(IndependentSymmetry))]
        [ValidationMethod(nameof(ValidateYZSymmetry))]
        public bool SymmetryYZ
        {
            get => this.symmetryYZ;
            set => this.SetValue(ref this.symmetryYZ, value, PropertyChangedFlags.Refresh, nameof(this.SymmetryYZ));
        }

        /// <summary>
        /// Gets a value indicating whether the independent symmetry is enabled.
        /// </summary>
        public bool IndependentSymmetry => !this.SymmetryAsPanelModel;

        /// <summary>
        /// Gets a value indicating whether the model has mirror symmetry around XZ-plane.
        /// </summary>
        public override bool IsSymmetryXZ => this.SymmetryAsPanelModel ? base.IsSymmetryXZ : this.SymmetryXZ;

        /// <summary>
        /// Gets a value indicating whether the model has mirror symmetry around YZ-plane.
        /// </summary>
        public override bool IsSymmetryYZ => this.SymmetryAsPanelModel ? base.IsSymmetryYZ : this.SymmetryYZ;

        /// <summary>
        /// Returns the value of IsSymmetryAsPanelModelEnabled
        /// </summary>
        /// <returns>bool IsSymmetryAsPanelModelEnabled value</returns>
        public bool IsSymmetryAsPanelModelEnabled => this.GetAncestor<MultiBodyModel>(false) == null;

        /// <summary>
        /// Get the geometry model for damping sheet
        /// </summary>
        /// <returns>returns element model</returns>
        public IElementModelConcept GetElementModel()
        {
            return this.ElementModel.Value;
        }

        /// <inheritdoc/>
        protected override IEnumerable<object> GetDependencies()
        {
            // A change to the element model, the panel model or the enclosing loading condition
            // makes this sheet depend on fresh state.
            yield return this.ElementModel.Value;
            yield return this.GetPanelModel();
            yield return this.GetAncestor<LoadingCondition>(false);
        }

        /// <summary>
        /// ValidateXZSymmetry
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        /// <param name="value">Message Object</param>
        /// <returns>Validation Result</returns>
        private ValidationResult ValidateXZSymmetry(string propertyName, object value)
        {
            // Without a referenced element model the points are null, and the check passes.
            var points = this.GetModel()?.GetAllPoints();
            // Points within 1e-8 of the plane count as lying on it, so nodes on the centre line do
            // not fail the check.
            var tolerance = 1e-8;

            // XZ symmetry mirrors about y = 0, so the sheet may cover only one side of it. The
            // check fails only when points lie strictly on both sides. For example, Y values -2, 0
            // and 3 fail, while 0, 1e-9 and 5 pass. It is skipped while SymmetryXZ is off.
            if (this.SymmetryXZ && points != null && points.Any(p => p.Y < -tolerance) && points.Any(p => p.Y > tolerance))
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.XzAppliedWithPositiveNegativeY);
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// ValidateYZSymmetry
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        /// <param name="value">Message Object</param>
        /// <returns>Validation Result</returns>
        private ValidationResult ValidateYZSymmetry(string propertyName, object value)
        {
            var points = this.GetModel()?.GetAllPoints();
            var tolerance = 1e-8;

            // The same rule about x = 0: X values -1 and 4 together fail, but 0 and 4 pass.
            if (this.SymmetryYZ && points != null && points.Any(p => p.X < -tolerance) && points.Any(p => p.X > tolerance))
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.YzAppliedWithPositiveNegativeX);
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// These keys are used to get the localized resource strings representing message contents.
        /// </summary>
        private enum LocalizationKeys
        {
            /// <summary>
            /// XzAppliedWithPositiveNegativeY
            /// </summary>
            XzAppliedWithPositiveNegativeY,

            /// <summary>
            /// YzAppliedWithPositiveNegativeX
            /// </summary>
            YzAppliedWithPositiveNegativeX
        }
    }
}
