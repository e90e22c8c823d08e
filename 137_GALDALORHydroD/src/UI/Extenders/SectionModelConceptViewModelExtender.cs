/*
 * Gives a browser item whose concept is a SectionModel a flag showing that the model is out of
 * sync with its file, plus a tooltip for that state, and refreshes both bindings when the model
 * reports that this one flag changed.
 */
using System;
using System.Linq.Expressions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;

namespace GALDALOR.HydroD.UI.Extenders
{
    public class SectionModelConceptViewModelExtender : ConceptViewModelExtender
    {
        /// <summary>
        /// The single key used for the out-of-sync tooltip text.
        /// </summary>
        private enum LocalizationKeys
        {
            SectionModelOutOfSyncToolTip
        }

        public SectionModelConceptViewModelExtender(ConceptViewModel owner, ILocalizationService localizationService) : base(owner, localizationService)
        {

        }
        
        public bool IsSectionModelOutOfSyncWithFilename
        {
            get
            {
                // For any concept that is not a SectionModel, this returns false.
                return this.Concept is SectionModel sectionModel && sectionModel.IsSectionModelOutOfSyncWithFilename;
            }
        }

        public string SectionModelNotUpToDateToolTip
        {
            get
            {
                // The type check here is kept as well. It keeps a
                // non-SectionModel concept from getting a tooltip.
                if (IsSectionModelOutOfSyncWithFilename && this.Concept is SectionModel sectionModel &&
                    sectionModel.IsSectionModelOutOfSyncWithFilename)
                {
                    // An out-of-sync SectionModel gets the localized text; an in-sync one, or any
                    // other concept, gets an empty string.
                    return this.GetLocalizedString(LocalizationKeys.SectionModelOutOfSyncToolTip);
                }

                return string.Empty;
            }
        }

        public override void HandleConceptPropertyChanged(PropertyChangedMessage m)
        {
            // Any other property name returns early, so only this single flag drives the two bound
            // properties.
            if (!ExpressionUtilities.Equals(m.Arguments.PropertyName, (Expression<Func<SectionModel, bool>>)(x => x.IsSectionModelOutOfSyncWithFilename)))
            {
                return;
            }
            RaisePropertyChanged("IsSectionModelOutOfSyncWithFilename");
            RaisePropertyChanged("SectionModelNotUpToDateToolTip");
        }
    }
}
