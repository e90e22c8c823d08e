/*
 * Declares serialized, scriptable settings for a solve analysis: frequency interpolation, Fourier
 * options, added resistance, calm-sea and response-file output, output location and naming, and
 * stored long values paired with run generation. Attributes on each property tie its enabled state
 * and validation to condition members named through nameof, or to validation methods named by
 * string. The settings therefore depend on predicates defined elsewhere in the partial class.
 */
using MELVENIX.One.Workflow.CommandModel.ExecutableCommands;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using System.Runtime.Serialization;

namespace GALDALOR.HydroD.Analysis
{
    public partial class WasimSolveAnalysis : CompositeExecutableConcept, IExecutableByCommand
    {
        #region Public Properties

        /// <summary>
        /// Has no initializer, so it starts at 0; its greater-than-zero rule is bound to the same
        /// condition that enables it.
        /// </summary>
        [DataMember]
        [EnableBy(nameof(IsInterpolationNumberOfFrequenciesEnabled))]
        [EnabledAndGreaterThanZero(nameof(IsInterpolationNumberOfFrequenciesEnabled))]
        [Scriptable]
        public int NumberOfFrequencies
        {
            get;
            set;
        }

        /// <summary>
        /// Null means no filter value was given; once set, the value must be at least 1 when the
        /// analysis is frequency-domain.
        /// </summary>
        [DataMember]
        [EnableBy(nameof(IsFrequencyDomainAnalysis))]
        [GreaterThanOrEqualTo(1, nameof(IsFrequencyDomainAnalysis))]
        [Optional]
        [Scriptable]
        public int? FourierFilter { get; set; } = null;

        [DataMember]
        [EnableBy(nameof(IsFrequencyDomainAnalysis))]
        [Scriptable]
        public bool EnableAdditionalPeriods { get; set; } = true;

        [DataMember]
        [EnableBy(nameof(IsFrequencyDomainAnalysis))]
        [Scriptable]
        public bool EnableExtraParametersFourier { get; set; } = true;


        /// <summary>
        /// Visibility follows EnableExtraParametersFourier while enabling follows the
        /// frequency-domain condition, so whether it is shown and whether it can be edited are
        /// governed separately.
        /// </summary>
        [VisibleBy(nameof(EnableExtraParametersFourier))]
        [Scriptable]
        [EnableBy(nameof(IsFrequencyDomainAnalysis))]
        [DataMember]
        public string ExtraParametersFourier { get; set; } = null;

        /// <summary>
        /// The validator is named by a plain string rather than nameof, so renaming that method is
        /// not caught at compile time.
        /// </summary>
        [DataMember]
        [Scriptable]
        [ValidationMethod("ValidateAddedResistance")]
        public bool AddedResistance { get; set; } = true;

        [DataMember]
        [EnableBy(nameof(IsUsingFrequencyDomainWithAddedResistanceAndNoForcedOscillation))]
        [Scriptable]
        public bool IncludeCalmseaAnalysis { get; set; } = true;

        [DataMember]
        [EnableBy(nameof(IsFrequencyDomainAnalysis))]
        [Scriptable]
        public bool GlobalResponseFiles { get; set; } = true;

        [Scriptable]
        [ValidationMethod("ValidateDirectory")]
        [EnableBy(nameof(IsOutputResultFiles))]
        [DirectoryPath]
        [DataMember]
        public string Directory { get; set; } = null;

        [DataMember]
        [EnableBy(nameof(IsPrefixEnabled))]
        [Scriptable]
        [ValidationMethod("ValidatePrefix")]
        public string Prefix { get; set; } = null;

        [DataMember]
        [EnableBy(nameof(IsOutputResultFiles))]
        [Scriptable]
        public bool UseAnalysisNameAsPrefix { get; set; } = true;

        [DataMember]
        [EnableBy(nameof(IsOutputResultFiles))]
        [Scriptable]
        public OutputFileOperationType OutputFileOperationType
        {
            // Reads and writes the backing field directly, with no checks or change logic.
            get
            {
                return this.outputFileOperationType;
            }
            set
            {
                this.outputFileOperationType = value;
            }
        }

        /// <summary>
        /// These long values all start at 0 and are only stored and serialized here; nothing in
        /// this part computes or compares them.
        /// </summary>
        [DataMember]
        [Scriptable]
        public long FrequenciesHashCodeUsedForRunGeneration { get; set; } = 0;

        [DataMember]
        [Scriptable]
        public long DirectionsHashCodeUsedForRunGeneration { get; set; } = 0;

        [DataMember]
        [Scriptable]
        public long WaterDepthHashCodeUsedForRunGeneration { get; set; } = 0;

        [DataMember]
        [Scriptable]
        public long SimulationVelocityHashCodeUsedForRunGeneration { get; set; } = 0;

        [DataMember]
        [Scriptable]
        public long RunCreationAlgorithmHashCodeUsedForRunGeneration { get; set; } = 0;

        [DataMember]
        [Scriptable]
        public long LengthOfTransientHashCodeUsedForRunGeneration { get; set; } = 0;

        [DataMember]
        [Scriptable]
        public bool IsCheckedInWorkflow { get; set; } = true;

        #endregion
    }
}
