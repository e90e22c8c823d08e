/*
 * Holds one compartment's fluid content for a single load case and keeps filling fraction, fluid
 * density and fluid mass consistent with one another. Density and filling fraction come either
 * from referenced Fluid and FillingFraction workspace objects or from directly stored values, and
 * the getters prefer the reference when one is set. Each setter first clears whichever competing
 * input would override it, stores the new value, then calls UpdateDependentValues. That method
 * derives the filling fraction from a directly set mass, or otherwise derives the mass from the
 * fraction. The compartment and its volume are found through the parent CompartmentContents and
 * LoadCaseNumber, so results depend on being attached and on the current load case.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using System.ComponentModel;
using GALDALOR.Sesam.Commons;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(CompartmentContents))]
    public class CompartmentContent : WorkspaceObject, IUpdatable
    {
        #region Fields

        /// <summary>
        /// Both start at zero rather than null, so a filling fraction counts as specified from
        /// construction, while a zero density does not count (see HasSpecifiedDensity).
        /// </summary>
        private Fraction? actualFillingFraction = 0 * Fraction.Percent;
        private Density? actualFluidDensity = 0 * Density.KilogramPerCubicMetre;
        /// <summary>
        /// Non-null only after FluidMass is set directly; it marks mass as the driving input for
        /// UpdateDependentValues and is cleared by ResetFluidMass whenever the filling fraction is
        /// set.
        /// </summary>
        private Mass? fluidMass;
        private bool isSelected;
        /// <summary>
        /// The effective mass, either the user-set value or the one derived from fraction, volume
        /// and density.
        /// </summary>
        private Mass actualFluidMass;
        private Reference<Fluid> fluid;
        private Reference<FillingFraction> fillingFraction;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the fluid density in intact state. Set for a specific load case.
        /// </summary>
        [GreaterThanOrEqualTo(0)]
        [DataMember]
        [Scriptable(true)]
        [DependsOn(nameof(LoadCaseNumber))]
        public Density ActualFluidDensity
        {
            // A referenced fluid overrides the stored density; a null stored density reads as
            // zero.
            get
            {
                // Return either the fluid density, or the specified density, which may be zero.
                return IntactFluid.HasValue ? IntactFluid.Value.Density : (this.actualFluidDensity ?? 0 * Density.KilogramPerCubicMetre);
            }
            set
            {
                // The undo scope groups clearing the fluid and storing the density into one undo
                // step; Complete commits it.
                using (var scope = BeginUndoScope())
                {
                    // Clear the intact fluid when the density is set directly.
                    IntactFluid = (Fluid)null;

                    if (this.SetValue(ref this.actualFluidDensity, value, nameof(ActualFluidDensity), PropertyChangedFlags.Serializable))
                    {
                        this.UpdateDependentValues();
                    }
                    else
                    {
                        // Raised even when the stored value is unchanged, because clearing the
                        // fluid reference can still change what the getter returns.
                        this.RaisePropertyChanged(nameof(ActualFluidDensity));
                    }

                    scope.Complete();
                }
            }
        }

        /// <summary>
        /// Gets or sets the filling fraction. Set for a specific load case.
        /// </summary>
        [QuantityRange(typeof(Fraction), "0%", "100%")]
        [DataMember]
        [Scriptable(true)]
        [DependsOn(nameof(LoadCaseNumber))]
        public Fraction ActualFillingFraction
        {
            get
            {
                return this.FillingFraction.HasValue
                    ? this.FillingFraction.Value.Value
                    : (this.actualFillingFraction ?? 0 * Fraction.Frac);
            }
            set
            {
                using (var scope = this.BeginUndoScope())
                {
                    // Clear the filling fraction reference when the value is set directly.
                    this.FillingFraction = (FillingFraction)null;
                    // Dropping the specified mass makes the fraction the driving input, so
                    // UpdateDependentValues recomputes mass: 50% of 100 m3 at 1025 kg/m3 gives
                    // 51250 kg.
                    this.ResetFluidMass();

                    if (this.SetValue(ref this.actualFillingFraction, value, nameof(ActualFillingFraction), PropertyChangedFlags.AffectsResults | PropertyChangedFlags.Serializable | PropertyChangedFlags.None))
                    {
                        this.UpdateDependentValues();
                    }
                    else
                    {
                        this.RaisePropertyChanged(nameof(this.ActualFillingFraction));
                    }

                    scope.Complete();
                }
            }
        }

        /// <summary>
        /// Gets or sets the fluid used for intact stability calculations for a specific load case.
        /// </summary>
        [ItemsSourceProperty(nameof(Fluids))]
        [Scriptable(true)]
        [DataMember]
        [DependsOn(nameof(LoadCaseNumber))]
        public Reference<Fluid> IntactFluid
        {
            get
            {
                // Resolved on every read so callers get the current state of the referenced fluid.
                this.ResolveReference(ref this.fluid);
                return fluid;
            }
            set
            {
                // Captured before SetReference overwrites the field.
                var oldValue = fluid;
                if (this.SetReference(ref this.fluid, value, nameof(IntactFluid), PropertyChangedFlags.AffectsResults | PropertyChangedFlags.Serializable | PropertyChangedFlags.None))
                {
                    OnIntactFluidChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets the name of the member compartment name.
        /// </summary>
        public string CompartmentName
        {
            get { return GetCompartment()?.CompartmentName; }
        }

        /// <summary>
        /// Gets or sets the filling fraction used for intact stability calculations.
        /// </summary>
        [ItemsSourceProperty(nameof(FillingFractions))]
        [DataMember]
        [Scriptable(true)]
        [DependsOn(nameof(LoadCaseNumber))]
        public Reference<FillingFraction> FillingFraction
        {
            get
            {
                this.ResolveReference(ref this.fillingFraction);
                return fillingFraction;
            }
            set
            {
                // Reset before the comparison, so assigning the same reference still stops a
                // directly set mass from driving the fraction.
                this.ResetFluidMass();

                if (this.SetReference(ref this.fillingFraction, value, nameof(FillingFraction), PropertyChangedFlags.AffectsResults | PropertyChangedFlags.Serializable | PropertyChangedFlags.None))
                {
                    this.ResetFluidMass();
                    this.UpdateDependentValues();
                    // The ActualFillingFraction getter reads through this reference, so its
                    // listeners are told too.
                    this.RaisePropertyChanged(nameof(ActualFillingFraction));
                }
            }
        }

        /// <summary>
        /// Gets filling ratio references.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<Reference<FillingFraction>> FillingFractions
        {
            // Offers every FillingFraction reference under the workspace root as a choice for
            // FillingFraction.
            get { return ((WorkspaceObject)this.GetRoot()).CreateReferenceList<FillingFraction>(true); }
        }

        /// <summary>
        /// Gets fluid references.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<Reference<Fluid>> Fluids
        {
            get { return ((WorkspaceObject)this.GetRoot()).CreateReferenceList<Fluid>(true); }
        }

        /// <summary>
        /// Gets or sets the fluid mass. Set for a specific load case.
        /// </summary>
        [GreaterThanOrEqualTo(0)]
        [LessThanOrEqualToValueOf(nameof(MaximumFluidMass))]
        [Scriptable(true, false)]
        [XmlIgnore]
        [DependsOn(nameof(LoadCaseNumber))]
        public Mass FluidMass
        {
            get
            {
                return actualFluidMass;
            }

            set
            {
                // Relative tolerance: at 1000 kg, changes under 1e-9 kg are ignored. When the
                // current mass is zero the threshold is zero, so any value passes on.
                if (Math.Abs(value.Value - actualFluidMass.Value) < 1E-12 * actualFluidMass.Value)
                {
                    return;
                }

                using (var scope = this.BeginUndoScope())
                {
                    // Recording the value makes HasSpecifiedMass true, so UpdateDependentValues
                    // derives the filling fraction from this mass.
                    this.fluidMass = value;

                    if (this.SetValue(ref actualFluidMass, value, nameof(FluidMass), PropertyChangedFlags.Serializable | PropertyChangedFlags.None))
                    {
                        this.UpdateDependentValues();
                    }

                    scope.Complete();
                }
            }
        }

        /// <summary>
        /// Gets the maximum fluid mass in case the compartment is filled without any structural reduction.
        /// </summary>
        [XmlIgnore]
        public Mass MaximumFluidMass
        {
            get
            {
                // Density times the effective volume (already reduced for structure) in cubic
                // metres.
                var mass = this.ActualFluidDensity * (this.GetEffectiveCompartmentVolume() * Volume.CubicMetre);

                // protect against zero.
                if (Math.Abs(mass.Value) < 1E-6)
                {
                    // With no geometry or zero density the bound becomes double.MaxValue
                    // kilograms, so the LessThanOrEqualToValueOf check on FluidMass does not limit
                    // the mass.
                    return double.MaxValue * Mass.Kilogram;
                }

                return mass;
            }
        }

        /// <summary>
        /// Gets the fluid density.
        /// </summary>
        [XmlIgnore]
        public Density IntactFluidDensity
        {
            get
            {
                return ActualFluidDensity;
            }
        }

        /// <summary>
        /// Gets or sets fluid selection state.
        /// Internal hydromesh selection.
        /// </summary>
        [XmlIgnore]
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // Returning early avoids a property change and a repeated 3D selection when the
                // state is unchanged.
                if (this.isSelected == value)
                    return;

                this.isSelected = value;
                this.RaisePropertyChanged(nameof(IsSelected));
                this.OnIsSelectedChanged();
            }
        }

        /// <summary>
        /// The compartment's group, or its name when the group is blank; with no compartment,
        /// CompartmentName is also null.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string Group
        {
            get
            {
                var compartment = GetCompartment();
                if (compartment != null)
                {
                    if (!string.IsNullOrWhiteSpace(compartment.Group))
                    {
                        return compartment.Group;
                    }
                    return compartment.CompartmentName;
                }
                return CompartmentName;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets this content's compartment.
        /// </summary>
        public Compartment GetCompartment()
        {
            // The compartment depends on LoadCaseNumber; null when this object is not parented
            // under CompartmentContents.
            var compartmentModel = (this.GetCompartmentContents()?.GetCompartmentModel());
            return compartmentModel?.GetCompartment(this.LoadCaseNumber);
        }

        /// <summary>
        /// Gets the parent compartment contents object.
        /// </summary>
        /// <returns>Compartment contents object.</returns>
        public CompartmentContents GetCompartmentContents()
        {
            return this.GetParent() as CompartmentContents;
        }

        /// <summary>
        /// When detached, only the HasFreeSurface flag counts. Otherwise the fraction must lie
        /// within 0–100% and within the parent's minimum and maximum; with bounds 5%–95%, a 2% fill
        /// gives false.
        /// </summary>
        public bool HasFreeSurfaceEffect()
        {
            var contents = GetCompartmentContents();
            if (contents == null)
                return HasFreeSurface;
            if (ActualFillingFraction.Value >= (0 * Fraction.Percent).Value && ActualFillingFraction.Value <= (100 * Fraction.Percent).Value)
            {
                bool withinMin = ActualFillingFraction.Value >= contents.MinFillingFraction.Value;
                bool withinMax = ActualFillingFraction.Value <= contents.MaxFillingFraction.Value;
                return HasFreeSurface && withinMin && withinMax;
            }
            return false;
        }
        #endregion

        #region Update

        /// <summary>
        /// Nothing is cached, so there is nothing to invalidate; all recomputation happens in
        /// Update.
        /// </summary>
        void IUpdatable.Invalidate() { }

        /// <summary>
        /// The sources are ignored; every update recomputes everything.
        /// </summary>
        void IUpdatable.Update(IEnumerable<IChangeable> sources, CancellationToken cancellationToken) => Update(cancellationToken);

        protected override void Update(CancellationToken cancellationToken)
        {
            base.Update(cancellationToken);
            // A referenced FillingFraction can change without this object's setters running, so
            // listeners are told before dependent values are recomputed.
            this.RaisePropertyChanged(nameof(ActualFillingFraction));
            this.UpdateDependentValues();
        }
        #endregion

        public override string ToString()
        {
            return this.CompartmentName;
        }

        /// <summary>
        /// The source's id is parsed into a new reference and assigned through the property setter,
        /// so dependent values are recomputed. Assigning a FillingFraction also resets any directly
        /// set mass.
        /// </summary>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);

            if (source is FillingFraction)
            {
                this.FillingFraction = Reference<FillingFraction>.Parse(((RelationalObject)source).Id);
            }

            if (source is Fluid)
            {
                this.IntactFluid = Reference<Fluid>.Parse(((RelationalObject)source).Id);
            }
        }

        /// <summary>
        /// Revalidates IsAdjustable and notifies listeners, for use by code in the same assembly.
        /// </summary>
        internal void ValidateIsAdjustable()
        {
            this.ValidateProperty(nameof(this.IsAdjustable));
            this.RaisePropertyChanged(nameof(this.IsAdjustable));
        }

        /// <summary>
        /// Declares the referenced filling fraction, the referenced fluid and the parent contents
        /// as the objects this content depends on.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            yield return this.FillingFraction.Value;
            yield return this.IntactFluid.Value;
            yield return GetCompartmentContents();
        }

        /// <summary>
        /// A directly set mass takes precedence over the fraction. Example: 51250 kg at 1025 kg/m3
        /// in 100 m3 gives a fraction of 0.5. When neither branch applies, nothing changes.
        /// </summary>
        internal void UpdateDependentValues()
        {
            if (HasSpecifiedMass() && HasSpecifiedDensity())
            {

                // Update the fraction based on the mass
                var compartmentContentVolume = GetEffectiveCompartmentVolume() * Volume.CubicMetre;
                Fraction fillingFraction = ((FluidMass / this.ActualFluidDensity) / compartmentContentVolume) * Fraction.Frac;

                if (this.FillingFraction.HasValue)
                {
                    if (this.FillingFraction.Value.Value != fillingFraction)
                    {
                        // Uses SetReference on the field rather than the property, so the property
                        // setter's ResetFluidMass does not discard the mass driving this
                        // calculation.
                        this.SetReference(ref this.fillingFraction, (Reference<FillingFraction>)(FillingFraction)null, nameof(FillingFraction), PropertyChangedFlags.AffectsResults | PropertyChangedFlags.Serializable | PropertyChangedFlags.None);
                    }
                }

                // Written to the field, not through the setter, so the fluid mass is not reset and
                // UpdateDependentValues is not re-entered.
                this.actualFillingFraction = fillingFraction;
                this.RaisePropertyChanged(nameof(ActualFillingFraction));
            }
            else if (HasSpecifiedFillingFraction() && HasSpecifiedDensity())
            {
                // Update the mass based on the fraction
                double filling = this.ActualFillingFraction.ConvertTo(Fraction.Frac);
                var volume = GetEffectiveCompartmentVolume() * Volume.CubicMetre;
                // Stored in the field directly, bypassing the FluidMass setter, so this derived
                // mass does not become a specified mass.
                this.actualFluidMass = filling * volume * this.ActualFluidDensity;
                this.RaisePropertyChanged(nameof(FluidMass));
            }
        }

        /// <summary>
        /// The compartment and its volume are reachable only once the object has a parent, so
        /// values are recomputed on attach.
        /// </summary>
        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();
            this.UpdateDependentValues();
        }

        private double GetEffectiveCompartmentVolume()
        {
            var compartment = GetCompartment();
            var mesh = compartment?.GetGeometry();

            if (mesh == null)
            {
                return 0.0;
            }

            // Mesh volume about the origin with the compartment's plate thickness correction,
            // scaled by the share left after structural reduction: 200 m3 with a 5% reduction
            // gives 190 m3. Returns 0 when there is no compartment or no geometry.
            return mesh.GetVolumeResult(Point3D.Origin, compartment.PlateThicknessCorrection, true).Volume * (100 * Fraction.Percent - compartment.ActualStructureReduction).ConvertTo(Fraction.Frac);
        }

        private bool HasSpecifiedDensity()
        {
            // A stored density counts only when positive, so the zero default does not count; a
            // referenced fluid always counts.
            return (this.actualFluidDensity.HasValue && this.actualFluidDensity.Value.Value > 0) || this.IntactFluid.HasValue;
        }

        private bool HasSpecifiedMass()
        {
            return this.fluidMass.HasValue;
        }

        private void ResetFluidMass()
        {
            this.fluidMass = null;
        }

        private bool HasSpecifiedFillingFraction()
        {
            // True whenever a stored fraction exists; the reference is checked only when the
            // stored value is null.
            return this.actualFillingFraction.HasValue ? true : this.FillingFraction.HasValue;
        }

        private void OnIntactFluidChanged(Reference<Fluid> oldValue, Reference<Fluid> value)
        {
            this.UpdateDependentValues();
            this.RaisePropertyChanged(nameof(ActualFluidDensity));
        }

        private void OnIsSelectedChanged()
        {
            // Selection is forwarded to the parent, which handles highlighting in the 3D view.
            this.GetCompartmentContents()?.TrySelectCompartmentContentsIn3DView();
        }

        /// <summary>
        /// A different load case can resolve to a different compartment and volume, so dependent
        /// values are recomputed.
        /// </summary>
        private void OnLoadCaseNumberChanged(int oldValue, int value)
        {
            UpdateDependentValues();

        }
        #region Specific properties
        /// <summary>
        /// Gets or sets the load case number.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public int LoadCaseNumber
        {
            get
            {
                return this.loadCaseNumber;
            }

            set
            {
                int oldValue = this.loadCaseNumber;
                // The old value is read before SetValue replaces the field so it can be passed to
                // OnLoadCaseNumberChanged.
                if (this.SetValue(ref this.loadCaseNumber, value, PropertyChangedFlags.None, nameof(LoadCaseNumber)))
                {
                    OnLoadCaseNumberChanged(oldValue, value);
                }
            }
        }
        private int loadCaseNumber;

        /// <summary>
        /// Is this tank adjustable
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public bool IsAdjustable
        {
            get
            {
                return this.isAdjustable;
            }

            set
            {
                // Changing this flag triggers no recomputation; ValidateIsAdjustable revalidates
                // it separately.
                this.SetValue(ref this.isAdjustable, value, PropertyChangedFlags.None, nameof(IsAdjustable));
            }
        }
        private bool isAdjustable;

        /// <summary>
        /// IsDamaged
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public bool IsDamaged
        {
            get
            {
                return this.isDamaged;
            }

            set
            {
                // Flagged as affecting results, unlike IsAdjustable.
                this.SetValue(ref this.isDamaged, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.Serializable, nameof(IsDamaged));
            }
        }
        private bool isDamaged;

        /// <summary>
        /// Gets or sets whether the content has a free surface.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public bool HasFreeSurface
        {
            get
            {
                return this.hasFreeSurface;
            }
            set
            {
                this.SetValue(ref this.hasFreeSurface, value, PropertyChangedFlags.Serializable, nameof(HasFreeSurface));
            }
        }
        /// <summary>
        /// Contents have a free surface unless this is cleared; HasFreeSurfaceEffect combines it
        /// with the filling bounds.
        /// </summary>
        private bool hasFreeSurface = true;
        #endregion
    }
}
