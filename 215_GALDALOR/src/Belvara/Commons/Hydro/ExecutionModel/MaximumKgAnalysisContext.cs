using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using OBBEBEX.Belvara.Commons.ExecutionModel;
using OBBEBEX.Belvara.Commons.Geometry.Evaluation;
using OBBEBEX.Belvara.Commons.IO;
using GALDALOR.Belvara.Commons.Hydro.Analysis;
using GALDALOR.Belvara.Commons.Hydro.StabilityRules.AVCG;
using GALDALOR.Belvara.Commons.Hydro.StabilityRules.Core;
using QuantityTypes;
namespace GALDALOR.Belvara.Commons.Hydro.ExecutionModel;

/// <summary>
/// XmlInclude registers the concrete types the serializer must know in advance, so fields typed by
/// a base or interface can be written and read back as these types.
/// </summary>
[Serializable]
[XmlType]
[XmlInclude(typeof(AzimuthDefinition))]
[XmlInclude(typeof(LoadCase))]
[XmlInclude(typeof(CutOff))]
public class MaximumKgAnalysisContext : IAvcgInput
{
	private CriterionParameterValues _parameters;

	private MaximumKgSolutionMethods _method;

	private LoadCase _loadCase;

	private IStabilityLoadCaseInfo _stabilityLoadCaseInfo;

	private StabilityRulesInputParameters _stabilityParameters;

	private StabilityAnalysisContext _stabilityAnalysisContext;

	private bool _freeTrim;

	private CutOff _cutOff;

	private StabilityRule _rule;

	private string _rulesetScript;

	private Length _waterlineZ;

	private Angle _azimuthAngle;

	private string _errorMessage;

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

	/// <summary>
	/// IAvcgInput is implemented explicitly, so these plain double members are reachable only
	/// through the interface, while the public members of the same names keep their Length and
	/// Angle types.
	/// </summary>
	double IAvcgInput.AzimuthAngle
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return default(double);
		}
	}

	double IAvcgInput.MetacentricHeight
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return default(double);
		}
	}

	double IAvcgInput.VerticalCenterOfGravity
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return default(double);
		}
	}

	double IAvcgInput.KeelZ
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return default(double);
		}
	}

	double IAvcgInput.MinimumKg
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return default(double);
		}
	}

	public CriterionParameterValues CriterionParameterValues
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	/// <summary>
	/// The interface version of CriterionParameterValues is typed as IParameterEvaluationContext,
	/// so the AVCG code sees only that evaluation contract and not the concrete values class.
	/// </summary>
	IParameterEvaluationContext IAvcgInput.CriterionParameterValues
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
	}

	/// <summary>
	/// deltaCogZ is a plain double shift of the centre of gravity height. The interface gives it no
	/// unit, so callers must use the same unit as the other IAvcgInput doubles.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	IStabilityRuleContext IAvcgInput.GetStabilityAnalysis(double deltaCogZ)
	{
		return null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private LoadCase GetEquilibriumLoadCase()
	{
		return null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private StabilityRuleContext.StabilityLoadCaseInfo GetStabilityLoadCaseInfo(Point3D globalCog)
	{
		return null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void SetWindHeelingMomentMethod(StabilityRuleCheckContext src)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private LoadCaseResults GetResults()
	{
		return null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private LoadCaseResults GetIntactResults()
	{
		return null;
	}

	/// <summary>
	/// Static, so it works only on the two load cases passed in and touches no state of this
	/// context.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static void ResetLoadCase(LoadCase loadCase, LoadCase referenceLoadCase)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public MaximumKgAnalysisContext()
	{
	}

	/// <summary>
	/// SolutionMethod is public and read-write with no XmlIgnore, so it is written to XML with the
	/// rest of the settings.
	/// </summary>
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
		}
	}

	public LoadCase IntactLoadCase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	public LoadCase LoadCase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
	}

	/// <summary>
	/// StabilityLoadCaseInfo is typed by an interface, which XmlSerializer cannot write, so it is
	/// left out of the XML and must be set again after loading.
	/// </summary>
	[XmlIgnore]
	public IStabilityLoadCaseInfo StabilityLoadCaseInfo
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	public StabilityRulesInputParameters Parameters
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	public StabilityAnalysisContext StabilityAnalysisContext
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	public bool FreeTrim
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return true;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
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
		}
	}

	/// <summary>
	/// The rule object is not saved. RuleSetScript is the text form that is written to XML instead.
	/// </summary>
	[XmlIgnore]
	public StabilityRule Rule
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	public string RuleSetScript
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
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
		}
	}

	public string ErrorMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	/// <summary>
	/// Read-only with no backing field, so it is never written to XML. On loading it is evaluated
	/// again rather than restored.
	/// </summary>
	public bool ExecutionFailed
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return true;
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
		}
	}

	/// <summary>
	/// Results are left out of the XML, so a loaded context carries settings only and has to be run
	/// again to get results.
	/// </summary>
	[XmlIgnore]
	public MaximumKgAnalysisResults Results
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	/// <summary>
	/// Progress and status texts are XmlIgnore, so they are not kept in saved files and must be
	/// supplied again each session.
	/// </summary>
	[XmlIgnore]
	public string ProgressFormatString
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	[XmlIgnore]
	public string RightingArmProgressFormatString
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	[XmlIgnore]
	public string HeelingMomentProgressFormatString
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	[XmlIgnore]
	public string CompletedString
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	[XmlIgnore]
	public string StartupString
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	/// <summary>
	/// Name is backed by the analysis scenario name field. Like the hydro model, location and
	/// damage case names, it is not saved to XML.
	/// </summary>
	[XmlIgnore]
	public string Name
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	[XmlIgnore]
	public string HydroModelName
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	[XmlIgnore]
	public string LocationName
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	[XmlIgnore]
	public string DamageCaseName
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
		}
	}

	/// <summary>
	/// Parallelize is saved with the settings, so a loaded context keeps the parallel choice it was
	/// saved with.
	/// </summary>
	public bool Parallelize
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return true;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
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
		}
	}

	/// <summary>
	/// AvcgTolerance is a Length, so it carries its own unit and is not a bare number.
	/// </summary>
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
		}
	}

	/// <summary>
	/// GetRotationAxis returns a Vector3D and takes no arguments, so any axis it gives must come
	/// from state already held in this context.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public Vector3D GetRotationAxis()
	{
		return default(Vector3D);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool CanTransformStabilityAnalysisResults()
	{
		return true;
	}

	/// <summary>
	/// IsValidToRule takes a rule argument and does not read the Rule property, so it can check a
	/// rule before that rule is assigned.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsValidToRule(StabilityRule rule)
	{
		return true;
	}
}
