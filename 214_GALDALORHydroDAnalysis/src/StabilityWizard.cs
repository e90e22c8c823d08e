/*
 * Builds a step-by-step wizard that creates a stability analysis and the hydro model parts it
 * depends on, steered by a set of persisted boolean switches plus a wind heeling moments choice.
 * CreateWizardModel reads the switches and adds steps in a fixed order: the hydro model first,
 * then optional model parts under it, then the loading conditions, then the analyses under the
 * analyses folder. The analysis steps carry creation callbacks that make the concept and wire it
 * to concepts from earlier steps through GetStepConcept, so those earlier steps must stay ahead of
 * them in the model.
 */
using System.Runtime.Serialization;

using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.ConceptModel;
using GALDALOR.HydroD.HydroModeling;

namespace GALDALOR.HydroD.Analysis
{
	/// <summary>
	/// Wizard used to create a stability analysis.
	/// </summary>
	[RequiredParent(typeof(WizardsFolder))]
	public class StabilityWizard : WizardBase
	{
		#region Implementation

		/// <summary>
		/// Every switch starts as true, so a newly constructed wizard includes each optional step
		/// until a switch is turned off; windHeelingMoments starts at its enum's default value.
		/// </summary>
		private bool morisonModel = true;
		private bool compartments = true;
		private bool openings = true;
		private bool damageCase = true;
		private bool heelingForceModel = true;
		/// <summary>
		/// The enum member's name is appended to the HydroModel namespace in CreateWizardModel to
		/// find a concept type, so each member name must match a type in that namespace.
		/// </summary>
		private WindHeelingMomentsType windHeelingMoments;
		private bool thruster = true;
		private bool bilge = true;
		private bool stabilityRuleCheck = true;
		private bool maximumKgAnalysis = true;
		private bool strengthAnalysis = true;
		private bool hydroStaticTable = true;
		private bool limitSurface = true;

		
		/// <summary>
		/// Leaves every switch at its field default.
		/// </summary>
		public StabilityWizard()
		{
		}

		
		/// <summary>
		/// The name given here becomes the Name of each wizard model that CreateWizardModel builds.
		/// </summary>
		public StabilityWizard(CompositeConcept parent, string name) : base(parent, name)
		{
		}
		
		private string IntactRuleIndicator
		{
			get 
			{
				return "Intact_Stability_Rule";
			}
		}
		
		private string DamagedRuleIndicator
		{
			get 
			{
				return "Damaged_Stability_Rule";
			}
		}

		
		private enum LocalizationKeys
		{
			ToolTip,
			MoveBackwardToolTip,
			MoveForwardToolTip,
			ConceptActionToolTip,
			Location,
			HydroModel,
			ElementModel,
			PanelModel,
			MassModel,
			MorisonModel,
			HydroStaticsTable,
			LoadCrossSections,
			Openings,
			HeelingForceModel,
			ProjectedAreaWindHeelingMoments,
			ShapeCoefficientWindHeelingMoments,
			UserDefinedWindHeelingMoments,
			UserDefinedWindHeelingForces,
			DamageCases,
			DamageCase,
			Bilge,
			HeelAngles,
			Thruster,
			StructureReductions,
			Permeability,
			Fluid,
			FillingFraction,
			CompartmentModel,
			LoadingConditions,
			LoadingCondition,
			CompartmentContents,
			StabilityAnalysis,
			StrengthAnalysis,
			MaximumKgAnalysis,
			LimitSurface,
			StabilityRule,
			StabilityRuleCheck,
			RunStabilityAnalysis,
			RunStabilityAnalysisDescription,
			RunStrengthAnalysis,
			RunStrengthAnalysisDescription,
			RunMaximumKgAnalysis,
			RunMaximumKgAnalysisDescription,
			AdjustFilling,
			AdjustFillingDescription
		}

		
		#region Methods

		
		protected override void OnAttachedOverride()
		{
		}
		
		
		
		public override WizardModel CreateWizardModel()
		{
			// The wizard model is built here on every call. No instance is cached between calls.
			// The hydro model and the parts chosen, the loading condition, then the analyses chosen.
			WizardModel wm = new WizardModel { Name = Name };
			// The hydro model step always comes first, because most later steps name HydroModel as
			// their parent type and the analysis callbacks look its concept up.
			AddStep(wm, typeof(HydroModel), typeof(HydroModelsFolder));
			if (MorisonModel)
				AddStep(wm, typeof(HydroModeling.MorisonModel), typeof(HydroModel));
			if (Compartments)
				AddStep(wm, typeof(CompartmentModel), typeof(HydroModel));
			if (Openings)
				AddStep(wm, typeof(HydroModeling.Openings), typeof(HydroModel));
			// Both switches must be on, which matches the EnableBy on DamageCase; for example,
			// with Compartments off and DamageCase on, no damage cases step is added.
			if (Compartments && DamageCase)
				AddStep(wm, typeof(DamageCases), typeof(HydroModel));
			if (HeelingForceModel)
			{
				AddStep(wm, typeof(HydroModeling.HeelingForceModel), typeof(HydroModel));
				// The wind heeling moments types are named as the 188 concepts that hold them.
				AddStep(wm, typeof(HydroModel).Assembly.GetType(typeof(HydroModel).Namespace + "." + WindHeelingMoments, true), typeof(HydroModeling.HeelingForceModel));
			}
			// The loading condition steps are always present, because the stability and strength
			// callbacks read the LoadingCondition step concept and the maximum KG callback reads
			// its location.
			AddStep(wm, typeof(LoadingConditions), typeof(HydroModel));
			AddStep(wm, typeof(LoadingCondition), typeof(LoadingConditions));
			// The stability analysis step is always added and comes before the rule check, whose
			// callback looks up this step's StabilityAnalysis concept.
			AddStep(wm, typeof(StabilityAnalysis), typeof(AnalysesFolder), CreateStabilityAnalysis);
			if (StabilityRuleCheck)
				AddStep(wm, typeof(StabilityRuleCheck), typeof(AnalysesFolder), CreateStabilityRuleCheck);
			if (MaximumKgAnalysis)
				AddStep(wm, typeof(MaximumKgAnalysis), typeof(AnalysesFolder), CreateMaximumKgAnalysis);
			if (StrengthAnalysis)
				AddStep(wm, typeof(StrengthAnalysis), typeof(AnalysesFolder), CreateStrengthAnalysis);
			return wm;
		}

		
		private void CreateDamageStabilityRule(WizardModel wm, WizardStep wizardStep)
		{
		}

		
		/// <summary>
		/// The concept is wired only when the step holds one of the expected type; the DamageCases
		/// and HeelingForceModel steps are optional, so those assignments take whatever
		/// GetStepConcept yields when the step was not added.
		/// </summary>
		private void CreateStabilityAnalysis(WizardModel wm, WizardStep wizardStep)
		{
			CreateConcept(wm, wizardStep, null);
			if (wizardStep.Concept.HasValue && wizardStep.Concept.Value is StabilityAnalysis analysis)
			{
				analysis.HydroModel = GetStepConcept<HydroModel>(wm);
				// This selects the loading condition as the load case source, and the loading
				// condition from the wizard is set on the next line.
				analysis.LoadCaseDefinition = LoadCaseDefinition.LoadingCondition;
				analysis.LoadingCondition = GetStepConcept<LoadingCondition>(wm);
				analysis.DamageCases = GetStepConcept<DamageCases>(wm);
				analysis.HeelingForceModel = GetStepConcept<HydroModeling.HeelingForceModel>(wm);
			}
		}

		
		private void CreateStrengthAnalysis(WizardModel wm, WizardStep wizardStep)
		{
			// Only the hydro model and the loading condition are linked, so damage cases and
			// heeling forces chosen in the wizard do not reach the strength analysis.
			CreateConcept(wm, wizardStep, null);
			if (wizardStep.Concept.HasValue && wizardStep.Concept.Value is StrengthAnalysis analysis)
			{
				analysis.HydroModel = GetStepConcept<HydroModel>(wm);
				analysis.LoadingCondition = GetStepConcept<LoadingCondition>(wm);
			}
		}

		
		private void CreateLimitSurface(WizardModel wm, WizardStep wizardStep)
		{
		}

		
		private void CreateMaximumKgAnalysis(WizardModel wm, WizardStep wizardStep)
		{
			CreateConcept(wm, wizardStep, null);
			if (wizardStep.Concept.HasValue && wizardStep.Concept.Value is MaximumKgAnalysis analysis)
			{
				analysis.HydroModel = GetStepConcept<HydroModel>(wm);
				// Only the loading condition's Location is passed on, not the condition itself;
				// the null-conditional gives a null location when no loading condition concept is
				// found.
				analysis.Location = GetStepConcept<LoadingCondition>(wm)?.Location.Value;
				analysis.DamageCases = GetStepConcept<DamageCases>(wm);
				analysis.HeelingForceModel = GetStepConcept<HydroModeling.HeelingForceModel>(wm);
			}
		}

		
		private void CreateStabilityRuleCheck(WizardModel wm, WizardStep wizardStep)
		{
			CreateConcept(wm, wizardStep, null);
			var analysis = GetStepConcept<StabilityAnalysis>(wm);
			// The Contains check keeps the same analysis from being listed twice if the callback
			// runs again on the same rule check, and a null analysis is never added.
			if (wizardStep.Concept.HasValue && wizardStep.Concept.Value is StabilityRuleCheck ruleCheck && analysis != null && !ruleCheck.StabilityAnalyses.Contains(analysis))
			{
				ruleCheck.StabilityAnalyses.Add(analysis);
			}
		}

		#endregion Methods

		#endregion Implementation

		#region Members

		/// <summary>
		/// Include a Morison model for this stability analysis.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		public bool MorisonModel
		{
			get
			{
				return morisonModel;
			}
			set
			{
				morisonModel = value;
			}
		}

		/// <summary>
		/// Include compartments in the model.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		public bool Compartments
		{ 
			get
			{
				return compartments;
			}
			set
			{
				compartments = value;
			}
		}

		/// <summary>
		/// Include openings in the model.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		public bool Openings
		{ 
			get
			{
				return openings;
			}
			set
			{
				openings = value;
			}
		}

		/// <summary>
		/// Include damage case in the model.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		[EnableBy("Compartments")]
		public bool DamageCase
		{ 
			// CreateWizardModel reads this only together with Compartments.
			get
			{
				return damageCase;
			}
			set
			{
				damageCase = value;
			}
		}
		/// <summary>
		/// Include heeling force model in the model.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		public bool HeelingForceModel
		{ 
			get
			{
				return heelingForceModel;
			}
			set
			{
				heelingForceModel = value;
			}
		}
		/// <summary>
		/// Wind heeling moments selection.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		[EnableBy("HeelingForceModel")]
		public WindHeelingMomentsType WindHeelingMoments
		{ 
			// Changing this selects a different concept type by name when the heeling force steps
			// are built.
			get
			{
				return windHeelingMoments;
			}
			set
			{
				windHeelingMoments = value;
			}
		}
		/// <summary>
		/// Include thruster in the model.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		[EnableBy("HeelingForceModel")]
		public bool Thruster
		{ 
			get
			{
				return thruster;
			}
			set
			{
				thruster = value;
			}
		}
		/// <summary>
		/// Include bilge in the model.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		public bool Bilge
		{ 
			get
			{
				return bilge;
			}
			set
			{
				bilge = value;
			}
		}
		/// <summary>
		/// Include stability rule check in the model.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		public bool StabilityRuleCheck
		{ 
			get
			{
				return stabilityRuleCheck;
			}
			set
			{
				stabilityRuleCheck = value;
			}
		}
		/// <summary>
		/// Include maximum Kg analysis in the model.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		public bool MaximumKgAnalysis
		{ 
			get
			{
				return maximumKgAnalysis;
			}
			set
			{
				maximumKgAnalysis = value;
			}
		}
		/// <summary>
		/// Include strength analysis in the model.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		public bool StrengthAnalysis
		{ 
			get
			{
				return strengthAnalysis;
			}
			set
			{
				strengthAnalysis = value;
			}
		}
		/// <summary>
		/// Include Hydrostatic Table this model.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		public bool HydroStaticTable
		{ 
			get
			{
				return hydroStaticTable;
			}
			set
			{
				hydroStaticTable = value;
			}
		}
		/// <summary>
		/// Include limit surface in the model.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		public bool LimitSurface
		{ 
			get
			{
				return limitSurface;
			}
			set
			{
				limitSurface = value;
			}
		}

		/// <summary>
		/// This and the three predicates below return true for every step, so none of them hides,
		/// disables or blocks any step.
		/// </summary>
		private bool IsStepVisible(WizardStep s)
		{
			return true;
		}

		private bool IsStepEnabled(WizardStep s)
		{
			return true;
		}

		private bool CanMoveForward(WizardStep s)
		{
			return true;
		}

		private bool CanMoveBackward(WizardStep s)
		{
			return true;
		}

		#endregion Members
	}
}
