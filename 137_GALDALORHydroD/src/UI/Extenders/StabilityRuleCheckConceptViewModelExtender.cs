/*
 * Supplies a browser item whose concept is a stability rule check with bound flags for result
 * staleness, rule fulfilment and rule-check failure, each with a tooltip, and raises the affected
 * flags again when the concept reports a change. The flags are layered so that only one warning
 * applies: stale results hide both the fulfilment and failure warnings, and a failure hides the
 * fulfilment warning.
 */
using System;
using System.Linq.Expressions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;

namespace GALDALOR.HydroD.UI.Extenders
{
	public class StabilityRuleCheckConceptViewModelExtender : ConceptViewModelExtender
	{
		private enum LocalizationKeys
		{
			NotFulfilledToolTip,
			RuleCheckFailureToolTip,
			StabilityAnalysisIsNotExecutedToolTip
		}

		public StabilityRuleCheckConceptViewModelExtender(ConceptViewModel owner, ILocalizationService localizationService)
			: base(owner, localizationService)
		{
		}


		public bool AreResultsUpToDate
		{
			get
			{
				IContainsResults container = this.Concept as IContainsResults;
				// Any concept that does not hold results counts as up to date.
				return container == null || container.AreResultsUpToDate;
			}
		}

		public string ResultsAreOutOfDateToolTip
		{
			get
			{
				StabilityRuleCheck stabilityRuleCheck = this.Concept as StabilityRuleCheck;
				if (stabilityRuleCheck != null)
				{
					// The not-executed text is shown both when the referenced analysis has not run
					// and when its results are stale.
					if (!stabilityRuleCheck.IsReferencedAnalysisExecuted || !stabilityRuleCheck.AreResultsUpToDate)
					{
						return this.GetLocalizedString(LocalizationKeys.StabilityAnalysisIsNotExecutedToolTip);
					}
				}
				return string.Empty;
			}
		}

		public bool IsFulfilled
		{
			get
			{
				StabilityRuleCheck stabilityRuleCheck = this.Owner.Concept as StabilityRuleCheck;
				if (stabilityRuleCheck == null)
				{
					return true;
				}
				// Stale results or a failed check report fulfilled here, so the not-fulfilled
				// warning appears only for current, successful checks; for example, results up to
				// date with no failure and unmet criteria gives false.
				if (!stabilityRuleCheck.AreResultsUpToDate || stabilityRuleCheck.RuleCheckFailure)
				{
					return true;
				}
				return stabilityRuleCheck.AreStabilityCriteriaFulfilled;
			}
		}

		public string NotFulfilledToolTip
		{
			get
			{
				return this.GetLocalizedString(LocalizationKeys.NotFulfilledToolTip);
			}
		}
		
		public bool RuleCheckFailure
		{
			get
			{
				StabilityRuleCheck stabilityRuleCheck = this.Owner.Concept as StabilityRuleCheck;
				if (stabilityRuleCheck == null)
				{
					return false;
				}
				// Stale results suppress the failure flag, so the staleness warning stands alone.
				if (!stabilityRuleCheck.AreResultsUpToDate)
				{
					return false;
				}
				return stabilityRuleCheck.RuleCheckFailure;
			}
		}
		public string RuleCheckFailureToolTip
		{
			get
			{
				return this.GetLocalizedString(LocalizationKeys.RuleCheckFailureToolTip);
			}
		}

		public override void HandleConceptPropertyChanged(PropertyChangedMessage m)
		{
			var propertyName = m.Arguments.PropertyName;

			if (ExpressionUtilities.Equals<StabilityRuleCheck, bool>(propertyName, x => x.AreStabilityCriteriaFulfilled))
			{
				RaisePropertyChanged("IsFulfilled");
			}
			// Results staleness feeds into IsFulfilled, RuleCheckFailure and the out-of-date tooltip
			// as well, so all of them are raised.
			if (ExpressionUtilities.Equals<IContainsResults, bool>(propertyName, x => x.AreResultsUpToDate))
			{
				RaisePropertyChanged("AreResultsUpToDate");
				RaisePropertyChanged("IsFulfilled");
				RaisePropertyChanged("RuleCheckFailure");
				RaisePropertyChanged("ResultsAreOutOfDateToolTip");
			}

			if (ExpressionUtilities.Equals<StabilityRuleCheck, bool>(propertyName, x => x.RuleCheckFailure))
			{
				RaisePropertyChanged("RuleCheckFailure");
			}

			// A change in the referenced analysis's execution state refreshes only the staleness
			// flag and its tooltip.
			if (ExpressionUtilities.Equals<StabilityRuleCheck, bool>(propertyName, x => x.IsReferencedAnalysisExecuted))
			{
				RaisePropertyChanged("AreResultsUpToDate");
				RaisePropertyChanged("ResultsAreOutOfDateToolTip");
			}
		}
	}
}
