using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using OBBEBEX.Sigma.ConceptCore;
using OBBEBEX.Sigma.ConceptCore.ConceptModel;
using OBBEBEX.Sigma.ConceptCore.Reporting;

using OBBEBEX.Sesam.Commons.IO;
using OBBEBEX.Sesam.Commons.IO.NET;
using OBBEBEX.Sesam.Commons;

using GALDALOR.Commons.ModelCore;
using OBBEBEX.One.TaskExecution.ExecutionModel;

using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.ConceptModel.Executables;
using GALDALOR.Sesam.Commons.ConceptCore.ConceptModel.PropertyValidation;
using GALDALOR.Sesam.Commons.ConceptCore.ConceptModel.UnitConversion;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using GALDALOR.Sigma.Workbench.UI;

using GALDALOR.HydroD.Analysis.Wasim;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.Core.HydroData;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.HydroD.Environment;

namespace GALDALOR.HydroD.Analysis
{
	/// <summary>
	/// This class establishes a WaSIM Solve Analysis
	/// </summary>
	/// <remarks>
	/// <para>
	/// For additional information review the following documentation:
	/// </para>
	/// 
	/// <para>
	/// <list type="bullet">
	/// <item>
	/// <description>
	/// \HydroCommands\Doc\WaSIM %Solve.docx
	/// </description>
	/// </item>
	/// 
	/// <item>
	/// <description>
	/// \HydroCommands\Source\HydroCommands\HydroCommands\WasimSolveExecutableDefinition.cs
	/// </description>
	/// </item>
	/// 
	/// <item>
	/// <description>
	/// \HydroCommands\Source\HydroCommands\HydroCommands\WasimSolveAnalysisPostprocessor.cs	
	/// </description>
	/// </item>
	/// <item>
	/// <description>
	/// \HydroAnalysis\Source\HydroAnalysis\WasimSolveAnalysis.cs
	/// </description>
	/// </item>
	/// <item>
	/// <description>
	/// \HydroAnalysis\Source\HydroAnalysis\WasimSolveAnalysisComponent.cs
	/// </description>
	/// </item>
	/// <item>
	/// <description>
	/// \HydroAnalysis\Source\Analysis\Wasim\*
	/// </description>
	/// </item>
	/// </list>
	/// </para>
	/// </remarks>
	[RequiredParent(typeof(AnalysesFolder), typeof(CompositeActivity))]
	[AllowSubFolder]
	[ExecutionRequiresLicence(new[] { "HydroD", "WIND" }, false)]
	public partial class WasimSolveAnalysis : CompositeExecutableConcept, IExecutableByCommand, IInputOutputFileProvider, IWorkflowChildConcept, IPlottable, IPlottableDataSourceProvider, IOpenable
	{
		/// <summary>
		/// Triggered when a reference has been Changed
		/// <param name="source">The analysis that references changed</param>		
		/// </summary>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            // When the referenced source changes so that this analysis no longer matches the
            // WADAM-source condition, the dependency is forced and the pressure reconstruction
            // source is cleared, so no stale link survives the change.
            RelationalObject.ForceDependentModelException(source, this.IsPressureReconstructionSourceAnalysisWadamAnalysis, () =>
            {
                // Clearing the reference here means
                // IsPressureReconstructionSourceAnalysisWadamAnalysis becomes false afterwards,
                // since null is never a WadamAnalysis.
                PressureReconstructionSourceAnalysis = null;
            });                                        
        }

		/// <summary>
		/// Gets the Hydromodel if defined via the ReferencedHydroModel property
		/// </summary>
		/// <returns>The referenced hydromodel or null</returns>
		public HydroModel GetHydroModel()
		{
			if (ReferencedHydroModelModelSlot == null)
			{
				return null;
			}
			else
			{
				return ReferencedHydroModelModelSlot.Referee as HydroModel;
			}
		}

		/// <summary>
		/// Get the Loading condition if defined via ReferencedLoadingCondition property 
		/// </summary>
		/// <returns>The referenced Loading condition, or Null</returns>
		public LoadingCondition GetLoadingCondition()
		{
			if (ReferencedLoadingConditionModelSlot == null)
			{
				return null;
			}
			else
			{
				return ReferencedLoadingConditionModelSlot.Referee as LoadingCondition;
			}
		}

		/// <summary>
		/// Gets the Morison model if defiend via the ReferencedMorisonModel property  
		/// </summary>
		/// <returns>Returns the referenced morison model, or null</returns>
		public MorisonModel GetMorisonModel()
		{			
			return null;
		}

		/// <summary>
		/// Gets the depth as text
		/// </summary>
		[XmlIgnore]
		[ValidationMethod("ValidateWaterDepth")]
        public string Depth
        {
			get {
				// Each of these modes makes the depth text irrelevant, so null is returned and the
				// field shows nothing; the order of the checks does not matter because any single
				// true flag ends the getter.
				if (GenerateToptableOnly
				|| IsPreprocessOnlyAndUsingShortRestartFileConvention()
				||IsPressureReconstructionSingleRunMode
				||IsAnalysisDefinedWithoutWasimSetupAnalysis
				||IsFloatingAnalysisType
				||GenerateWasimMotionSeries
				||GenerateWasimLoadSeries
				)
                {
                    return null;
                }
				
				// Without a referenced hydro model the stored "Depth" string is shown as entered,
				// so a value typed by the user is kept when no model supplies one.
				HydroModel hydroModel = GetHydroModel();
				if(  hydroModel == null )
				{
					return PropertyUtils.GetString(this as DataObject, "Depth");
				}

                // GetMorisonModel always returns null, so this branch is never taken and, with a
                // hydro model present, the water density text from RhoEnvironment is what the
                // getter returns.
                MorisonModel morisonModel = GetMorisonModel();
                if (IsHydroModelSelected && morisonModel != null)
                {
                    return MeasurementUnit.mWaterHeadToN_Per_m2(morisonModel.Depth, out double _).ToString();
                }
                // Formatted with GetFormatProvider so the text follows the same number format as
                // the rest of the analysis input.
                return RhoEnvironment.WaterDensity.ToString(GetFormatProvider());              
            }
        }
		
		/// <summary>
		/// Gets the depth as double
		/// </summary>
		/// <returns>the depth</returns>
		public double GetDepth()
		{
			// MaxDepth is the fallback; every later branch may replace it, and the last assignment
			// reached wins.
			double depth = MaxDepth;

            // In pressure reconstruction single-run mode the stored MaxDepth is returned unchanged
            // and no model is consulted.
            if (IsPressureReconstructionSingleRunMode)
			{
				return depth;
			}

			HydroModel hydroModel = GetHydroModel();
            MorisonModel morisonModel = GetMorisonModel();

            if (hydroModel != null)
			{
				// A referenced loading condition short-circuits the method: its water density is
				// converted from kg/m3 to N/m3 and returned directly, skipping the Morison and
				// environment steps below.
				if (ReferencedLoadingCondition != null)
				{
					return  MeasurementUnit.kg_Per_m3ToN_Per_m3(ReferencedLoadingCondition.LoadingCondition.WaterDensity);
				}
				else
				{				
					// The second output of the conversion is not used; only the converted water
					// depth is kept, and the environment step below may still overwrite it.
					double value;
					depth = MeasurementUnit.mWaterHeadToN_Per_m2(hydroModel.WaterDepth, out value);
				}
			}

            //Wasim always leaves the ReferencedLoadingCondition null, so that it always gets the water density value 
            //from the Morison Model (if selected) or the default value otherwise.
            if (IsHydroModelSelected && morisonModel != null)
            {
                // GetMorisonModel always returns null, so this assignment is never reached and
                // control always goes to the environment branch.
                depth = MeasurementUnit.mWaterHeadToN_Per_m2(morisonModel.Depth, out double _);
            }
            else
            {
                // With no environment model the null-coalescing keeps the value from the earlier
                // steps, so MaxDepth or the hydro-model value survives.
                var env = GetEnvironmentModel();

                // When an environment model exists its water density overwrites whatever the
                // hydro-model step produced, so that earlier result is only kept when env is null.
                depth = env?.RhoEnvironment.WaterDensity ?? depth;
            }                       

            return depth;
		}

		/// <summary>
		/// Gets the gravity
		/// </summary>
		/// <returns>The gravity if given in one of the models, otherwise default gravity</returns>
		public double GetGravity()
		{            
			// The analysis' own Gravity is the default; a referenced hydro model overrides it.
			double gravity = Gravity;

			HydroModel hydroModel = GetHydroModel();
            MorisonModel morisonModel = GetMorisonModel();

            if (hydroModel != null)
			{
				gravity = hydroModel.Gravity;
			}

            // GetMorisonModel always returns null, so the hydro model gravity, or the default, is
            // what is returned.
            if (IsHydroModelSelected && morisonModel !=null)
            {
                gravity = morisonModel.Gravity;
            }
            return gravity;
		}

		/// <summary>
		/// Gets the depth type
		/// </summary>
		/// <returns>returns the value from morison model or null</returns>
		public WasimAnalysisOptions.DepthType? GetDepthType()
		{
            MorisonModel morisonModel = GetMorisonModel();
            // Null means no Morison model defines the depth type; since GetMorisonModel always
            // returns null this currently always returns null.
            return morisonModel == null ? (WasimAnalysisOptions.DepthType?)null : (WasimAnalysisOptions.DepthType)morisonModel.DepthType;
		}
		
		/// <summary>
		/// Indicates whether the analysis is a WADAM analysis or not
		/// </summary>
		public bool IsPressureReconstructionSourceAnalysisWadamAnalysis
		{
			// False when no source analysis is set, because null never matches the type test.
			get { return PressureReconstructionSourceAnalysis is WadamAnalysis; }
		}

		/// <summary>
		/// Gets the referenced motion point
		/// </summary>
		/// <returns>The Referenced motion point position</returns>
		public Position3D GetInputSystemMotionReferencePoint()
		{
			return MotionReferencePoint;
		}


		/// <summary>
		/// Gets the hydromodel as text, i.e the filename of the model
		/// </summary>
		[ValidationMethod("ValidateHydroModel")]
        [XmlIgnore] //Because serialized as ReferencedHydroModel
        [VisibleBy("IsReferencedHydroModelVisible", false)]
        public string HydroModel
        {
			// Shows only the referenced model's name; the reference itself is what gets
			// serialized, through ReferencedHydroModel.
			get { return PropertyUtils.GetReferenceableName(this as DataObject, "ReferencedHydroModel"); }			 
        }

        /// <summary>
        /// Reference to a Hydro Model
        /// </summary>
        [DataMember]
        [ScriptableAttribute(true)]
        [VisibleBy("IsReferencedHydroModelVisible")]
        [ValidationMethod("ValidateReferencedHydroModel")]        
        public Reference<HydroModel> ReferencedHydroModel
        {
			get { return ReferencedHydroModelModelSlot; }
			set { ReferencedHydroModelModelSlot = value; }
        }

        /// <summary>
        /// Returns true if HydroModel is selected
        /// </summary>
        public bool IsHydroModelSelected
        {
            // This tests the reference wrapper, not whether it resolves to a HydroModel;
            // GetHydroModel can still return null when the referee is not a HydroModel.
            get { return (ReferencedHydroModel != null); }
        }

        /// <summary>
        /// Indicates whether the ReferencedHydroModel is visible - used only for XAML
        /// </summary>
        public bool IsReferencedHydroModelVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether the ReferencedLoadingCondition is visible - used only for XAML
        /// </summary>
        public bool IsReferencedLoadingConditionVisible
        {
            get { return true; }
        }

		/// <summary>
		/// Reference to a Loading Condition
		/// </summary>
		[DataMember]
        [ScriptableAttribute(true)]
        [VisibleBy("IsReferencedLoadingConditionVisible")]
        [RequiredReference("IsHydroModelSelected")]
        [ItemsSourceProperty("LoadingConditionList")]
        [DependsOn("ReferencedHydroModel")]		
		public Reference<LoadingCondition> ReferencedLoadingCondition
		{
			get { return ReferencedLoadingConditionModelSlot; }
			set { ReferencedLoadingConditionModelSlot = value; }
		}
		
		///  <summary>
		/// Gets LoadingConditionList of LoadingConditions in RefecedModel
		///  </summary>
        [Browsable(false)]
		public IEnumerable<LoadingCondition> LoadingConditionList
        {
            get
            {
				HydroModel hydroModel = GetHydroModel();

                if (hydroModel == null)
                {
					// Null rather than an empty list, so the items source of
					// ReferencedLoadingCondition is empty whenever no hydro model is referenced.
					return null;
                }

				return hydroModel.LoadingConditionList;
            }
        }	

        /// <summary>
        /// Verifies that loading conditions is valid if there is any
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
		private void OnHydroModelChanged(Reference<HydroModel> oldValue, Reference<HydroModel> newValue)
		{						
			// A loading condition belongs to one hydro model, so it is dropped whenever the model
			// reference actually changes; setting the same reference again keeps it.
			if (!DataObject.Equals(oldValue, newValue))
			{
				ReferencedLoadingCondition = null;				
			}
		}
		
		
		/// <summary>
		/// Gets the ReferencedLoadingCondition as text, i.e the name or filename of the loadingcondition
		/// </summary>
		[XmlIgnore] //Because serialized as ReferencedLoadingCondition
        [VisibleBy("IsReferencedLoadingConditionVisible", false)]
		public string LoadingCondition
        {
			get { return PropertyUtils.GetReferenceableName(this as DataObject, "ReferencedLoadingCondition"); }
        }
		
	
		#region Analysis Input Section properties
				
		/// <summary>
		/// Returns a list that can be used as ItemsSource for a pressure reconstruction analysis
		/// </summary>
		[Browsable(false)]
		public IEnumerable<IExecutable> PressureReconstructionSourceAnalysesList
		{			
			get 
			{
				// Only WADAM and WaSIM Solve analyses can serve as a pressure reconstruction
				// source.
				bool selectable(IExecutable exec) => exec is WadamAnalysis || exec is WasimSolveAnalysis;
				
				// Sorted by display name in descending order, so the list shown to the user runs
				// from Z to A.
				return GetAnalysesList(this, false, selectable).OrderByDescending(s => s.DisplayName);			   
			}
		}

        #endregion		

	
		#region WASIM Solve Parameters Section properties
		
		/// <summary>
		/// Gets the additional periods specified by the user
		/// </summary>
		[ScriptableAttribute(true)]
		[ValidationMethod("ValidateAdditionalPeriods")]
        [VisibleBy("IsAdditionalPeriodsEnabled")]
        public RelationalList<AdditionalPeriodItem> AdditionalPeriods
		{
			get { return AdditionalPeriodsSlot; }
		}		
		

		#endregion
				
		#region Methods and Properties to activate properties set

		/// <summary>
		/// Returns true if either of the input condition option is irregular time condition
		/// </summary>
        [XmlIgnore]
		public bool IsUsingIrregularTimeCondition
		{
			get
			{
				return IsWaveConditionIrregular || IsCurrentConditionIrregular || IsWindConditionIrregular;
			}
		}
		
		/// <summary>
		/// True if WaveConditionOption=InputWaveElevationFile is selected
		/// </summary>


        [XmlIgnore]
        public bool IsUsingWaveElevationFromFile
		{
			// Requires all wave conditions to be irregular as well as the file format; an
			// elevation file selected under a regular condition does not count.
			get { return IsUsingAllWaveConditionIrregular && WaveInputFileFormat == WaveInputFileFormatOpts.InputWaveElevationFile; }
		}

		/// <summary>
		/// True if all of the wave switches are obtained from irregular time condition
		/// </summary>
        [XmlIgnore]
        public bool AreIrregularTimeConditionPropertiesVisible
		{
			get { return IsAllWaveConditionIrregular; }
		}

		/// <summary>
		/// True if analysis is frequency domain analysis
		/// </summary>
        [XmlIgnore]
        public bool IsFrequencyDomainAnalysis
        {
            get { return AnalysisDomainType == SolutionDomainType.FrequencyDomain;				            }
        }

		/// <summary>
		/// True if wave condition type is set to FrequencyDomainCondition
		/// </summary>
        [XmlIgnore]
		public bool IsUsingFrequencyDomainCondition
        {
			get { return WaveConditionOption == WaveInputType.FrequencyDomainCondition; }
        }

		/// <summary>
		/// True if the frequency domain condition properties are to be shown
		/// </summary>
        [XmlIgnore]
		public bool AreFrequencyDomainConditionPropertiesVisible
        {
			get { return IsUsingFrequencyDomainCondition; }
        }

		/// <summary>
		/// True if using FrequencyDomainCondition wilt forced oscillations and added resistance is on
		/// </summary>
        [XmlIgnore]
        public bool IsUsingFrequencyDomainWithAddedResistanceAndNoForcedOscillation
        {
			get { return IsUsingFrequencyDomainCondition && IsUsingAdditionalResistanceInFrequencyDomainCondition; }
        }

		/// <summary>
		/// True if FrequencyDomainCondition is on and SolutionDomainType=FrequencyDomain
		/// </summary>
        [XmlIgnore]
        public bool IsFrequencyDomainAnalysisAndAllPanelPressure
        {
			get { return IsFrequencyDomainAnalysis && IsWaveConditionFrequencyDomainCondition; }
        }

		/// <summary>
		/// Enable/disable interpolation settings
		/// </summary>
        [XmlIgnore]
        public bool IsInterpolationNumberOfFrequenciesEnabled
        {
			// Frequency interpolation does not apply to prescribed motions, even when a frequency
			// domain condition is used.
			get { return IsUsingFrequencyDomainCondition && !IsPrescribedMotionsAnalysisType; }
        }

		/// <summary>
		/// Enables/disables AdditionalPeriodsSlot property
		/// </summary>
        [XmlIgnore]
        public bool IsAdditionalPeriodsEnabled
        {
            get { return IsUsingIrregularTimeCondition; }
        }

		/// <summary>
		/// Enables/disables the GenerateOneRunPeriodAlgorithm property
		/// </summary>
        [XmlIgnore]
        public bool IsGenerateOneRunPeriodAlgorithmEnabled
        {
			get { return !IsUsingCalmSea; }
        }

		/// <summary>
		/// Enables/disables the ExecuteInParallel property
		/// </summary>
        [XmlIgnore]
        public bool IsExecuteInParallelEnabled
        {
			// This condition is kept identical to IsWasimSolveTypeEnabled, so both properties
			// switch on and off together.
			get { return IsUsingCalmSea || IsUsingRegularWaveSet || IsUsingStreamFunction || IsUsingWaveElevationFromFile; }
        }

		/// <summary>
		/// Enables/disables the SmoothStartUp property
		/// </summary>
        [XmlIgnore]
        public bool IsSmoothStartUpEnabled
        {
			get { return !IsUsingCalmSea; }
        }

		/// <summary>
		/// Enables/disables the WasimSolveType property
		/// </summary>
        [XmlIgnore]
        public bool IsWasimSolveTypeEnabled
		{
			get {return IsUsingCalmSea || IsUsingRegularWaveSet || IsUsingStreamFunction || IsUsingWaveElevationFromFile; }
        }

		/// <summary>
		/// Enables/disables WaveAmplitude property
		/// </summary>
		[XmlIgnore]
		public bool IsWaveAmplitudeEnabled
		{
			// A regular wave set in standalone mode enables the amplitude only when water
			// excitation forces are accepted; the other regular options enable it without that
			// condition.
			get { return IsUsingCalmSea || IsUsingStreamFunction || IsUsingRegularWaveSet || (IsUsingRegularWaveSetAndStandalone && AcceptWaterExcitationForces); }
		}

		/// <summary>
		/// Enables/disables MinimumWavePeriod property
		/// </summary>
        [XmlIgnore]
        public bool IsMinimumWavePeriodEnabled
		{
			get { return IsUsingFrequencyDomainCondition && MaximumWaveFrequency == MaximumWaveFrequencyOptions.SpecifyHighCutoffPeriod; }
		}
		
        [XmlIgnore]
        public bool IsRegularWaveSetEnabled
        {
            get { return IsUsingRegularWaveSet || IsUsingRegularWaveSetAndStandalone; }
        }

        /// <summary>
        /// Enables/disables AcceptWaterExcitationForces and AcceptWaterInertia properties
        /// </summary>
        [XmlIgnore]
        public bool EnableAuxiliaryForcesAndStandalone
        {
            get { return IsAuxiliaryForceStandalone; }
        }

        /// <summary>
        /// The Motion reference point option should be enabled only if the attached hydromodel has one OR more
        /// turrets defined.
        ///
        /// N.B. The reference point has no impact on the waves when the analysis involved waves.
        /// </summary>
        [XmlIgnore]
        public bool IsMotionReferencePointEnabled
        {
            get
            {
                HydroModel hydroModel = GetHydroModel();
                // Enabled only when the referenced hydro model has at least one turret; with no
                // hydro model it stays disabled.
                return hydroModel != null && hydroModel.TurretList.Count() > 0;
            }
        }

		/// <summary>
		/// Enables/disables UserDefinedSeed property
		/// </summary>
        [XmlIgnore]
        public bool IsUsingRegularWaveSet
        {
			// Pressure reconstruction single-run mode counts as using a regular wave set even
			// though IsUsingRegularWaveSetAndStandalone excludes that mode.
			get { return IsUsingRegularWaveSetAndStandalone || IsPressureReconstructionSingleRunMode; }
        }
		
		/// <summary>
		/// Enables/disables UserDefinedSeed property
		/// </summary>
		[XmlIgnore]
		public bool IsUsingWaveComponentsFromFile
		{			
			get { return IsUsingRegularWaveSetFromFile || IsPressureReconstructionSingleRunMode; }			 
		}
		
		[XmlIgnore]
		public bool IsUsingRegularWaveSetAndStandalone
		{
			// Excludes single-run mode, so this flag and IsPressureReconstructionSingleRunMode are
			// never true together.
			get { return IsUsingAllWaveConditionRegular && !IsPressureReconstructionSingleRunMode; }
		}


		/// <summary>
		/// True if RegularWaveInputType is calm sea
		/// </summary>
        [XmlIgnore]
        public bool IsUsingCalmSea
		{
			get { return IsUsingAllWaveConditionRegular && RegularWaveInputType == RegularWaveInputTypeOpts.CalmSea; }
		}

		/// <summary>
		/// True if RegularWaveInputType is stream function
		/// </summary>
        [XmlIgnore]
        public bool IsUsingStreamFunction
		{
			get { return IsUsingAllWaveConditionRegular && RegularWaveInputType == RegularWaveInputTypeOpts.StreamFunction; }
		}

		/// <summary>
		/// True if AnalysisBodyType = SpecifyFreeModes
		/// </summary>
        [XmlIgnore]
        public bool IsUsingSpecifyFreeModesAnalysisType
		{
			get { return AnalysisBodyType == AnalysisBodyTypeOpts.SpecifyFreeModes; }
		}
		
		
		/// <summary>
		/// True if AnalysisBodyType is Fixed
		/// </summary>
        [XmlIgnore]
        public bool IsUsingFixedAnalysisType
		{
			get { return AnalysisBodyType == AnalysisBodyTypeOpts.Fixed; }
		}

		/// <summary>
		/// True if AnalysisBodyType is PrescribedMotions
		/// </summary>
        [XmlIgnore]
        public bool IsUsingPrescribedMotionsAnalysisType
		{
			get { return AnalysisBodyType == AnalysisBodyTypeOpts.PrescribedMotions; }
		}		

		/// <summary>
		/// True if AnalysisBodyType = SpecifyFreeModes and WasimSolveType = MorisonLoadsOnly
		/// </summary>
        [XmlIgnore]
        public bool IsUsingMorisonLoadsOnly
		{
			// Despite the summary, the result depends only on these two flags, not on
			// AnalysisBodyType or WasimSolveType.
			get { return IsRunStaticIncWaveLoadsOrGenerateMooringModes || IsWasimSimplified; }
		}

		/// <summary>
		/// True if Analysis is defined in Analysis Section
		/// </summary>
        [XmlIgnore]
        public bool IsAnalysisDefinedWithoutWasimSetupAnalysis
        {
            // Identical to IsHydroModelSelected: any hydro model reference marks the analysis as
            // defined without a setup analysis, and that also blanks the Depth text.
            get { return (ReferencedHydroModel != null); }
		}

		/// <summary>
		/// True if PressureReconstructionComponents are ALL frequency components of selected wave input type
		/// </summary>
        [XmlIgnore]
        public bool IsUsingAllPressureReconstructionComponents
		{
			get { return PressureReconstructionComponents == WaveComponentOpts.UseAllFrequencyComponents; }
		}

		/// <summary>
		/// True is IsUsingAllPressureReconstructionComponents is false and all combinations of PressureReconstructionComponentStart and PressureReconstructionComponentEnd
		/// are zero, i.e PressureReconstructionComponent are incorrectly defined
		/// </summary>
        [XmlIgnore]
        public bool NoPressureReconstructionComponentsSelected
		{
			// A start and end of 0 together mean no components were chosen; any other pair,
			// including a start of 0, is treated as selected.
			get { return !IsUsingAllPressureReconstructionComponents && PressureReconstructionComponentStart == 0 && PressureReconstructionComponentEnd == 0; }
		}

        /// <summary>
        /// True if pressure reconstruction is used
        /// </summary>
        [XmlIgnore]
        public bool IsUsingPressureReconstruction
        {
            get { return IsPressureReconstructionSingleRunMode; }
        }

        /// <summary>
        /// Enables/disabled the MaxAbsMotionForPressureReconstruction property
        /// </summary>
        [XmlIgnore]
        public bool IsUsingPressureReconstructionFromAnalysis
        {
            // Reading from the source analysis needs that analysis to be completed and no
            // Preprocessed value, so this and IsUsingPressureReconstructionFromFile are never true
            // together.
            get { return IsPressureReconstructionSingleRunMode && (IsAnalysisCompleted(PressureReconstructionSourceAnalysis) && Preprocessed == null); }
        }

        /// <summary>
        /// Enables/disabled the MaxAbsMotionForPressureReconstruction property
        /// </summary>
        [XmlIgnore]
        public bool IsUsingPressureReconstructionFromFile
        {
            // A non-null Preprocessed value selects reading from a file, whatever state the source
            // analysis is in.
            get { return IsPressureReconstructionSingleRunMode && ( Preprocessed !=null); }
        }
       		
		/// <summary>
		/// True if i.e. PrescribedMotions and Sima analysis and Stand alone
		/// </summary>
        [XmlIgnore]
        public bool IsUsingPrescribedMotionsAnalysisTypeAndStandalone
        {
			get { return IsUsingPrescribedMotionsAnalysisType && IsWasimStandalone; }
        }
		
		/// <summary>
		/// True if i.e. PrescribedMotions and Sima analysis and Stand alone
		/// </summary>
        [XmlIgnore]
        public bool IsUsingPrescribedMotionsAnalysisTypeAndWasimFormat
        {
			get { return IsUsingPrescribedMotionsAnalysisType && IsWasimMotionFormat; }
        }
		
		/// <summary>
		/// True if i.e. PrescribedMotions and Sima analysis and Stand alone
		/// </summary>
		public bool IsUsingPrescribedMotionsAnalysisTypeAndWasimFormatAndStandalone
        {
			// This property has no XmlIgnore, unlike the other derived flags around it.
			get { return IsUsingPrescribedMotionsAnalysisType && IsWasimMotionFormat && IsWasimStandalone; }
        }

		/// <summary>
		/// True if i.e. PrescribedMotions and Bladed analysis and not Stand alone
		/// </summary>
        [XmlIgnore]
        public bool IsUsingPrescribedMotionsAnalysisTypeAndBladedFormat
        {
			get { return IsUsingPrescribedMotionsAnalysisType && IsBladedMotionFormat; }
        }
		
		/// <summary>
		/// True if i.e. PrescribedMotions and Bladed analysis and Stand alone
		/// </summary>
        [XmlIgnore]
        public bool IsUsingPrescribedMotionsAnalysisTypeAndBladedFormatAndStandalone
        {
			get { return IsUsingPrescribedMotionsAnalysisType && IsBladedMotionFormat && IsWasimStandalone; }
        }

		/// <summary>
		/// True if i.e. PrescribedMotions and Sima analysis and Stand alone
		/// </summary>
        [XmlIgnore]
        public bool IsUsingPrescribedMotionsAnalysisTypeAndSimaFormat
        {
			get { return IsUsingPrescribedMotionsAnalysisType && IsSimaMotionFormat; }
        }
		
		/// <summary>
		/// True if i.e. PrescribedMotions and Sima analysis and Stand alone
		/// </summary>
        [XmlIgnore]
        public bool IsUsingPrescribedMotionsAnalysisTypeAndSimaFormatAndStandalone
        {
			get { return IsUsingPrescribedMotionsAnalysisType && IsSimaMotionFormat && IsWasimStandalone; }
        }

		/// <summary>
		/// True if AnalysisBodyType is floating
		/// </summary>
        [XmlIgnore]
        public bool IsUsingFloatingAnalysisType
        {
			get { return AnalysisBodyType == AnalysisBodyTypeOpts.Floating; }
        }

		/// <summary>
		/// True if AnalysisBodyType is ForcedOscillations
		/// </summary>
        [XmlIgnore]
        public bool IsUsingForcedOscillationsAnalysisType
		{
			get { return AnalysisBodyType == AnalysisBodyTypeOpts.ForcedOscillations; }
		}
				
		/// <summary>
		/// True if AuxiliaryForceFormat is sima
		/// </summary>
        [XmlIgnore]
        public bool IsAuxiliaryForcesUsingWasimFormat
        {
			get { return this.AuxiliaryForceFormat == AuxiliaryForceFormatOpts.Wasm ; }
        }
		
		/// <summary>
		/// True if AcceptWaterExcitationForces and  AuxiliaryForceFormat is sima
		/// </summary>
        [XmlIgnore]
        public bool IsUsingAuxiliaryForcesAndWasimFormat
        {
			get { return AcceptAuxiliaryForces && IsAuxiliaryForcesUsingWasimFormat; }
        }
		
		/// <summary>
		/// True if AcceptWaterExcitationForces and  AuxiliaryForceFormat is sima and IsWasimStandalone
		/// </summary>
        [XmlIgnore]
        public bool IsUsingAuxiliaryForcesAndWasimFormatAndStandalone
        {
			get { return IsUsingAuxiliaryForcesAndWasimFormat && IsAuxiliaryForceStandalone; }
        }
		
		/// <summary>
		/// returns IsAuxiliaryForcesUsingSimaFormat
		/// </summary>
        [XmlIgnore]
        public bool IsAuxiliaryForcesUsingSimaFormat
        {
			get { return this.AuxiliaryForceFormat == AuxiliaryForceFormatOpts.Sima; }
        }
		
		/// <summary>
		/// True if AcceptWaterExcitationForces and  AuxiliaryForceFormat is sima
		/// </summary>
        [XmlIgnore]
        public bool IsUsingAuxiliaryForcesAndSimaFormat
        {
			get { return AcceptAuxiliaryForces && IsAuxiliaryForcesUsingSimaFormat; }
        }

		/// <summary>
		/// True if AcceptWaterExcitationForces and  AuxiliaryForceFormat is sima and IsWasimStandalone
		/// </summary>
        [XmlIgnore]
        public bool IsUsingAuxiliaryForcesAndSimaFormatAndStandalone
        {
			get { return IsUsingAuxiliaryForcesAndSimaFormat && IsAuxiliaryForceStandalone; }
        }

        /// <summary>
        /// Returns true if AuxiliaryForceFormat == Bladed
        /// </summary>
        [XmlIgnore]
        public bool IsAuxiliaryForcesUsingBladedFormat
        {
            get { return AuxiliaryForceFormat == AuxiliaryForceFormatOpts.Bladed; }
        }

        /// <summary>
        /// True if AcceptWaterExcitationForces and AuxiliaryForceFormat is Bladed
        /// </summary>
        [XmlIgnore]
        public bool IsUsingAuxiliaryForcesAndBladedFormat
        {
            get { return AcceptAuxiliaryForces && IsAuxiliaryForcesUsingBladedFormat; }
        }

        /// <summary>
        /// True if AcceptWaterExcitationForces and AuxiliaryForceFormat is Bladed and IsWasimStandalone
        /// </summary>
        [XmlIgnore]
        public bool IsUsingAuxiliaryForcesAndBladedFormatAndStandalone
        {
            get { return IsUsingAuxiliaryForcesAndBladedFormat && IsAuxiliaryForceStandalone; }
        }

		/// <summary>
		/// True if i.e. Irregular FD and PressuereReconstruction FD is used
		/// </summary>
        [XmlIgnore]
        public bool IsRampLengthEnabled
        {
            // Depends only on the wave condition option being irregular time condition; the
            // current and wind conditions do not affect it.
            get { return WaveConditionOption == WaveInputType.IrregularTimeCondition; }
        }
		
		#endregion

		#region File name properties
				
		#region Motion file names
					
		/// <summary>
		/// Gets or sets the name of the input/output file
		/// </summary>
		[DataMember]
		[ScriptableAttribute(true)]	
		[RequiredIf("IsUsingPrescribedMotionsAnalysisTypeAndSimaFormatAndStandalone")]
		[InputFilePath]
		[FilterProperty("FileNameFilter")]
        [VisibleBy("IsUsingPrescribedMotionsAnalysisTypeAndSimaFormatAndStandalone")]
        public string SimaMotionFileName
		{
			get { return   PropertyUtils.GetString(this as DataObject, "SimaMotionFileName"); }
			set {  PropertyUtils.SetString(this as DataObject, "SimaMotionFileName", value); }
        }
		
		#endregion
		
		#region Wave/PressureReconstruction input properties

		/// <summary>
		/// Gets or sets the name of the input/output file
		/// </summary>
		[DataMember]
		[ScriptableAttribute(true)]		
		[RequiredIf("IsUsingPrescribedMotionsAnalysisTypeAndBladedFormat")]							
        [InputFilePath]
		[FilterProperty("FileNameFilter")] //Not full support for Bladed binary
		[VisibleBy("IsUsingPrescribedMotionsAnalysisTypeAndBladedFormatAndStandalone")]
		public string BladedMotionLocationFileName
		{
			get { return   PropertyUtils.GetString(this as DataObject, "BladedMotionLocationFileName"); }
			set {  PropertyUtils.SetString(this as DataObject, "BladedMotionLocationFileName", value); }
        }
		
		/// <summary>
		/// Gets or sets the name of the input/output file
		/// </summary>
		[DataMember]
		[ScriptableAttribute(true)]		
		[RequiredIf("IsUsingPrescribedMotionsAnalysisTypeAndBladedFormat")]							
        [InputFilePath]
		[FilterProperty("BladedMotionFileNameFilter")] //Not full support for Bladed binary
		[VisibleBy("IsUsingPrescribedMotionsAnalysisTypeAndBladedFormatAndStandalone")]
        public string BladedMotionFileName
		{
			get { return   PropertyUtils.GetString(this as DataObject, "BladedMotionFileName"); }
			set {  PropertyUtils.SetString(this as DataObject, "BladedMotionFileName", value); }
        }

		/// <summary>
		/// Gets or sets the name of the wsm-file this analysis reads
		/// </summary>
		[DataMember]
		[ScriptableAttribute(true)]		
		[RequiredIf("IsUsingPrescribedMotionsAnalysisTypeAndWasimFormat")]							
        [InputFilePath]
		[FilterProperty("WasimMotionFileNameFilter")]
		[VisibleBy("IsUsingPrescribedMotionsAnalysisTypeAndWasimFormatAndStandalone")]
		public string WasimMotionFileName
        {
			get { return   PropertyUtils.GetString(this as DataObject, "WasimMotionFileName"); }
			set {  PropertyUtils.SetString(this as DataObject, "WasimMotionFileName", value); }
        }
		
		#endregion
		
		#region Properties for auxiliary force files


		/// <summary>
		/// Gets or sets the name of the input/output file
		/// </summary>
		[DataMember]
		[ScriptableAttribute(true)]
		[RequiredIf("IsUsingAuxiliaryForcesAndSimaFormatAndStandalone")]				
        [InputFilePath]
		[FilterProperty("FileNameFilter")]
        [VisibleBy("IsUsingAuxiliaryForcesAndSimaFormatAndStandalone")]
        public string SimaForceFileName
		{
			get { return   PropertyUtils.GetString(this as DataObject, "SimaForceFileName"); }
			set {  PropertyUtils.SetString(this as DataObject, "SimaForceFileName", value); }
        }

		/// <summary>
		/// Gets or sets the name of the input/output wsm-file
		/// </summary>
		[DataMember] [ScriptableAttribute(true)]		
		[RequiredIf("IsUsingAuxiliaryForcesAndWasimFormat")]							
        [InputFilePath]
		[VisibleBy("IsUsingAuxiliaryForcesAndWasimFormatAndStandalone")]
		public string WasimForceFileName
        {
			get { return   PropertyUtils.GetString(this as DataObject, "WasimForceFileName"); }
			set {  PropertyUtils.SetString(this as DataObject, "WasimForceFileName", value); }
        }

		/// <summary>
		/// Gets or sets the name of the Bladed force location file
		/// </summary>
		[DataMember]
        [RequiredIf("IsUsingBladedForceAndNotBladedMotion")]
		[ScriptableAttribute(true)]		
        [InputFilePath]
		[FilterProperty("FileNameFilter")]
		[EnableBy("IsAuxiliaryForcesUsingBladedFormat")]
		[VisibleBy("IsUsingAuxiliaryForcesAndBladedFormatAndStandalone")]
		[ValidationMethod("ValidateBladedForceLocationFile")]
		public string BladedForceLocationFileName
        {
			get { return   PropertyUtils.GetString(this as DataObject, "BladedForceLocationFileName"); }
			set {  PropertyUtils.SetString(this as DataObject, "BladedForceLocationFileName", value); }
        }
		
        #endregion

        #endregion
	}	
	
}
