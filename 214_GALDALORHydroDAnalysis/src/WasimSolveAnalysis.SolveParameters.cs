/*
 * Declares the solve settings of the Wasim solve analysis as properties marked for serialization
 * (DataMember) and scripting. Attributes tie each setting's visibility, enablement and validation
 * to predicate or validator members of the class, named through nameof so a rename stays
 * compile-checked. The typed accessors only read and write their backing field, so range and
 * consistency checks live in the referenced validator methods and attributes, not in the setters.
 * Each auto-implemented boolean switch starts as true, FilterInterval as 0 and
 * PrescribedMotionsEndTime as null, which is the state of a newly constructed analysis.
 */
using MELVENIX.One.Workflow.CommandModel.ExecutableCommands;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis.Wasim;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore.ConceptModel;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.GraphicsModel;
using QuantityTypes;
using GALDALOR.HydroD.Analysis.Wadam;
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.HydroD.Analysis
{
    public partial class WasimSolveAnalysis : CompositeExecutableConcept, IExecutableByCommand 
	{
#region PropertyValidators

        #region Validator for ChildConcepts

        #region Validator for DataMember FreeMotionPitch

		/// <summary>
		/// Free-mode switch shown only when IsUsingSpecifyFreeModesAnalysisType holds; the same
		/// predicate gates FreeMotionYaw below.
		/// </summary>
		[VisibleBy(nameof(IsUsingSpecifyFreeModesAnalysisType))]
		[Scriptable]
		[DataMember]
		public bool FreeMotionPitch { get; set; } = true;
			
		#endregion

        #region Validator for DataMember FreeMotionYaw

		/// <summary>
		/// Starts as true like FreeMotionPitch, so with the specify-free-modes analysis type both
		/// rotations start out free until the user clears them.
		/// </summary>
		[VisibleBy(nameof(IsUsingSpecifyFreeModesAnalysisType))]
		[Scriptable]
		[DataMember]
		public bool FreeMotionYaw { get; set; } = true;
			
		#endregion

        #region Validator for DataMember LoadCalculationType

        /// <summary>
        /// Shown only for the prescribed-motions analysis type, and checked by
        /// ValidateLoadCalculationType rather than by the setter.
        /// </summary>
        [VisibleBy(nameof(IsUsingPrescribedMotionsAnalysisType))]
        [Scriptable]
        [DataMember]
        [ValidationMethod(nameof(ValidateLoadCalculationType))]
        public Wasim.WasimAnalysisOptions.LoadCalculationType LoadCalculationType
        {
            // The accessors only read and write loadCalculationType, so any value of the enum is
            // stored as given until validation runs.
            get => loadCalculationType;
            set => loadCalculationType = value;
        }


        #endregion

        #region Validator for DataMember IncludeHydrostaticPressureReconstruction

        /// <summary>
        /// This switch and the radiation and diffraction switches below share the
        /// IsUsingPressureReconstruction visibility predicate, so all three appear or hide
        /// together.
        /// </summary>
        [VisibleBy(nameof(IsUsingPressureReconstruction))]
        [Scriptable]
        [DataMember]
        public bool IncludeHydrostaticPressureReconstruction { get; set; } = true;

        #endregion

        #region Validator for DataMember IncludeRadiationPressureReconstruction

        [VisibleBy(nameof(IsUsingPressureReconstruction))]
        [Scriptable]
        [DataMember]
        public bool IncludeRadiationPressureReconstruction { get; set; } = true;

        #endregion

        #region Validator for DataMember IncludeDiffractionPressureReconstruction

        [VisibleBy(nameof(IsUsingPressureReconstruction))]
        [Scriptable]
        [DataMember]
        public bool IncludeDiffractionPressureReconstruction { get; set; } = true;

        #endregion

        #region Validator for DataMember PressureReconstructionSourceType

        /// <summary>
        /// Chooses where reconstructed pressures come from; when the choice points at an analysis,
        /// PressureReconstructionSourceAnalysis below becomes visible.
        /// </summary>
        [VisibleBy(nameof(IsUsingPressureReconstruction))]
        [Scriptable]
        [DataMember]
        public Wasim.WasimAnalysisOptions.PressureReconstructionSourceType PressureReconstructionSourceType
        {
            get => pressureReconstructionSourceType;
            set => pressureReconstructionSourceType = value;
        }

        #endregion

        #region Validator for DataMember PressureReconstructionSourceAnalysis
        /// <summary>
        /// Points to a Wadam analysis picked from PressureReconstructionSourceAnalysesList.
        /// RequiredReference uses the same predicate as VisibleBy, so the reference is demanded
        /// only while it is shown. ValidatePressureReconstructionSourceAnalysis carries any further
        /// check.
        /// </summary>
        [VisibleBy(nameof(IsUsingPressureReconstructionFromAnalysis))]
        [ValidationMethod(nameof(ValidatePressureReconstructionSourceAnalysis))]
        [Scriptable]
        [ItemsSourceProperty(nameof(PressureReconstructionSourceAnalysesList))]
        [DataMember]
        [RequiredReference(nameof(IsUsingPressureReconstructionFromAnalysis))]
        public Reference<WadamAnalysis> PressureReconstructionSourceAnalysis { get; set; }
        #endregion
       

        #region Validator for DataMember PrescribedMotionsInputFormat

		/// <summary>
		/// Needs both the prescribed-motions analysis type and standalone mode; the start and end
		/// times below use the same predicate.
		/// </summary>
		[VisibleBy(nameof(IsUsingPrescribedMotionsAnalysisTypeAndStandalone))]
		[Scriptable]
		[DataMember]
        public Wasim.WasimAnalysisOptions.PrescribedMotionsInputFormat PrescribedMotionsInputFormat
        {
            get => prescribedMotionsInputFormat;
            set => prescribedMotionsInputFormat = value;
        }
			
		#endregion

        #region Validator for DataMember PrescribedMotionsStartTime

		/// <summary>
		/// ValidatePrescribedMotionStartTimeStep checks this value; the setter accepts any Time.
		/// </summary>
		[VisibleBy(nameof(IsUsingPrescribedMotionsAnalysisTypeAndStandalone))]
		[Scriptable]
		[DataMember]
		[ValidationMethod(nameof(ValidatePrescribedMotionStartTimeStep))]
		public Time PrescribedMotionsStartTime
        {
            get => prescribedMotionsStartTime;
            set => prescribedMotionsStartTime = value;
        }
			
		#endregion

        #region Validator for DataMember PrescribedMotionsEndTime
		/// <summary>
		/// Nullable and marked Optional, so leaving it null is accepted; when it is set,
		/// ValidatePrescribedMotionEndTimeStep checks it.
		/// </summary>
		[VisibleBy(nameof(IsUsingPrescribedMotionsAnalysisTypeAndStandalone))]
		[Scriptable]
        [Optional]
		[DataMember]
		[ValidationMethod(nameof(ValidatePrescribedMotionEndTimeStep))]
		public Time? PrescribedMotionsEndTime { get; set; }
		#endregion

		#region Validator for DataMember TimeStep

		/// <summary>
		/// Always visible and enabled; GreaterThanZero rejects zero or negative steps, and
		/// ValidateTimeStep adds its own check on top.
		/// </summary>
		[Scriptable]
		[DataMember]
		[ValidationMethod(nameof(ValidateTimeStep))]
		[GreaterThanZero]
		public Time TimeStep
        {
            get => timeStep;
            set => timeStep = value;
        }
			
		#endregion

        #region Validator for DataMember Duration

		/// <summary>
		/// Shown only in standalone mode. Unlike the other EnableBy uses here, it passes false as a
		/// second argument to the IsFrequencyDomainAnalysis condition. GreaterThanZero rejects a
		/// zero length.
		/// </summary>
		[EnableBy(nameof(IsFrequencyDomainAnalysis), false)]
		[VisibleBy(nameof(IsStandalone))]
		[DataMember]
		[GreaterThanZero]
		[Scriptable]
        public Time Duration 
		{
			get => duration;
			set => duration = value;
		}	
		#endregion

		#region Validator for DataMember UseSmoothStartup

		/// <summary>
		/// Editable only while IsSmoothStartUpEnabled holds; it starts as true.
		/// </summary>
		[EnableBy(nameof(IsSmoothStartUpEnabled))]
		[Scriptable]
        [DataMember]
		public bool UseSmoothStartup { get; set; } = true;

		#endregion

        #region Validator for DataMember RampLength

		/// <summary>
		/// The greater-than-zero rule applies only while IsRampLengthEnabled holds, so a zero ramp
		/// length is accepted when the field is disabled.
		/// </summary>
		[EnableBy(nameof(IsRampLengthEnabled))]
		[EnabledAndGreaterThanZero(nameof(IsRampLengthEnabled))]
		[Scriptable]
		[DataMember]
		public Time RampLength
        {
            get => rampLength;
            set => rampLength = value;
        }
			
		#endregion

        #region Validator for DataMember Translation

		/// <summary>
		/// Initial translation of the body, stored as given with no validator attached.
		/// </summary>
		[Scriptable]
		[DataMember]
		public Direction3D Translation 
		{
			get => translation;
			set => translation = value;
		}
			
		#endregion
				
		#region Validator for DataMember InitialRoll

		/// <summary>
		/// InitialRoll and the pitch and yaw angles below are plain stored angles with no validator
		/// or gating attribute.
		/// </summary>
		[Scriptable]
		[DataMember]
		public Angle InitialRoll
        {
            get => initialRoll;
            set => initialRoll = value;
        }
			
		#endregion
		
		#region Validator for DataMember InitialPitch

		[Scriptable]
		[DataMember]
		public Angle InitialPitch
        {
            get => initialPitch;
            set => initialPitch = value;
        }
			
		#endregion

        #region Validator for DataMember InitialYaw

		[Scriptable]
		[DataMember]
		public Angle InitialYaw
        {
            get => initialYaw;
            set => initialYaw = value;
        }
			
		#endregion

        #region Validator for DataMember InitialSurgeVelocity

		/// <summary>
		/// The three translational velocities use Velocity, while the rotational ones further down
		/// use AngularFrequency; keep the quantity types matched when adding a degree of freedom.
		/// </summary>
		[Scriptable]
		[DataMember]
		public Velocity InitialSurgeVelocity
        {
            get => initialSurgeVelocity;
            set => initialSurgeVelocity = value;
        }
			
		#endregion

        #region Validator for DataMember InitialSwayVelocity

		[Scriptable]
		[DataMember]
		public Velocity InitialSwayVelocity
        {
            get => initialSwayVelocity;
            set => initialSwayVelocity = value;
        }
			
		#endregion

        #region Validator for DataMember InitialHeaveVelocity

		[Scriptable]
		[DataMember]
		public Velocity InitialHeaveVelocity
        {
            get => initialHeaveVelocity;
            set => initialHeaveVelocity = value;
        }
			
		#endregion

        #region Validator for DataMember InitialRollVelocity

		/// <summary>
		/// Rotational initial velocities are typed as AngularFrequency, matching the angle-per-time
		/// dimension.
		/// </summary>
		[Scriptable]
		[DataMember]
		public AngularFrequency InitialRollVelocity
        {
            get => initialRollVelocity;
            set => initialRollVelocity = value;
        }
			
		#endregion

        #region Validator for DataMember InitialPitchVelocity

		[Scriptable]
		[DataMember]
		public AngularFrequency InitialPitchVelocity
        {
            get => initialPitchVelocity;
            set => initialPitchVelocity = value;
        }
			
		#endregion

        #region Validator for DataMember InitialYawVelocity

		[Scriptable]
		[DataMember]
		public AngularFrequency InitialYawVelocity
        {
            get => initialYawVelocity;
            set => initialYawVelocity = value;
        }
			
		#endregion

        #region Validator for DataMember PatchContinuity

		/// <summary>
		/// Always visible and enabled, starting as true, with no validator attached.
		/// </summary>
		[Scriptable]
		[DataMember]
		public bool PatchContinuity { get; set; } = true;

		#endregion

		#region Validator for DataMember IntegrationMethodType

		[Scriptable]
		[DataMember]
		public Wasim.WasimAnalysisOptions.IntegrationMethodType IntegrationMethodType
        {
            get => integrationMethodType;
            set => integrationMethodType = value;
        }
			
		#endregion

		#region Validator for DataMember LinearizationMethod

		/// <summary>
		/// ValidateLinearizationMethod runs on this value, and ValidateAlgorithmAnalysisType checks
		/// the next one.
		/// </summary>
		[Scriptable]
		[DataMember]
		[ValidationMethod(nameof(ValidateLinearizationMethod))]
		public Wasim.WasimAnalysisOptions.LinearizationMethod LinearizationMethod
        {
            get => linearizationMethod;
            set => linearizationMethod = value;
        }

		#endregion

		#region Validator for DataMember AlgorithmAnalysisType

		/// <summary>
		/// The analysis type chosen here drives IsNonlinearAnalysisType, which gates
		/// IncludeQuadraticTermsInBernoulliEquation.
		/// </summary>
		[Scriptable]
		[DataMember]
		[ValidationMethod(nameof(ValidateAlgorithmAnalysisType))]
		public Wasim.WasimAnalysisOptions.AlgorithmAnalysisType AlgorithmAnalysisType
        {
            get => algorithmAnalysisType;
            set => algorithmAnalysisType = value;
        }

		#endregion

        #region Validator for DataMember IncludeQuadraticTermsInBernoulliEquation

        /// <summary>
        /// Editable only for a nonlinear analysis type; ValidateQuadraticTerms checks the value,
        /// which starts as true.
        /// </summary>
        [EnableBy(nameof(IsNonlinearAnalysisType))]
        [Scriptable]
        [DataMember]
        [ValidationMethod(nameof(ValidateQuadraticTerms))]
        public bool IncludeQuadraticTermsInBernoulliEquation { get; set; } = true;

		#endregion

        #region Validator for DataMember FilterInterval

		/// <summary>
		/// An int checked against the double bound 0.0, so negative values are rejected. The
		/// default of 0 is the lowest accepted value.
		/// </summary>
		[Scriptable]
		[DataMember]
		[GreaterThanOrEqualTo(0.0)]
		public int FilterInterval { get; set; } = 0;
			
		#endregion

		#region Validator for DataMember IncludeFreeSurfaceDamping

		[Scriptable]
		[DataMember]
		[ValidationMethod(nameof(ValidateFreeSurfaceDamping))]
		public bool IncludeFreeSurfaceDamping { get; set; } = true;

		#endregion

		#region Validator for DataMember Animation

		/// <summary>
		/// Animation gates the start time, frame rate and file prefix below through EnableBy, so
		/// clearing it disables all three.
		/// </summary>
		[Scriptable]
		[DataMember]
		[ValidationMethod(nameof(ValidateAnimation))]
		public bool Animation { get; set; } = true;

		#endregion

        #region Validator for DataMember AnimationStartTime

		/// <summary>
		/// ValidateAnimationStart checks this value; it is editable only while Animation is true.
		/// </summary>
		[Scriptable]
		[EnableBy(nameof(Animation))]
		[DataMember]
		[ValidationMethod(nameof(ValidateAnimationStart))]
		public Time AnimationStartTime
        {
            get => animationStartTime;
            set => animationStartTime = value;
        }
			
		#endregion

        #region Validator for DataMember AnimationFrameRate

		/// <summary>
		/// Typed as Time rather than a rate, and GreaterThanZero rejects zero;
		/// ValidateAnimationFrameRate adds its own check.
		/// </summary>
		[Scriptable]
		[GreaterThanZero]
		[EnableBy(nameof(Animation))]
		[DataMember]
		[ValidationMethod(nameof(ValidateAnimationFrameRate))]
		public Time AnimationFrameRate 
		{
			get => animationFrameRate;
			set => animationFrameRate = value;
		}
			
		#endregion

        #region Validator for DataMember AnimationFilePrefix

		/// <summary>
		/// Has no initializer, so it stays null until the user sets it.
		/// </summary>
		[Scriptable]
		[EnableBy(nameof(Animation))]
		[DataMember]
		public string AnimationFilePrefix { get; set; }
			
		#endregion

        #region Validator for DataMember TotalForce

		[Scriptable]
		[DataMember]
		public bool TotalForce { get; set; } = true;
			
		#endregion

        #region Validator for DataMember MotionReferencePoint
		
		/// <summary>
		/// Editable only while IsMotionReferencePointEnabled holds; the point is stored as given
		/// with no validator.
		/// </summary>
		[Scriptable]
		[DataMember]
		[EnableBy(nameof(IsMotionReferencePointEnabled))]
		public Position3D MotionReferencePoint
        {
            get => motionReferencePoint;
            set => motionReferencePoint = value;
        }
			
		#endregion

        #region Validator for DataMember RudderForce

		[Scriptable]
		[DataMember]
		public bool RudderForce { get; set; } = true;
			
		#endregion

        #region Validator for DataMember AllPanelPressures

		[Scriptable]
		[DataMember]
		public bool AllPanelPressures { get; set; } = true;
			
		#endregion
		
		#region Validator for DataMember OutputLoadInterfaceFileType

		[Scriptable]
		[DataMember]
		public Wasim.WasimAnalysisOptions.OutputLoadInterfaceFileType OutputLoadInterfaceFileType
        {
            get => outputLoadInterfaceFileType;
            set => outputLoadInterfaceFileType = value;
        }

		#endregion

        #region Validator for DataMember EnableExtraParameters

		/// <summary>
		/// Controls only the visibility of ExtraParameters; it does not clear the stored text.
		/// </summary>
		[Scriptable]
		[DataMember]
		public bool EnableExtraParameters { get; set; } = true;
			
		#endregion

        #region Validator for DataMember ExtraParameters

		/// <summary>
		/// A free-form string with no initializer and no validator, so it stays null until set.
		/// Turning EnableExtraParameters off hides the value but leaves it stored.
		/// </summary>
		[Scriptable]
		[DataMember]
		[VisibleBy(nameof(EnableExtraParameters))]
		public string ExtraParameters { get; set; }
			
		#endregion

        #region Validator for DataMember EnableMotionControlSprings

		[Scriptable]
		[DataMember]
		public bool EnableMotionControlSprings { get; set; } = true;
			
		#endregion

        #region Validator for DataMember EnableRudder

		[Scriptable]
		[DataMember]
		public bool EnableRudder { get; set; } = true;

		#endregion
		
		#region Validator for DataMember EnableAuxiliaryForces

		[Scriptable]
		[DataMember]
		public bool EnableAuxiliaryForces { get; set; } = true;
		#endregion

        #region Validator for DataMember AuxiliaryForcesInputFormat

		/// <summary>
		/// Shown only when EnableAuxiliaryForcesAndStandalone holds; ValidateForceFormat checks the
		/// chosen format.
		/// </summary>
		[Scriptable]
		[DataMember]
		[ValidationMethod(nameof(ValidateForceFormat))]
		[VisibleBy(nameof(EnableAuxiliaryForcesAndStandalone))]
		public Wasim.WasimAnalysisOptions.AuxiliaryForcesInputFormat AuxiliaryForcesInputFormat
        {
            get => auxiliaryForcesInputFormat;
            set => auxiliaryForcesInputFormat = value;
        }
			
		#endregion

        #region Validator for DataMember UseInterpolate

		/// <summary>
		/// Editable only for a frequency-domain analysis, which is the reverse of the condition
		/// Duration uses; it starts as true.
		/// </summary>
		[Scriptable]
		[DataMember]
		[EnableBy(nameof(IsFrequencyDomainAnalysis))]
		public bool UseInterpolate { get; set; } = true;
        #endregion

        #endregion

        #endregion
    }
}
