/*
 * Presents to a bound view whether the current concept's heeling force angles cover its GZ curve,
 * along with a localized tooltip text. The getter reads the flag from the concept on each call,
 * and a matching property-change message from the concept makes the extender re-notify its own
 * property.
 */
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using GALDALOR.HydroD.Analysis;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;

namespace GALDALOR.HydroD.UI.Extenders
{
    public class HeelingForceAnglesConceptViewModelExtender : ConceptViewModelExtender
    {
        public HeelingForceAnglesConceptViewModelExtender(ConceptViewModel owner, ILocalizationService localizationService) : base(owner, localizationService)
        {
        }

        public bool IsHeelingForceAnglesCoverGzCurve
        {
            get
            {
                if (Concept is StabilityAnalysis)
                    return (Concept as StabilityAnalysis).IsHeelingForceAnglesCoverGzCurve;
                if (Concept is MaximumKgAnalysis)
                    return (Concept as MaximumKgAnalysis).IsHeelingForceAnglesCoverGzCurve;
                // Concepts that are neither a StabilityAnalysis nor a MaximumKgAnalysis fall
                // through here and are treated as covering.
                return true;
            }
        }
        private enum LocalizationKeys
        {
            HeelingForceAnglesNotCorverGzCurveTip,
        }

        public string HeelingForceAnglesNotCorverGzCurveTip
        {
            get
            {
                return this.GetLocalizedString(LocalizationKeys.HeelingForceAnglesNotCorverGzCurveTip);
            }
        }

        public override void HandleConceptPropertyChanged(PropertyChangedMessage message)
        {
            // The property name is matched as a literal string, so it must equal the concept's
            // property name exactly; every other change message is ignored.
            if (message.Arguments.PropertyName.Equals("IsHeelingForceAnglesCoverGzCurve"))
            {
                // Re-raising on the extender makes bindings call the getter again, which queries
                // the concept afresh.
                RaisePropertyChanged<bool>(() => IsHeelingForceAnglesCoverGzCurve);
            }
        }
    }
}
