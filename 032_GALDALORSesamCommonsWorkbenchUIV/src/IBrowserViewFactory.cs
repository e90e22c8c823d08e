using System;
using System.Windows;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// Creation service for <see cref="ConceptViewModel"/> instances.
    /// </summary>
    public interface IBrowserViewFactory
    {
        /// <summary>
        /// Associates an extender view model type and its view type with a concept type.
        /// </summary>
        void RegisterConceptViewModelExtender(Type conceptType, Type viewModelExtenderType, Type extenderViewType);

        /// <summary>
        /// Factory method for creating <see cref="ConceptViewModel"/>.
        /// </summary>
        /// <param name="parent">The <see cref="ConceptViewModel"/> parent of the new instancei to create.</param>
        /// <param name="concept">The <see cref="IConcept"/> instance the <see cref="ConceptViewModel"/> will represent.</param>
        /// <returns>The updated instance of the parent.</returns>
        ConceptViewModel CreateConceptViewModel(ConceptViewModel parent, Concept concept);

        /// <summary>
        /// Get the data template for the given extender type.
        /// </summary>
        /// <param name="extenderType">The extender type.</param>
        /// <returns>The data template.</returns>
        DataTemplate GetExtenderTemplate(Type extenderType);
    }
}
