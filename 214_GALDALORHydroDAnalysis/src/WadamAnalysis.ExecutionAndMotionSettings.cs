using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis.Wadam;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;

#pragma warning disable CA1822 // Mark members as static
#pragma warning disable CS0618 // ObsoleteAttribute

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Model for a Wadam analysis, including all control parameters.
    /// </summary>
    public partial class WadamAnalysis : ExecutableConcept, IInputOutputFileProvider
    {
        /// <summary>
        /// AUtility method check if we are in Data prep mode
        /// </summary>
        /// <returns>Hardcoded value depending on the type of activity</returns>
        [ScriptableAttribute(true)]
        [DataMember]
        public bool DataPreparation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return dataPreparation;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(ref dataPreparation, value, false);
            }
        }

        /// <summary>
        /// Gets or sets DataCheckOnly
        /// </summary>
        [DataMember]
        [EnableBy(nameof(DataPreparation))]
        [ScriptableAttribute(true)]
        public bool DataCheckOnly
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return dataCheckOnly;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(ref dataCheckOnly, value, false);
            }
        }

        /// <summary>
        /// Gets or sets ExecuteAnalysis
        /// </summary>
        [DataMember]
        [ScriptableAttribute(true)]
        [ValidationMethod(nameof(ValidateExecuteWadamAnalysis))]
        public bool ExecuteAnalysis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return executeAnalysis;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(ref executeAnalysis, value, false);
            }
        }

        /// <summary>
        /// Gets or sets useWadamLite
        /// </summary>
        [ValidationMethod(nameof(ValidateWadamLite))]
        [ScriptableAttribute(true)]
        [DataMember]
        public bool UseWadamLite
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.useWadamLite; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.useWadamLite, value, false); }
        }

        /// <summary>
        /// Gets or sets structureModel
        /// </summary>
        [DataMember]
        [EnableBy(nameof(LoadTransfer))]
        [ScriptableAttribute(true)]
        [ValidationMethod("ValidateStructureModel")]
        public Reference<IElementModelConcept> StructureModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return structureModel; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetReference(ref structureModel, value, false); }
        }

        /// <summary>
        /// Gets or sets seaState
        /// </summary>
        [ItemsSourceProperty(nameof(SeaStateList))]
        [DataMember]
        [DependsOn(nameof(LoadingCondition))]
        [EnableBy(nameof(IsNotMultiBodyModel))]
        [ScriptableAttribute(true)]
        [ValidationMethod(nameof(ValidateSeaState))]
        [ValidParent("Location")]
        public Reference<SeaState> SeaState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return seaState; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetReference(ref seaState, value, false); }
        }

        /// <summary>
        /// Gets or sets discardMorisonModel
        /// </summary>
        [DataMember]
        [ScriptableAttribute(true)]
        [ValidationMethod(nameof(ValidateDiscardMorisonModel))]
        public bool DiscardMorisonModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.discardMorisonModel; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.discardMorisonModel, value, false); }
        }

        /// <summary>
        /// Validates useRollGZCurve
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateUseRollGZCurve(string propertyName, object value)
        {
            // Always succeeds, so no value of the checked property can produce a validation error
            // here.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates linearizationMaxNoIterations
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateLinearizationMaxNoIterations(string propertyName, object value)
        {
            // Returns Success for every input, including null or out-of-range values.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates maximumRollAngleItems
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateMaximumRollAngleItems(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates dragVelocity
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateDragVelocity(string propertyName, object value)
        {
            // Always succeeds. Any range checks on DragVelocity come only from its other
            // attributes and bindings.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Gets or sets hydroModelBoundaryType
        /// </summary>
        [ValidationMethod(nameof(ValidateHydroModelBoundaryType))]
        [ScriptableAttribute(true)]
        [EnableBy(nameof(IsNotMultiBodyModel))]
        [DataMember]
        public BoundaryType HydroModelBoundaryType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.hydroModelBoundaryType; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.hydroModelBoundaryType, value, false); }
        }

        /// <summary>
        /// Gets or sets freeSurge
        /// </summary>
        [DataMember]
        [ScriptableAttribute(true)]
        [VisibleBy(nameof(IsSpecifyFreeModes))]
        public bool FreeSurge
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.freeSurge; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.freeSurge, value, false); }
        }

        /// <summary>
        /// Gets or sets freeSway
        /// </summary>
        [DataMember]
        [ScriptableAttribute(true)]
        [VisibleBy(nameof(IsSpecifyFreeModes))]
        public bool FreeSway
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.freeSway; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.freeSway, value, false); }
        }

        /// <summary>
        /// Gets or sets freeHeave
        /// </summary>
        [VisibleBy(nameof(IsSpecifyFreeModes))]
        [DataMember]
        [ScriptableAttribute(true)]
        public bool FreeHeave
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.freeHeave; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.freeHeave, value, false); }
        }

        /// <summary>
        /// Gets or sets freeRoll
        /// </summary>
        [DataMember]
        [ScriptableAttribute(true)]
        [VisibleBy(nameof(IsSpecifyFreeModes))]
        public bool FreeRoll
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.freeRoll; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.freeRoll, value, false); }
        }

        /// <summary>
        /// Gets or sets freePitch
        /// </summary>
        [DataMember]
        [ScriptableAttribute(true)]
        [VisibleBy(nameof(IsSpecifyFreeModes))]
        public bool FreePitch
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.freePitch; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.freePitch, value, false); }
        }

        /// <summary>
        /// Gets or sets freeYaw
        /// </summary>
        [DataMember]
        [ScriptableAttribute(true)]
        [VisibleBy(nameof(IsSpecifyFreeModes))]
        public bool FreeYaw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.freeYaw; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.freeYaw, value, false); }
        }

        /// <summary>
        /// Gets or sets toleranceWaterline
        /// </summary>
        [GreaterThanZero]
        [ValidNumber]
        [ScriptableAttribute(true)]
        [DataMember]
        public QuantityTypes.Fraction ToleranceWaterline
        {
            // GreaterThanZero and ValidNumber apply to the value read from toleranceWaterline.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.toleranceWaterline; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.toleranceWaterline, value, false); }
        }

        /// <summary>
        /// Gets or sets toleranceCOG
        /// </summary>
        [DataMember]
        [ScriptableAttribute(true)]
        [ValidNumber]
        [GreaterThanZero]
        public QuantityTypes.Fraction ToleranceCOG
        {
            // Same rule as ToleranceWaterline. The COG tolerance must be a valid number above
            // zero.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.toleranceCOG; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.toleranceCOG, value, false); }
        }

        /// <summary>
        /// Gets or sets characteristicLength
        /// </summary>
        [GreaterThanZero]
        [ScriptableAttribute(true)]
        [ValidNumber]
        [DataMember]
        public QuantityTypes.Length CharacteristicLength
        {
            // Must be a valid length above zero.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.characteristicLength; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.characteristicLength, value, false); }
        }

        /// <summary>
        /// Gets or sets MotionReferencePointType
        /// </summary>
        [DataMember]
        [ScriptableAttribute(true)]
        [ValidationMethod(nameof(ValidateMotionReferencePointType))]
        [EnableBy(nameof(IsNotMultiBodyModel))]
        public MotionReferencePointType MotionReferencePointType
        {
            // When this is InputSystemCoordinates, MotionReferencePoint becomes enabled through
            // its EnableBy binding.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.motionReferencePointType; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.motionReferencePointType, value, false); }
        }

        /// <summary>
        /// Gets or sets MotionReferencePoint
        /// </summary>
        [EnableBy(nameof(MotionReferencePointType), MotionReferencePointType.InputSystemCoordinates)]
        [ScriptableAttribute(true)]
        [DataMember]
        public Position3D MotionReferencePoint
        {
            // Only enabled when MotionReferencePointType equals InputSystemCoordinates.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.motionReferencePoint; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.motionReferencePoint, value, false); }
        }

        /// <summary>
        /// Gets or sets UseMorisonModel
        /// </summary>
        [ValidationMethod(nameof(ValidateUseMorisonModel))]
        [ScriptableAttribute(true)]
        [DataMember]
        public bool UseMorisonModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.useMorisonModel; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.useMorisonModel, value, false); }
        }

        /// <summary>
        /// Gets or sets DragMethod
        /// </summary>
        [ValidationMethod(nameof(ValidateDragMethod))]
        [ScriptableAttribute(true)]
        [VisibleBy(nameof(UseMorisonModel))]
        [DataMember]
        public DragMethod DragMethod
        {
            // Visible only while UseMorisonModel is true.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.dragMethod; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.dragMethod, value, false); }
        }

        /// <summary>
        /// Gets or sets NonlinearDragMethod
        /// </summary>
        [EnableBy(nameof(IsNonlinearDragMethodEnabled))]
        [ScriptableAttribute(true)]
        [VisibleBy(nameof(UseMorisonModel))]
        [DataMember]
        public NonlinearDragMethod NonlinearDragMethod
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.nonlinearDragMethod; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.nonlinearDragMethod, value, false); }
        }

        /// <summary>
        /// Gets or sets DragVelocity
        /// </summary>
        [ScriptableAttribute(true)]
        [EnableBy(nameof(IsDragVelocityEnabled))]
        [ValidationMethod(nameof(ValidateDragVelocity))]
        [VisibleBy(nameof(UseMorisonModel))]
        [DataMember]
        public QuantityTypes.Velocity DragVelocity
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.dragVelocity; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.dragVelocity, value, false); }
        }

        /// <summary>
        /// Gets or sets MinFreqSum
        /// </summary>
        [DataMember]
        [ValidationMethod(nameof(ValidateMinFreqSum))]
        [ScriptableAttribute(true)]
        [EnableBy(nameof(IsSelectedSumEnabled))]
        public QuantityTypes.Frequency MinFreqSum
        {
            // The second-order sum limits MinFreqSum and MaxDirSum are enabled together by
            // IsSelectedSumEnabled.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.minFreqSum; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.minFreqSum, value, false); }
        }

        /// <summary>
        /// Gets or sets MaxDirSum
        /// </summary>
        [DataMember]
        [ValidationMethod(nameof(ValidateMaxDirSum))]
        [ScriptableAttribute(true)]
        [EnableBy(nameof(IsSelectedSumEnabled))]
        public QuantityTypes.Angle MaxDirSum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.maxDirSum; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.maxDirSum, value, false); }
        }

        /// <summary>
        /// Gets or sets MaxFreqDiff
        /// </summary>
        [DataMember]
        [ScriptableAttribute(true)]
        [EnableBy(nameof(IsSelectedDiffEnabled))]
        [ValidationMethod(nameof(ValidateMaxFreqDiff))]
        public QuantityTypes.Frequency MaxFreqDiff
        {
            // The difference limits MaxFreqDiff and MaxDirDiff share the IsSelectedDiffEnabled
            // switch.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.maxFreqDiff; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.maxFreqDiff, value, false); }
        }

        /// <summary>
        /// Gets or sets MaxDirDiff
        /// </summary>
        [DataMember]
        [EnableBy(nameof(IsSelectedDiffEnabled))]
        [ValidationMethod(nameof(ValidateMaxDirDiff))]
        [ScriptableAttribute(true)]
        public QuantityTypes.Angle MaxDirDiff
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.maxDirDiff; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.maxDirDiff, value, false); }
        }

        /// <summary>
        /// Gets or sets TranslationalConvergenceCriteria
        /// </summary>
        [DataMember]
        [ValidationMethod("ValidateTranslationalConvergenceCriteria")]
        [ScriptableAttribute(true)]
        [EnableBy(nameof(IsTranslationalConvergenceCriteriaEnabled))]
        public QuantityTypes.Fraction TranslationalConvergenceCriteria
        {
            // The translational criterion is enabled by IsTranslationalConvergenceCriteriaEnabled,
            // while the rotational one below is enabled by IsLinearizationParameterEnabled. Their
            // validators are referenced by string literal rather than nameof, so renaming a method
            // would not be caught at compile time.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.translationalConvergenceCriteria; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.translationalConvergenceCriteria, value, false); }
        }

        /// <summary>
        /// Gets or sets RotationalConvergenceCriteria
        /// </summary>
        [DataMember]
        [EnableBy(nameof(IsLinearizationParameterEnabled))]
        [ScriptableAttribute(true)]
        [ValidationMethod("ValidateRotationalConvergenceCriteria")]
        public QuantityTypes.Fraction RotationalConvergenceCriteria
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.rotationalConvergenceCriteria; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ref this.rotationalConvergenceCriteria, value, false); }
        }

        /// <summary>
        /// Validates useGlobalQuadraticCoefficients
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateUseGlobalQuadraticCoefficients(string propertyName, object value)
        {
            // Always succeeds for any property name and value.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates velocityForRollDamping
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateVelocityForRollDamping(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates dragMethod
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateDragMethod(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates saveRestartFileName
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateSaveRestartFileName(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates saveRestart
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateSaveRestart(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates includeDynamicsOfInternalFluid
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateIncludeDynamicsOfInternalFluid(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates removeIrregularFrequencies
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateRemoveIrregularFrequencies(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates useDampingSheets
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateUseDampingSheets(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates environmentCondition
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateEnvironmentCondition(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates useFreeSurfaceIntegral
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateUseFreeSurfaceIntegral(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates MotionReferencePointType
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateMotionReferencePointType(string propertyName, object value)
        {
            // Always succeeds, so no boundary choice of MotionReferencePointType is rejected here.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates the sea state (implicit validation)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateSeaState(string propertyName, object value)
        {
            // Returns Success even when SeaState is null, which its getter always returns.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates waveDriftDamping
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateWaveDriftDamping(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates includeForwardSpeed
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateIncludeForwardSpeed(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates includePressureIntegration
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateIncludePressureIntegration(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates useControlSurface
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateUseControlSurface(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates controlSurfaceVerticalDrift
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateControlSurfaceVerticalDrift(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates includeBiDirectionalWaves
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateIncludeBiDirectionalWaves(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validating the input combinations of "includePressureIntegration && includeForwardSpeed && waveDriftDamping".
        /// The combination is not allowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidatePressureIntegrationWithWddOrForwardSpeed()
        {
            // Although the summary describes a forbidden combination, this body never inspects the
            // flags and always returns Success.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validating the combination of waveDriftDamping && includeForwardSpeed
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateWddWithForwardSpeed()
        {
            // Always returns Success without reading any flags.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates that the parent directory for a relative file name exists.
        /// </summary>
        /// <param name="propertyName">
        /// The name of the property which contains the relative file name.
        /// </param>
        /// <param name="value">
        /// This parameter is not used in this method. It is only included because the method must have the
        /// appropriate signature.
        /// </param>
        /// <returns>ValidationResult object.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateDirectory(string propertyName, object value)
        {
            // Neither propertyName nor value is read, and no directory lookup happens here. The
            // result is always Success.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates values for detailedPressureComponents
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateDetailedPressureComponents(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validation for frequency sets with SUM type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateFrequencySetTypeSum(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validation for frequency sets with DIFFERENCE type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateFrequencySetTypeDiff(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validation for limitingFrequenciesAddedMass.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateLimitingFrequenciesAddedMass(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validation for <see cref="MinFreqSum"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateMinFreqSum(string propertyName, object value)
        {
            // Always succeeds for MinFreqSum, including zero or negative frequencies.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validation for <see cref="MaxFreqDiff"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateMaxFreqDiff(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validation for <see cref="MaxDirSum"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateMaxDirSum(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validation for <see cref="MaxDirDiff"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateMaxDirDiff(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validation for <see cref="FrequencySet.MinFrequency"/> and <see cref="FrequencySet.MaxFrequency"/>
        /// of all SUM type frequency sets.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateSumFrequencies(string propertyName, object value)
        {
            // Always Success, so ValidateSumDiffFrequencies would always be allowed to proceed if
            // it is gated on this result.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validate <paramref name="validateSumFrequencies"/> only if <see cref="ValidateSumFrequencies"/>
        /// is validated successfully. This helper method will avoid misleading validation issue
        /// about invalid SUM type limit values.
        /// </summary>
        /// <param name="validateSumFrequencies">
        /// The value indicates whether minimum frequency of difference type frequency sets should larger
        /// equal to maximum frequency of SUM type frequency sets.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateSumDiffFrequencies(bool validateSumFrequencies = false)
        {
            // The validateSumFrequencies argument is never read. Both the default false and an
            // explicit true give Success.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validation for <see cref="FrequencySet.MinFrequency"/> and <see cref="FrequencySet.MaxFrequency"/>
        /// of all DIFFERENCE type frequency sets.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateDiffFrequencies(string propertyName, object value)
        {
            // Always succeeds for every DIFFERENCE type frequency set.
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates secondOrderPressureInFluid
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateSecondOrderPressureInFluid(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Validates secondOrderWaveElevation
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ValidationResult ValidateSecondOrderWaveElevation(string propertyName, object value)
        {
            return ValidationResult.Success;
        }
    }
}
