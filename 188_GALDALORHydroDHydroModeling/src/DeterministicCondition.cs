namespace GALDALOR.HydroD.HydroModeling
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;


    using GALDALOR.Commons.ModelCore;
    using GALDALOR.HydroD.Environment;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;

    /// <summary>
    /// This concept defines a deterministic environmental condition.
    /// It can be used to define conditions where waves have unidirectional
    /// and/or bidirectional spreading or for long crested waves.
    /// </summary>
    [RequiredParent(typeof(Location))]
    [Feature("Wadam")]
    public class DeterministicCondition : Concept, IEnvironmentCondition
    {
        /// <summary>
        /// The direction set.
        /// </summary>
        private Reference<DirectionSet> directionSet;

        /// <summary>
        /// The frequency set.
        /// </summary>
        private Reference<FrequencySet> frequencySet;

        /// <summary>
        /// The phase set.
        /// </summary>
        private Reference<PhaseSet> phaseSet;

        /// <summary>
        /// The wave height function.
        /// </summary>
        private Reference<WaveHeightFunction> waveHeightFunction;

        /// <summary>
        /// The include current profile.
        /// </summary>
        private bool includeCurrentProfile;

        /// <summary>
        /// The current profile.
        /// </summary>
        private Reference<CurrentProfile> currentProfile;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeterministicCondition"/> class.
        /// </summary>
        public DeterministicCondition()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeterministicCondition"/> class.
        /// </summary>
        /// <param name="parent">Parent of this concept.</param>
        /// <param name="name">Its name</param>
        public DeterministicCondition(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Get the direction set used in this condition.
        /// </summary>
        /// <value> Reference of direction set. </value>
        [DataMember]
        [Scriptable]
        [RequiredReference]
        public Reference<DirectionSet> DirectionSet
        {
            get
            {
                this.ResolveReference(ref this.directionSet);
                return this.directionSet;
            }

            // Every reference on this condition raises Relation, because each one names another
            // concept rather than holding a plain value.
            set => this.SetReference(ref this.directionSet, value, PropertyChangedFlags.AffectsResults, nameof(this.DirectionSet));
        }

        /// <summary>
        /// Get the frequency set used in this condition.
        /// </summary>
        /// <value> Reference of frequency set. </value>
        [DataMember]
        [Scriptable]
        [RequiredReference]
        public Reference<FrequencySet> FrequencySet
        {
            get
            {
                this.ResolveReference(ref this.frequencySet);
                return this.frequencySet;
            }

            // Relation is raised, as for the other set references.
            set => this.SetReference(ref this.frequencySet, value, PropertyChangedFlags.AffectsResults, nameof(this.FrequencySet));
        }

        /// <summary>
        /// Gets or sets the phase set.
        /// </summary>
        [DataMember]
        [Scriptable]
        [RequiredReference]
        public Reference<PhaseSet> PhaseSet
        {
            get
            {
                this.ResolveReference(ref this.phaseSet);
                return this.phaseSet;
            }

            set => this.SetReference(ref this.phaseSet, value, PropertyChangedFlags.AffectsResults, nameof(this.PhaseSet));
        }

        /// <summary>
        /// Get the wave height function used in this condition.
        /// </summary>
        /// <value> Reference of wave height function. </value>
        [DataMember]
        [Scriptable]
        [RequiredReference]
        public Reference<WaveHeightFunction> WaveHeightFunction
        {
            get
            {
                this.ResolveReference(ref this.waveHeightFunction);
                return this.waveHeightFunction;
            }

            set => this.SetReference(ref this.waveHeightFunction, value, PropertyChangedFlags.AffectsResults, nameof(this.WaveHeightFunction));
        }

        /// <summary>
        /// Gets or sets a value indicating whether include current profile.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool IncludeCurrentProfile
        {
            get => this.includeCurrentProfile;
            set
            {
                // CurrentProfile carries EnableBy and a RequiredReference tied to this flag.
                // Raising its change makes both re-evaluate, but only when the flag actually
                // changed.
                if (this.SetValue(ref this.includeCurrentProfile, value, PropertyChangedFlags.AffectsResults, nameof(this.IncludeCurrentProfile)))
                {
                    this.RaisePropertyChanged(nameof(this.CurrentProfile));
                }
            }
        }

        /// <summary>
        /// Gets or sets the current profile.
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(IncludeCurrentProfile))]
        [RequiredReference(nameof(IncludeCurrentProfile))]
        public Reference<CurrentProfile> CurrentProfile
        {
            get
            {
                this.ResolveReference(ref this.currentProfile);
                return this.currentProfile;
            }

            // This can be assigned while IncludeCurrentProfile is false. The flag controls
            // enabling and the required check, not storage.
            set => this.SetReference(ref this.currentProfile, value, PropertyChangedFlags.AffectsResults, nameof(this.CurrentProfile));
        }

        /// <summary>
        /// Gets the dependencies.
        /// </summary>
        /// <returns>
        /// The dependencies.
        /// </returns>
        /// <remarks>
        /// The overall dependency logic for an environmental condition is defined in EnvironmentalCondition.
        /// </remarks>
        protected override IEnumerable<object> GetDependencies()
        {
            // The order is frequency, direction, phase, wave height and then current profile. The
            // shared dependency logic is in EnvironmentalCondition.
            yield return this.FrequencySet.Value;
            yield return this.DirectionSet.Value;
            yield return this.PhaseSet.Value;
            yield return this.WaveHeightFunction.Value;
            // The current profile is yielded whatever the value of IncludeCurrentProfile is, so a
            // profile that is kept but switched off is still a dependency.
            yield return this.CurrentProfile.Value;
        }

        #region Foward IReferencable reference create update delete to correct property

        /// <inheritdoc />
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            // Base handling runs first, before any reference on this condition is reassigned.
            base.OnReferenceStateChanged(source);

            // Sources are matched by type. Separate ifs mean every matching case runs, not just
            // the first.
            if (source is DirectionSet directionSet1)
            {
                // The reference is rebuilt from the source Id and assigned through the setter, so
                // the normal Relation change is raised.
                this.DirectionSet = Reference<DirectionSet>.Parse(directionSet1.Id);
            }

            if (source is FrequencySet frequencySet1)
            {
                this.FrequencySet = Reference<FrequencySet>.Parse(frequencySet1.Id);
            }

            if (source is PhaseSet phaseSet1)
            {
                this.PhaseSet = Reference<PhaseSet>.Parse(phaseSet1.Id);
            }

            if (source is WaveHeightFunction waveHeightFunction1)
            {
                this.WaveHeightFunction = Reference<WaveHeightFunction>.Parse(waveHeightFunction1.Id);
            }

            if (source is CurrentProfile currentProfile1)
            {
                // This is reassigned even while IncludeCurrentProfile is false, which leaves the
                // flag itself unchanged.
                this.CurrentProfile = Reference<CurrentProfile>.Parse(currentProfile1.Id);
            }
        }

        #endregion
    }
}
