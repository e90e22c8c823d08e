using System;
using System.Linq.Expressions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;

namespace GALDALOR.HydroD.UI.Extenders
{
	/// <summary>
	/// Marks loading conditions that are not in equilibrium. Any other concept counts as balanced.
	/// </summary>
	public class LoadingConditionConceptViewModelExtender : ConceptViewModelExtender
	{
		public enum LocalizationKeys
		{
			UnbalancedToolTip
		}

		public LoadingConditionConceptViewModelExtender(ConceptViewModel owner, ILocalizationService localizationService)
			: base(owner, localizationService)
		{
		}


		public bool IsInEquilibrium
		{
			get
			{
				LoadingCondition loadingCondition = this.Concept as LoadingCondition;
				return loadingCondition == null || loadingCondition.IsInEquilibrium;
			}
		}

		public string UnbalancedToolTip
		{
			get
			{
				// This text is always returned. The view decides whether to show it based on
				// IsInEquilibrium.
				return this.GetLocalizedString(LocalizationKeys.UnbalancedToolTip);
			}
		}

		public override void HandleConceptPropertyChanged(PropertyChangedMessage message)
		{
			// Matching is by the literal property name, so renaming the model property would
			// silently stop updates; an empty name (the condition's evaluation) tells that all changed.
			if (string.IsNullOrEmpty(message.Arguments.PropertyName) || message.Arguments.PropertyName.Equals("IsInEquilibrium"))
			{
				RaisePropertyChanged("IsInEquilibrium");
			}
		}
	}
}
