/*
 * Gives a browser item whose concept is an ElementModel one combined up-to-date flag and a tooltip
 * for binding, and raises both again when either model flag they read changes.
 */
using System;
using System.Linq.Expressions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;

namespace GALDALOR.HydroD.UI.Extenders
{
    public class ElementModelConceptViewModelExtender : ConceptViewModelExtender
    {
        private enum LocalizationKeys
        {
            SectionModelNotUpToDateToolTip,
            ElementModelNotUpToDateToolTip
        }

        public ElementModelConceptViewModelExtender(ConceptViewModel owner, ILocalizationService localizationService) : base(owner, localizationService)
        {

        }

        public bool IsSectionModelUpToDate
        {
            get
            {
                // True for any other concept type, so no warning shows; for an ElementModel, both
                // the section model and the element model created from it must be up to date.
                return !(this.Concept is ElementModel elementModel) ||
                    (elementModel.IsSectionModelUpToDate && elementModel.IsElementModelCreatedFromSectionModelUpToDate);
            }
        }

        public string SectionModelNotUpToDateToolTip
        {
            get
            {
                if (!IsSectionModelUpToDate)
                {
                    if (this.Concept is ElementModel elementModel)
                    {
                        // Element-model staleness wins: if both flags are false, the
                        // ElementModelNotUpToDateToolTip text is returned, and the section-model
                        // text appears only when the element model is current but the section
                        // model is not.
                        return !elementModel.IsElementModelCreatedFromSectionModelUpToDate ?
                            this.GetLocalizedString(LocalizationKeys.ElementModelNotUpToDateToolTip) :
                            (!elementModel.IsSectionModelUpToDate ? this.GetLocalizedString(LocalizationKeys.SectionModelNotUpToDateToolTip) : string.Empty);
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Both watched flags feed the same two bound properties, so a change to either one raises
        /// both names; other property changes are ignored.
        /// </summary>
        public override void HandleConceptPropertyChanged(PropertyChangedMessage m)
        {
            if (ExpressionUtilities.Equals<ElementModel, bool>(m.Arguments.PropertyName, x => x.IsSectionModelUpToDate))
            {
                RaisePropertyChanged("IsSectionModelUpToDate");
                RaisePropertyChanged("SectionModelNotUpToDateToolTip");
            }

            if (ExpressionUtilities.Equals(m.Arguments.PropertyName, (Expression<Func<ElementModel, bool>>)(x => x.IsElementModelCreatedFromSectionModelUpToDate)))
            {
                RaisePropertyChanged("IsSectionModelUpToDate");
                RaisePropertyChanged("SectionModelNotUpToDateToolTip");
            }
        }
    }
}
