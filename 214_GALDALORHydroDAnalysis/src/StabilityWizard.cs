using System.Runtime.Serialization;

using GALDALOR.Commons.MathLib.Vectors;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.ModelCore.PropertyModel;
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.ConceptModel;
using GALDALOR.Sesam.Commons.DisplayCore;
using GALDALOR.HydroD.Hydrostatic;
using GALDALOR.HydroD.Hydrostatic.Compartments;
using GALDALOR.HydroD.Hydrostatic.Stability;
using GALDALOR.HydroD.Hydrostatic.Stability.DamageCase;
using GALDALOR.HydroD.Hydrostatic.Analysis;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.HydroD.HydroData.Stability.Wind;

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
		/// Each flag selects whether the wizard includes the matching part of the stability model.
		/// The public properties below expose these flags.
		/// </summary>
		private bool morisonModel;
		private bool compartments;
		private bool openings;
		private bool damageCase;
		private bool heelingForceModel;
		private WindHeelingMomentsType windHeelingMoments;
		private bool thruster;
		private bool bilge;
		private bool stabilityRuleCheck;
		private bool maximumKgAnalysis;
		private bool strengthAnalysis;
		private bool hydroStaticTable;
		private bool limitSurface;

		
		public StabilityWizard()
		{
		}

		
		public StabilityWizard(CompositeConcept parent, string name)
		{
		}
		
		/// <summary>
		/// This string is a fixed identifier. Any code that matches on it must use exactly the same
		/// text.
		/// </summary>
		private string IntactRuleIndicator
		{
			get 
			{
				return "Intact_Stability_Rule";
			}
		}
		
		/// <summary>
		/// This string differs from the intact indicator only in its first word. Keep the two
		/// distinct so intact and damaged rules can be told apart.
		/// </summary>
		private string DamagedRuleIndicator
		{
			get 
			{
				return "Damaged_Stability_Rule";
			}
		}

		
		/// <summary>
		/// This enum is separate from the analysis keys and private to the wizard. Member names
		/// like DamageCase repeat property names but belong to a different scope.
		/// </summary>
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

		
		/// <summary>
		/// This runs when the wizard is attached to its parent, which the class attribute requires
		/// to be the wizards folder.
		/// </summary>
		protected override void OnAttachedOverride()
		{
		}
		
		
		
		public override WizardModel CreateWizardModel()
		{
			// The wizard model is built here on every call. No instance is cached between calls.
			WizardModel wm = new WizardModel(5);
			
			return wm;
		}

		
		/// <summary>
		/// Each Create method receives the model and the step it contributes to, so a step belongs
		/// to the model passed in.
		/// </summary>
		private void CreateDamageStabilityRule(WizardModel wm, WizardStep wizardStep)
		{
		}

		
		private void CreateStabilityAnalysis(WizardModel wm, WizardStep wizardStep)
		{
		}

		
		private void CreateStrengthAnalysis(WizardModel wm, WizardStep wizardStep)
		{
		}

		
		private void CreateLimitSurface(WizardModel wm, WizardStep wizardStep)
		{
		}

		
		private void CreateMaximumKgAnalysis(WizardModel wm, WizardStep wizardStep)
		{
		}

		
		private void CreateStabilityRuleCheck(WizardModel wm, WizardStep wizardStep)
		{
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
				return true;
			}
			set
			{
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
				return true;
			}
			set
			{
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
				return true;
			}
			set
			{
			}
		}

		/// <summary>
		/// Include damage case in the model.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		[EnableBy("Compartments")]
		public bool DamageCase
		{ 
			get
			{
				return true;
			}
			set
			{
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
				return true;
			}
			set
			{
			}
		}
		/// <summary>
		/// Wind heeling moments selection.
		/// </summary>
		[DataMember][ScriptableAttribute(true)]
		[EnableBy("HeelingForceModel")]
		public WindHeelingMomentsType WindHeelingMoments
		{ 
			// Unlike the bool options, this getter returns its backing field. It reports whatever
			// wind heeling moments type is currently stored.
			get
			{
				return windHeelingMoments;
			}
			set
			{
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
				return true;
			}
			set
			{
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
				return true;
			}
			set
			{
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
				return true;
			}
			set
			{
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
				return true;
			}
			set
			{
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
				return true;
			}
			set
			{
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
				return true;
			}
			set
			{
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
				return true;
			}
			set
			{
			}
		}

		/// <summary>
		/// This predicate and the three below take a wizard step and return a bool. Each answers a
		/// single question about that step: visible, enabled, or able to move forward or backward.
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
