/*
 * Holds the settings and state of a search for the highest centre of gravity of one load case, and
 * gives them to the AVCG code as plain numbers through IAvcgInput. Most members are stored values,
 * but the load cases are read through the StabilityAnalysisContext, so that context must be
 * assigned before LoadCase, the IntactLoadCase setter or any member that reads results is used.
 * GetStabilityAnalysis builds a rule-check context in which the analysis results and the load
 * case's KG are shifted by the same vertical offset, so a rule can be checked at a trial centre of
 * gravity without a new analysis. XmlInclude registers LoadCase and CutOff with the XML
 * serializer, and members marked XmlIgnore, such as the rule, the results and the display strings,
 * are not written.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.AVCG;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel;

[Serializable]
[XmlType]
[XmlInclude(typeof(LoadCase))]
[XmlInclude(typeof(CutOff))]
public class MaximumKgAnalysisContext : IAvcgInput
{
	/// <summary>
	/// Criterion parameter values, given as the public property, as IParameterEvaluationContext to
	/// the AVCG code, and to each rule-check context that GetStabilityAnalysis builds.
	/// </summary>
	private CriterionParameterValues _parameters;

	private MaximumKgSolutionMethods _method;

	private LoadCase _loadCase;

	private IStabilityLoadCaseInfo _stabilityLoadCaseInfo;

	private StabilityRulesInputParameters _stabilityParameters;

	/// <summary>
	/// Source of both load cases and of the analysis results the transformations shift; LoadCase,
	/// IntactLoadCase and the result-reading members all go through it.
	/// </summary>
	private StabilityAnalysisContext _stabilityAnalysisContext;

	private bool _freeTrim;

	private CutOff _cutOff;

	private StabilityRule _rule;

	private string _rulesetScript;

	private Length _waterlineZ;

	private Angle _azimuthAngle;

	private string _errorMessage;

	/// <summary>
	/// Global Z of the keel, subtracted from a global centre-of-gravity Z to turn it into a KG.
	/// </summary>
	private Length _keelZ;

	private Length _minimumKg;

	private MaximumKgAnalysisResults _results;

	private string m_progressFormatString;

	private string m_rightingArmProgressFormatString;

	private string m_heelingMomentProgressFormatString;

	private string m_completedString;

	private string m_startupString;

	private string m_analysisScenarioName;

	private string m_hydroModelName;

	private string m_locationName;

	private string m_damageCaseName;

	private bool m_bParallelize;

	private MobileOffshoreDrillingUnitTypes m_mobileOffshoreDrillingUnitType;

	private Length m_AvcgTolerance;

	double IAvcgInput.AzimuthAngle
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// Handed to the AVCG code in degrees, whatever unit the stored angle holds.
			return _azimuthAngle.ConvertTo(Angle.Degree);
		}
	}

	double IAvcgInput.MetacentricHeight
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// An offset of zero leaves the centre of gravity where the analysis put it, so this is
			// the metacentric height of the untransformed results.
			return ((IStabilityRulesInput)new TransformedStabilityRuleCheckInput(_stabilityAnalysisContext, 0)).MetacentricHeight;
		}
	}

	double IAvcgInput.VerticalCenterOfGravity
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// A global Z in metres, not measured from the keel; if no StabilityAnalysisContext is
			// set, LoadCase is null and this throws.
			return GetResults().CenterOfGravity.Z.ConvertTo(Length.Metre);
		}
	}

	double IAvcgInput.KeelZ
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _keelZ.ConvertTo(Length.Metre);
		}
	}

	double IAvcgInput.MinimumKg
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _minimumKg.ConvertTo(Length.Metre);
		}
	}

	public CriterionParameterValues CriterionParameterValues
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _parameters;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_parameters = value;
		}
	}

	IParameterEvaluationContext IAvcgInput.CriterionParameterValues
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// The same parameter values as the public property, seen through the narrower
			// interface the AVCG code uses.
			return _parameters;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	IStabilityRuleContext IAvcgInput.GetStabilityAnalysis(double deltaCogZ)
	{
		// The righting arms of the analysis turned into those of the centre of gravity raised by deltaCogZ (metres).
		var cog = GetResults().CenterOfGravity.ToPoint3D(Length.Metre);
		// The righting-arm input and the load case info are shifted by the same deltaCogZ, so
		// every criterion sees one consistent centre of gravity.
		return new StabilityRuleCheckContext(new TransformedStabilityRuleCheckInput(_stabilityAnalysisContext, deltaCogZ), GetStabilityLoadCaseInfo(new Point3D(cog.X, cog.Y, cog.Z + deltaCogZ)))
		{
			// Passes the criterion parameters on so the rule's criteria are evaluated with this
			// analysis's values.
			CriterionParameterValues = _parameters
		};
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private LoadCase GetEquilibriumLoadCase()
	{
		return LoadCase;
	}

	/// <summary>
	/// Returns null when no StabilityLoadCaseInfo is set; otherwise the VCG is set on a new object
	/// built from the stored info, not on the stored info itself. Example: results centre of
	/// gravity at Z = 12 m, deltaCogZ = 0.5 and keel at Z = 2 m give a point Z of 12.5 and a VCG of
	/// 12.5 − 2 = 10.5 m.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private StabilityRuleContext.StabilityLoadCaseInfo GetStabilityLoadCaseInfo(Point3D globalCog)
	{
		// The load case's hull figures with the centre of gravity at globalCog (metres): its KG above the keel.
		return _stabilityLoadCaseInfo == null ? null : new StabilityRuleContext.StabilityLoadCaseInfo(_stabilityLoadCaseInfo) { VerticalCenterOfGravity = globalCog.Z - _keelZ.ConvertTo(Length.Metre) };
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void SetWindHeelingMomentMethod(StabilityRuleCheckContext src)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private LoadCaseResults GetResults()
	{
		// Results of the load case under search; this needs the StabilityAnalysisContext to be
		// set.
		return LoadCase.GetResults();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private LoadCaseResults GetIntactResults()
	{
		// Uses the searched load case when no intact load case is given, so intact-based values
		// then come from the same results.
		return (IntactLoadCase ?? LoadCase).GetResults();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static void ResetLoadCase(LoadCase loadCase, LoadCase referenceLoadCase)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public MaximumKgAnalysisContext()
	{
	}

	public MaximumKgSolutionMethods SolutionMethod
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _method;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_method = value;
		}
	}

	public LoadCase IntactLoadCase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// Null when no StabilityAnalysisContext is set.
			return _stabilityAnalysisContext?.IntactLoadCase;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			// Writes through to the StabilityAnalysisContext, which must be assigned first;
			// nothing is stored in this object.
			_stabilityAnalysisContext.IntactLoadCase = value;
		}
	}

	/// <summary>
	/// The load case whose stability analysis is searched (damaged when it is not the intact load case).
	/// </summary>
	public LoadCase LoadCase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// Read-only, so the XML serializer does not write it; it follows whatever
			// StabilityAnalysisContext holds.
			return _stabilityAnalysisContext?.LoadCase;
		}
	}

	[XmlIgnore]
	public IStabilityLoadCaseInfo StabilityLoadCaseInfo
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _stabilityLoadCaseInfo;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_stabilityLoadCaseInfo = value;
		}
	}

	public StabilityRulesInputParameters Parameters
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _stabilityParameters;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_stabilityParameters = value;
		}
	}

	public StabilityAnalysisContext StabilityAnalysisContext
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _stabilityAnalysisContext;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_stabilityAnalysisContext = value;
		}
	}

	public bool FreeTrim
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _freeTrim;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_freeTrim = value;
		}
	}

	public CutOff CutOff
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _cutOff;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_cutOff = value;
		}
	}

	[XmlIgnore]
	public StabilityRule Rule
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _rule;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_rule = value;
		}
	}

	public string RuleSetScript
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _rulesetScript;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_rulesetScript = value;
		}
	}

	public Length WaterlineZ
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _waterlineZ;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_waterlineZ = value;
		}
	}

	public Angle AzimuthAngle
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _azimuthAngle;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_azimuthAngle = value;
		}
	}

	public string ErrorMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _errorMessage;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_errorMessage = value;
		}
	}

	public bool ExecutionFailed
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// Failure is read only from the message: any non-null ErrorMessage marks the run
			// failed, and setting it back to null clears that.
			return _errorMessage != null;
		}
	}

	public Length KeelZ
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _keelZ;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_keelZ = value;
		}
	}

	public Length MinimumKg
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _minimumKg;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_minimumKg = value;
		}
	}

	[XmlIgnore]
	public MaximumKgAnalysisResults Results
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _results;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_results = value;
		}
	}

	/// <summary>
	/// The highest KG (metres above the keel) at which the whole rule still passes; empty when none passes.
	/// </summary>
	[XmlIgnore]
	public List<double> AvcgMax { get; set; }

	[XmlIgnore]
	public string ProgressFormatString
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_progressFormatString;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			m_progressFormatString = value;
		}
	}

	[XmlIgnore]
	public string RightingArmProgressFormatString
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_rightingArmProgressFormatString;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			m_rightingArmProgressFormatString = value;
		}
	}

	[XmlIgnore]
	public string HeelingMomentProgressFormatString
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_heelingMomentProgressFormatString;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			m_heelingMomentProgressFormatString = value;
		}
	}

	[XmlIgnore]
	public string CompletedString
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_completedString;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			m_completedString = value;
		}
	}

	[XmlIgnore]
	public string StartupString
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_startupString;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			m_startupString = value;
		}
	}

	[XmlIgnore]
	public string Name
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_analysisScenarioName;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			m_analysisScenarioName = value;
		}
	}

	[XmlIgnore]
	public string HydroModelName
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_hydroModelName;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			m_hydroModelName = value;
		}
	}

	[XmlIgnore]
	public string LocationName
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_locationName;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			m_locationName = value;
		}
	}

	[XmlIgnore]
	public string DamageCaseName
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_damageCaseName;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			m_damageCaseName = value;
		}
	}

	public bool Parallelize
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_bParallelize;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			m_bParallelize = value;
		}
	}

	public MobileOffshoreDrillingUnitTypes MobileOffshoreDrillingUnitType
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_mobileOffshoreDrillingUnitType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			m_mobileOffshoreDrillingUnitType = value;
		}
	}

	public Length AvcgTolerance
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_AvcgTolerance;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			m_AvcgTolerance = value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Vector3D GetRotationAxis()
	{
		// The unit Y axis turned about Z by the azimuth angle (as an azimuth definition gives it).
		var a = _azimuthAngle.ConvertTo(Angle.Radian);
		// Example: an azimuth of 0 gives (0, 1, 0), and an azimuth of 90 degrees gives a = π/2 and
		// the axis (−1, 0, 0).
		return new Vector3D(-System.Math.Sin(a), System.Math.Cos(a), 0);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool CanTransformStabilityAnalysisResults()
	{
		// The transformation raises the centre of gravity on the righting arms already computed (GZ - dKG sin(heel)).
		return _method == MaximumKgSolutionMethods.TransformationMethod && _stabilityAnalysisContext?.Results.Count > 0;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsValidToRule(StabilityRule rule)
	{
		// A null rule is never valid. A rule that needs a damaged load case is valid only when an
		// intact load case is set and is not the searched load case. Every other rule is valid.
		return rule != null && (!rule.RequiresDamagedLoadCase || IntactLoadCase != null && IntactLoadCase != LoadCase);
	}
}
