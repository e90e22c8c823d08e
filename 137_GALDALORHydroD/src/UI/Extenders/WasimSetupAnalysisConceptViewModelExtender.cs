/*
 * Exposes, for a browser item whose concept is a WasimSetupAnalysis, whether its mesh exists and
 * is current, with a tooltip naming which of the two is wrong, and refreshes both bindings when
 * either mesh flag changes.
 */
using System;
using System.Linq.Expressions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;

namespace GALDALOR.HydroD.UI.Extenders
{
    public class WasimSetupAnalysisConceptViewModelExtender : ConceptViewModelExtender
    {
        private enum LocalizationKeys
        {
            MeshNotUpToDateToolTip,
            NoMeshGeneratedToolTip
        }

        public WasimSetupAnalysisConceptViewModelExtender(ConceptViewModel owner, ILocalizationService localizationService) : base(owner, localizationService)
        {
            
        }
        
        public bool MeshIsUpToDate
        {
            get
            {
                WasimSetupAnalysis model = this.Owner.Concept as WasimSetupAnalysis;
                // Other concept types count as up to date; a WasimSetupAnalysis needs a created
                // mesh that is also current.
                return model == null || (model.IsMeshCreatedAndExists && model.IsMeshUpToDate);
            }
        }

        public string MeshToolTip
        {
            get
            {
                WasimSetupAnalysis wasimSetupAnalysis = this.Owner.Concept as WasimSetupAnalysis;
                if (wasimSetupAnalysis == null)
                {
                    return string.Empty;
                }

                // A missing mesh takes precedence: with no mesh, the NoMeshGenerated text is
                // returned whatever IsMeshUpToDate says; an existing but outdated mesh gives the
                // MeshNotUpToDate text, and otherwise the result is empty.
                return !wasimSetupAnalysis.IsMeshCreatedAndExists ? this.GetLocalizedString(LocalizationKeys.NoMeshGeneratedToolTip) : (!wasimSetupAnalysis.IsMeshUpToDate ? this.GetLocalizedString(LocalizationKeys.MeshNotUpToDateToolTip) : string.Empty);
            }
        }

        /// <summary>
        /// The two checks are independent, and each change raises both bound names because both
        /// properties depend on both flags.
        /// </summary>
        public override void HandleConceptPropertyChanged(PropertyChangedMessage m)
        {
            string propertyName = m.Arguments.PropertyName;
            if (ExpressionUtilities.Equals(propertyName, (Expression<Func<WasimSetupAnalysis, bool>>)(x => x.IsMeshUpToDate)))
            {
                RaisePropertyChanged("MeshIsUpToDate");
                RaisePropertyChanged("MeshToolTip");
            }
            if (ExpressionUtilities.Equals(propertyName, (Expression<Func<WasimSetupAnalysis, bool>>)(x => x.IsMeshCreatedAndExists)))
            {
                RaisePropertyChanged("MeshIsUpToDate");
                RaisePropertyChanged("MeshToolTip");
            }
        }
    }
}
