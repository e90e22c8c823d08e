using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// Adds state of one kind of concept to its browser node; the browser view factory makes one per node whose
    /// concept type was registered with it, and shows it with the registered view.
    /// </summary>
    public abstract class ConceptViewModelExtender : ObservableObject, ILocalizable
    {
        protected ConceptViewModelExtender(ConceptViewModel owner, ILocalizationService localizationService)
        {
            Owner = owner;
            LocalizationService = localizationService;
        }

        public ConceptViewModel Owner { get; private set; }

        public Concept Concept
        {
            get { return Owner.Concept; }
        }

        public ILocalizationService LocalizationService { get; private set; }

        /// <summary>Called when a property of the node's concept changed.</summary>
        public virtual void HandleConceptPropertyChanged(PropertyChangedMessage message)
        {
        }

        /// <summary>Called when the browser's active view (its view setting) changed.</summary>
        public virtual void HandleActiveConceptChanged()
        {
        }
    }
}
